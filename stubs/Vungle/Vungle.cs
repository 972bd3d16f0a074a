// Stand-in for the Vungle video ads plug-in: no video is ever available, so a play request prints one "[ad]" line.
using System;
using System.Collections.Generic;

public enum VungleAdOrientation {
	AutoRotate,
	MatchVideo
}

public class AdFinishedEventArgs {
}

public static class Vungle {
	/// <summary>Declared for the caller's handler; never raised, as no video is ever played.</summary>
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId) { }

	public static bool isAdvertAvailable() { return false; }

	public static void playAdWithOptions(Dictionary<string, object> options) {
		Console.Out.WriteLine("[ad] Vungle video not available");
	}

	public static void onPause() { }

	public static void onResume() { }
}
