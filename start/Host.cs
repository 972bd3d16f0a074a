// The host's input and display: how a click, a tap and a widget's state reach the game here.
using System.Collections.Generic;
using Torrotro.Coloring.Utils;
using UnityEngine;

public static class Host {
	/// <summary>A click on an object, routed as NGUI's camera routes it; on a slider or progress bar, at a
	/// point along it (0..1), which sets its value there.</summary>
	public static void Click(GameObject target, float? at = null) {
		var bar = target.GetComponent<UIProgressBar>();
		if (at.HasValue && bar != null) bar.value = at.Value;
		else UICamera.Click(target);
		EngineLoop.Frame();
	}

	/// <summary>A touch at a screen point: pressed one frame, released the next; NGUI's camera clicks
	/// the object whose collider is under the point.</summary>
	public static void Tap(Vector2 point) {
		Input.SetPointer(point, TouchPhase.Began);
		EngineLoop.Frame();
		Input.SetPointer(point, TouchPhase.Ended);
		RaycastHit hit;
		var camera = Camera.main;
		if (camera != null && Physics.Raycast(camera.ScreenPointToRay(point), out hit)) UICamera.Click(hit.collider.gameObject);
		EngineLoop.Frame();
	}

	/// <summary>What `show` prints beside an object's name: label texts, sprite and texture names.</summary>
	public static IEnumerable<string> Describe(GameObject go) {
		foreach (var label in go.GetComponents<UILabel>()) yield return "\"" + label.text + "\"";
		foreach (var sprite in go.GetComponents<UISprite>())
			yield return "[" + sprite.spriteName + (sprite.color == Color.white ? "" : " #" + ((Color32)sprite.color).GetHex()) + "]";
		foreach (var filter in go.GetComponents<MeshFilter>())
			if (filter.sharedMesh != null) yield return "{" + string.Join(" ", Runs(filter.sharedMesh.colors32)) + "}";
		foreach (var texture in go.GetComponents<UITexture>()) if (texture.mainTexture != null) yield return "<" + texture.mainTexture.name + ">";
		foreach (var bar in go.GetComponents<UIProgressBar>()) yield return "(" + bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + ")";
		foreach (var source in go.GetComponents<AudioSource>())
			yield return "{" + (source.clip != null ? source.clip.name : "no clip") + " volume " + source.volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + (source.mute ? " muted" : "") + "}";
		foreach (var toggle in go.GetComponents<UIToggle>()) yield return toggle.value ? "(on)" : "(off)";
	}

	/// <summary>A mesh's vertex colours in order, as runs: "FFFFFFFF*4 FF0000FF*4".</summary>
	static IEnumerable<string> Runs(Color32[] colors) {
		for (int i = 0; i < colors.Length;) {
			int j = i;
			while (j < colors.Length && colors[j].Equals(colors[i])) j++;
			yield return colors[i].GetHex() + "*" + (j - i);
			i = j;
		}
	}
}
