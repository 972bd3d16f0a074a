// The host's input and display: how a click, a tap and a widget's state reach the game here.
using System.Collections.Generic;
using UnityEngine;

public static class Host {
	/// <summary>A click on an object, routed as NGUI's camera routes it.</summary>
	public static void Click(GameObject target) {
		UICamera.Click(target);
		EngineLoop.Frame();
	}

	/// <summary>A touch at a screen point: pressed one frame, released the next.</summary>
	public static void Tap(Vector2 point) {
		Input.SetPointer(point, TouchPhase.Began);
		EngineLoop.Frame();
		Input.SetPointer(point, TouchPhase.Ended);
		EngineLoop.Frame();
	}

	/// <summary>What `show` prints beside an object's name: label texts, sprite and texture names.</summary>
	public static IEnumerable<string> Describe(GameObject go) {
		foreach (var label in go.GetComponents<UILabel>()) yield return "\"" + label.text + "\"";
		foreach (var sprite in go.GetComponents<UISprite>()) yield return "[" + sprite.spriteName + "]";
		foreach (var texture in go.GetComponents<UITexture>()) if (texture.mainTexture != null) yield return "<" + texture.mainTexture.name + ">";
	}
}
