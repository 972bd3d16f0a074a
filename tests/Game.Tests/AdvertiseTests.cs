/*
 * Checks the ad layer against the project context that ProjectFixture installs once for this
 * class. It covers preloading at start, analytics forwarding, routing by kind with a time throttle
 * and a no-ads flag, and the game-start count that brings interstitials. Results are read from the
 * console lines the ad code prints, which Printed captures, while Wait advances frame time.
 */
using System;
using System.IO;
using Acme.Advertise;
using Advertise;
using UnityEngine;
using Xunit;
using Zenject;

/// <summary>The project context as the start installs it, once for the test run.</summary>
public sealed class ProjectFixture {
	public ProjectFixture() {
		InProcess.Use();
		Scenes.InstallProject();
	}
}

public class AdvertiseTests : IClassFixture<ProjectFixture> {
	/// <summary>
	/// Restores Console.Out in finally, so a failing assert inside the action does not leave later
	/// output going into the writer.
	/// </summary>
	static string Printed(Action action) {
		var original = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); } finally { Console.SetOut(original); }
		return writer.ToString();
	}

	/// <summary>
	/// Runs whole frames until the summed FrameTime reaches the given seconds, so the last frame
	/// can overshoot by less than one FrameTime.
	/// </summary>
	static void Wait(float seconds) {
		for (var t = 0f; t < seconds; t += EngineLoop.FrameTime) EngineLoop.Frame();
	}

	static void NoAds(bool value) {
		Prime31.P31Prefs.setInt("NOADS", value ? 1 : 0);
	}

	[Fact]
	public void AtStartAnalyticsEventsReachTheAdServiceAndTheVideoIsPreloaded() {
		using (var player = new Player())
			Assert.Contains("[ad] rewarded video preloaded", player.Play("quit"));

		Assert.Contains("[ad] event settings_rate_us", Printed(() => AnalyticsManager.Send("Settings_Rate_Us")));
	}

	[Fact]
	public void ControllerRoutesByKindThrottlesAndSuppressesWithNoAds() {
		var controller = ProjectContext.Instance.Container.Resolve<AdvertiseController>();
		NoAds(false);
		Wait(5);

		Assert.Contains("[ad] interstitial shown", Printed(() => Assert.True(controller.Show(AdvertiseKind.Fullscreen))));
		// Right after a fullscreen ad, a video request is refused and prints nothing, so the
		// throttle spans kinds; five seconds later the video goes through.
		Assert.Equal(string.Empty, Printed(() => Assert.False(controller.Show(AdvertiseKind.Video))));
		Wait(5);
		Assert.Contains("[ad] rewarded video shown", Printed(() => controller.Show(AdvertiseKind.Video)));

		Wait(5);
		NoAds(true);
		// With no-ads set, Show and Preload refuse fullscreen, but Paid still shows it; Paid
		// throws for the Pause kind.
		Assert.Equal(string.Empty, Printed(() => Assert.False(controller.Show(AdvertiseKind.Fullscreen))));
		Assert.False(controller.Preload(AdvertiseKind.Fullscreen));
		Assert.Contains("[ad] interstitial shown", Printed(() => controller.Paid(AdvertiseKind.Fullscreen)));
		NoAds(false);
		Assert.Throws<Exception>(() => controller.Paid(AdvertiseKind.Pause));
	}

	[Fact]
	public void InterstitialComesFromTheThirdGameStart() {
		NoAds(false);
		Wait(5);
		// The first start prints no interstitial line, the second only preloads one and the third
		// shows it, so the count carries across calls.
		Assert.DoesNotContain("[ad] interstitial", Printed(AdvertiseStatic.PlayGameEvent));
		Assert.Contains("[ad] interstitial preloaded", Printed(AdvertiseStatic.PlayGameEvent));
		Assert.Contains("[ad] interstitial shown", Printed(AdvertiseStatic.PlayGameEvent));
	}
}
