/*
 * Drives the daily reward, music and My Images features through Player runs of the game, reading
 * the countdown, chest labels and played tracks from the printed show trees and the saved prefs.
 * The end-to-end tests share one order: a first run creates the data folder and PlayerPrefs.json,
 * SetPref then moves the next reward time, and a later run is read back. DailyRewardRulesTests
 * instead points GAME_DATA at InProcess.Data and drives the reward draw with a hand-set clock.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Acme;
using Acme.Cloud.DataService;
using Acme.Rewards;
using Acme.Utils;
using Torrotro.Gui;
using Xunit;

public class DailyRewardTests {
	/// <summary>
	/// Pref key holding the unix second at which the next reward becomes due; DueIn writes it and
	/// the first test reads it back.
	/// </summary>
	const string Next = "acme.Rewards.Timestamp";

	/// <summary>
	/// Takes the quoted text after Countdown in the last show of the given output; with no match it
	/// returns an empty string, so callers cut the output before a later show to read an earlier
	/// one.
	/// </summary>
	static string Countdown(string output) {
		return Regex.Match(string.Join("\n", Player.LastShow(output)), "Countdown \"([^\"]*)\"").Groups[1].Value;
	}

	/// <summary>The countdown "hh:mm:ss" in seconds.</summary>
	static int Seconds(string countdown) {
		// Folds each part as total*60+part: "04:00:00" gives (4*60+0)*60+0 = 14400. Texts such as
		// "7s", "Open!" or "No connection" make int.Parse throw, so it is only used where a clock
		// time is expected.
		return countdown.Split(':').Aggregate(0, (total, part) => total * 60 + int.Parse(part));
	}

	/// <summary>The coins each chest of the reward window shows, from Chest 1 to Chest 3.</summary>
	static int[] Labels(string[] window) {
		// For each chest, joins the lines of its node and parses the digits of its _label; a chest
		// without such a label makes int.Parse throw.
		return new[] { "Chest 1", "Chest 2", "Chest 3" }
			.Select(chest => int.Parse(Regex.Match(string.Join("\n", Player.Node(window, chest)), "_label \"(\\d+)\"").Groups[1].Value)).ToArray();
	}

	static void DueIn(Player player, int seconds) {
		// Sets the due time relative to now, so a negative count makes the reward already due when
		// the next run starts.
		player.SetPref(Next, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds);
	}

	[Fact]
	public void TheIconCountsDownToTheNextRewardFromTheServersTime() {
		using (var player = new Player()) {
			var output = player.Play("wait 2", "show", "wait 10", "show", "quit");

			// Cutting at the last "> wait 10" leaves only the first show, read 2 seconds after
			// start; the next reward is then just under 4 hours away, and 10 seconds later the
			// countdown has dropped by about 10.
			var first = Seconds(Countdown(output.Substring(0, output.LastIndexOf("> wait 10"))));
			var second = Seconds(Countdown(output));
			Assert.InRange(first, 4 * 3600 - 30, 4 * 3600);
			Assert.InRange(first - second, 9, 11);
			// The saved due time must also lie about 4 hours ahead, so the countdown and the pref
			// agree.
			Assert.InRange(long.Parse(player.Prefs()[Next]) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 4 * 3600 - 60, 4 * 3600);
		}
	}

	[Fact]
	public void OfflineTheIconSaysNoConnectionAndKeepsTrying() {
		using (var player = new Player()) {
			// This run only creates the data folder and its prefs file, which SetPref needs to
			// exist.
			player.Play("wait 2", "quit");
			DueIn(player, -100);
			// Requests of the next run go through a local proxy address that the tests use to make
			// server calls and downloads fail.
			player.Environment["http_proxy"] = "http://127.0.0.1:9";

			var output = player.Play("wait 2", "show", "wait 12", "show", "quit");

			// Both shows, 12 seconds apart, must still read No connection, and the log must hold
			// no exception.
			Assert.Equal("No connection", Countdown(output.Substring(0, output.LastIndexOf("> wait 12"))));
			Assert.Equal("No connection", Countdown(output));
			Assert.DoesNotContain("Exception", player.Log);
		}
	}

	[Fact]
	public void ADueRewardIsPickedFromAChestAndTheNextIsADayAwayOnTheNextDayOfTheStreak() {
		using (var player = new Player()) {
			player.Play("wait 2", "quit");
			foreach (var day in new[] { 1, 2 }) {
				// Balance before this day's run, compared afterwards with the balance after
				// picking Chest 2.
				var coins = int.Parse(player.Prefs()["soomla.balance.gold_coin"]);
				DueIn(player, 3);

				// Waiting 12 seconds lets the due time, set 3 seconds ahead, pass before the first
				// show.
				var output = player.Play("wait 12", "show", "click PackageDailyReward(Clone)", "click Chest 2", "wait 3", "show", "quit");

				Assert.Equal("Open!", Countdown(output.Substring(0, output.IndexOf("> click PackageDailyReward"))));
				var labels = Labels(Player.LastShow(output));
				// labels[1] is Chest 2, the one clicked, so the balance rises by exactly its
				// amount.
				Assert.Equal(coins + labels[1], int.Parse(player.Prefs()["soomla.balance.gold_coin"]));
				// The chests' order varies, so amounts are compared sorted: day 1 offers 10, 20,
				// 50 and day 2 offers 20, 40, 100.
				Assert.Equal(day == 1 ? new[] { 10, 20, 50 } : new[] { 20, 40, 100 }, labels.OrderBy(l => l));
				Assert.InRange(Seconds(Countdown(output)), 24 * 3600 - 30, 24 * 3600 + 30);
				Assert.Equal(day.ToString(), player.Prefs()["coloring.Rewards.Day"]);
			}
		}
	}

	[Fact]
	public void EveryStartDrawsTheChestsAnew() {
		using (var player = new Player()) {
			player.Play("wait 2", "quit");
			// Eight runs each reopen a due reward and record the order of its chests.
			var draws = Enumerable.Range(0, 8).Select(run => {
				DueIn(player, -1);
				var labels = Labels(Player.LastShow(player.Play("click PackageDailyReward(Clone)", "click Chest 2", "wait 3", "show", "quit")));
				// Each label becomes its rank among the three: labels 50, 10, 20 give "2 0 1".
				return string.Join(" ", labels.Select(label => labels.Count(other => other < label)));
			}).ToArray();

			// At least two of the eight orders must differ; the message lists all of them.
			Assert.True(draws.Distinct().Count() > 1, string.Join(", ", draws));
		}
	}
}

public class DailyRewardRulesTests {
	/// <summary>
	/// Stub clock with a settable Timestamp whose refresh calls do nothing, so the test moves time
	/// by hand.
	/// </summary>
	class Clock : ITimestamp {
		public bool IsValid { get { return true; } }
		public long Timestamp { get; set; }
		public void Refresh() { }
		public void Refresh(float delay) { }
	}

	[Fact]
	public void CountdownShowsHoursMinutesOrSeconds() {
		// Hours appear from 3600 seconds on, so 86405 gives 24:00:05; below that mm:ss, below a
		// minute a plain count with s, and zero gives null.
		Assert.Equal("24:00:05", LongUtils.FormatTime(86405));
		Assert.Equal("01:02:03", LongUtils.FormatTime(3723));
		Assert.Equal("05:09", LongUtils.FormatTime(309));
		Assert.Equal("7s", LongUtils.FormatTime(7));
		Assert.Null(LongUtils.FormatTime(0));
	}

	[Fact]
	public void TheTimeUtilitiesCountSecondsAndMilliseconds() {
		// DateTime.Now.Ticks counts 100-nanosecond steps, so dividing by 10^7 gives seconds and by
		// 10^4 milliseconds; the lower bounds allow for time passing between the two reads.
		Assert.InRange(TimeUtil.getSeconds() - DateTime.Now.Ticks / 10000000, -1, 0);
		Assert.InRange(TimeUtil.getMilliseconds() - DateTime.Now.Ticks / 10000, -1000, 0);
	}

	[Fact]
	public void TheDrawComesFromTheDayOfTheStreakWhichResetsAfterAGap() {
		// Points the game's data at this process's temp folder and clears the stored streak so the
		// draw starts on the first day.
		InProcess.Use();
		UnityEngine.PlayerPrefs.DeleteKey("coloring.Rewards.Day");
		UnityEngine.PlayerPrefs.DeleteKey("coloring.Rewards.DayTimestamp");
		// Builds a day whose three rewards are coins, coins+1 and coins+2, each with chance 1.
		Func<int, DailyReward> day = coins => new DailyReward { rewards = new[] {
			new RandomReward { Kind = RewardType.Coins, Amount = coins, Chance = 1 },
			new RandomReward { Kind = RewardType.CoinsMedium, Amount = coins + 1, Chance = 1 },
			new RandomReward { Kind = RewardType.CoinsLarge, Amount = coins + 2, Chance = 1 } } };
		var clock = new Clock { Timestamp = 1000000 };
		var magic = new DailyRewardWithRandomChance(new MockDataService(), new DailyRewardWithRandomChance.Settings { Days = new[] { day(10), day(20) } }, clock);

		Assert.Equal(new[] { 10f, 11f, 12f }, magic.Trick().Select(r => r.Amount).OrderBy(a => a));
		clock.Timestamp += 86400;
		// A day later the draw comes from the second day.
		Assert.Equal(new[] { 20f, 21f, 22f }, magic.Trick().Select(r => r.Amount).OrderBy(a => a));
		clock.Timestamp += 86400;
		// Another day on, the lowest amount is still 20, from the second day.
		Assert.Equal(20f, magic.Trick().Min(r => r.Amount));
		clock.Timestamp += 3 * 86400;
		// After a gap of three days the streak is back on the first day.
		Assert.Equal(10f, magic.Trick().Min(r => r.Amount));
	}
}

public class MusicTests {
	[Fact]
	public void TheBuiltInTrackPlaysThenTheDownloadedSoundtrackJoinsTheList() {
		using (var player = new Player()) {
			// Two 61-second waits; the played names are the third word of each "[audio] play"
			// line, in order the built-in track, the downloaded track1, then the built-in again.
			var output = player.Play("wait 61", "wait 61", "quit");

			var played = output.Split('\n').Where(l => l.StartsWith("[audio] play")).Select(l => l.Split(' ')[2]);
			Assert.Equal(new[] { "3-compressed", "track1", "3-compressed" }, played);
			// The downloaded file in the data folder must be 3336 bytes long.
			Assert.Equal(3336, new FileInfo(Path.Combine(player.Data, "track1.mp3")).Length);
		}
	}

	[Fact]
	public void ATrackWhoseDownloadFailsIsNotPlayed() {
		using (var player = new Player()) {
			// The first run fetches track1.mp3; deleting it and routing through the failing proxy
			// forces a failed download in the next run.
			player.Play("quit");
			File.Delete(Path.Combine(player.Data, "track1.mp3"));
			player.Environment["http_proxy"] = "http://127.0.0.1:9";

			var output = player.Play("wait 61", "wait 61", "quit");

			Assert.Contains("[audio] play 3-compressed", output);
			Assert.DoesNotContain("track1", output);
			Assert.False(File.Exists(Path.Combine(player.Data, "track1.mp3")));
		}
	}
}

public class MyImagesTests {
	[Fact]
	public void MyImagesShowsThePicturesInProgressAndOpensThem() {
		using (var player = new Player()) {
			// Colours the first picture, leaves it, opens My Images and starts the picture again
			// from its grid.
			var output = player.Play("click PageItem(Clone)", "tap 300 500", "click home", "click accept", "show", "click MyImages(Clone)", "wait 1", "show",
				"click PagesHolder/PageItem(Clone)", "click btnStartGame", "show", "quit");

			// Pieces after each "> show\n": shows[1] is the first show, shows[2] the My Images
			// view and shows[3] the reopened picture.
			var shows = output.Split("> show\n");
			// Rebuilding the first show's text lets LastShow read that show alone.
			Assert.Contains("<Starter_1>", string.Join("\n", Player.Node(Player.LastShow(shows[0] + "> show\n" + shows[1]), "MyImages(Clone)")));
			var grid = Player.Node(Player.LastShow("> show\n" + shows[2]), "PagesHolder");
			// Exactly one picture is listed in progress.
			Assert.Single(grid, l => l.Trim() == "PageItem(Clone)");
			Assert.Contains("<Starter_1>", string.Join("\n", grid));
			Assert.Contains("[scene] Game", shows[2]);
			// The reopened picture must print as this exact text.
			Assert.Contains("Picture {00FA6DFF*4 FFFFFFFF*12}", shows[3]);
		}
	}
}
