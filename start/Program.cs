// The program's start: what Unity and the game's scene and prefab files would do. It registers the
// scenes and prefabs (Scenes.cs), loads Boot, runs frames and reads typed commands.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	/// <summary>
	/// Settle gives up after this many frames, so a loop that never goes idle still returns.
	/// </summary>
	const int MaxIdleFrames = 30 * 60;

	public static int Main(string[] args) {
		Console.OutputEncoding = Encoding.UTF8;
		Servers.Start();
		Scenes.Register();
		Scenes.InstallProject();
		// Playing DOTween tweens count as busy, so Settle waits for them to end.
		EngineLoop.BusyChecks.Add(() => DG.Tweening.DOTween.TotalPlayingTweens() > 0);
		Settle();
		SceneManager.LoadNow("Boot");
		Settle();
		string line;
		// Ends on a quit request or at end of input.
		while (!Application.QuitRequested && (line = Console.In.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.Out.WriteLine("> " + line);
			if (!Run(line)) break;
			Settle();
		}
		// Runs however the loop ended: the quit command, Application quit or end of input.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Runs one typed command; false ends the run.</summary>
	static bool Run(string line) {
		var parts = line.Split(new[] { ' ' }, 2);
		var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0]) {
			case "show":
				Show();
				return true;
			case "click":
				var space = argument.LastIndexOf(' ');
				float at = 0;
				var target = Find(argument);
				// The whole argument is tried as a name first, so a name containing a space still
				// matches. Only when nothing matches is a trailing number split off as AT: "Play
				// 0.5" clicks Play at 0.5.
				var hasAt = target == null && space > 0 && float.TryParse(argument.Substring(space + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out at);
				var name = hasAt ? argument.Substring(0, space).Trim() : argument;
				if (hasAt) target = Find(name);
				if (target == null) Console.Out.WriteLine("no active object named " + name);
				else Host.Click(target, hasAt ? at : (float?)null);
				return true;
			case "tap":
				// Reads the first two numbers as X and Y; any further ones are ignored.
				var xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
				Host.Tap(new Vector2(xy[0], xy[1]));
				return true;
			case "key":
				// Key names match KeyCode case-insensitively. One frame runs so the press is seen.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
				EngineLoop.Frame();
				return true;
			case "wait":
				// Seconds become frames, rounded. For example, "wait 0.5" at a FrameTime of 1/30
				// runs 15 frames.
				var frames = (int)Math.Round(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture) / EngineLoop.FrameTime);
				for (int i = 0; i < frames && !Application.QuitRequested; i++) EngineLoop.Frame();
				return true;
			case "offline":
				Application.internetReachability = NetworkReachability.NotReachable;
				return true;
			case "online":
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				return true;
			case "pause":
			case "resume":
				// Broadcasts true for pause and false for resume.
				EngineLoop.Broadcast("OnApplicationPause", parts[0] == "pause");
				return true;
			case "quit":
				return false;
			default:
				Console.Out.WriteLine("commands: show, click NAME[#N] [AT], tap X Y, key NAME, wait S, offline, online, pause, resume, quit");
				return true;
		}
	}

	/// <summary>Runs frames until nothing waits for a later frame (a scene load, a destroy, a download).</summary>
	static void Settle() {
		for (int i = 0; i < MaxIdleFrames && !Application.QuitRequested; i++) {
			EngineLoop.Frame();
			// Three frames always run before idleness can end the loop.
			if (i >= 2 && !EngineLoop.Busy) return;
			// Yields 1 ms per busy frame, so waits on other threads don't spin the CPU.
			if (EngineLoop.Busy) System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>The first active object of that name, or at that path (A/B); NAME#N takes the Nth, from 1.</summary>
	static GameObject Find(string path) {
		var hash = path.LastIndexOf('#');
		int nth;
		// A # at position 0 stays part of the name. A non-number after # also leaves the path
		// whole: "Coin#x" looks for that exact name.
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
		else nth = 1;
		var names = path.Split('/');
		// Only active roots are searched, and only children active in the hierarchy, in
		// depth-first order.
		foreach (var t in EngineLoop.SceneRoots().Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<Transform>(false))) {
			var node = t;
			var match = true;
			// Names are matched from the leaf upward, so "A/B" finds any B whose parent is A, not
			// only at a root.
			for (int i = names.Length - 1; i >= 0 && match; i--, node = node?.parent)
				match = node != null && node.gameObject.name == names[i];
			// Counts matches down from nth, so "Coin#3" returns the third match.
			if (match && --nth == 0) return t.gameObject;
		}
		return null;
	}

	static void Show() {
		foreach (var root in EngineLoop.SceneRoots().Where(r => r.activeSelf)) Show(root.transform, 0);
	}

	static void Show(Transform t, int depth) {
		var text = new StringBuilder(new string(' ', depth * 2)).Append(t.gameObject.name);
		foreach (var detail in Host.Describe(t.gameObject)) text.Append(" ").Append(detail);
		Console.Out.WriteLine(text);
		// Inactive children are left out together with their subtrees.
		foreach (Transform child in t) if (child.gameObject.activeSelf) Show(child, depth + 1);
	}
}
