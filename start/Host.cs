// The host's input and display: how a click, a tap and a widget's state reach the game here.
using System.Collections.Generic;
using UnityEngine;

public static class Host {
	/// <summary>A click on an object: its components get OnClick.</summary>
	public static void Click(GameObject target) {
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	/// <summary>A touch at a screen point: pressed one frame, released the next.</summary>
	public static void Tap(Vector2 point) {
		Input.SetPointer(point, TouchPhase.Began);
		EngineLoop.Frame();
		Input.SetPointer(point, TouchPhase.Ended);
		EngineLoop.Frame();
	}

	/// <summary>What `show` prints beside an object's name.</summary>
	public static IEnumerable<string> Describe(GameObject go) {
		yield break;
	}
}
