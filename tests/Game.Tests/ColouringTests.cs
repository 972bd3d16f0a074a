/*
 * Plays the colouring scene end to end: each test opens a bundled picture with the Open click,
 * taps screen points, then reads the Picture node of the last show, the prefs and the printed
 * scene, ad and market lines. The Picture line lists colour runs as colour*count. The tests cover
 * filling, colour and pipette selection, undo, saving on pause and on exit, continuing or clearing
 * a picture in progress, the completion reward, and the banner and interstitial rules.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>The colouring scene, played through the start: taps at screen points of the first
/// bundled picture (2x2 regions; 300 500 is the bottom-left one, 800 500 the bottom-right).</summary>
public class ColouringTests {
	/// <summary>
	/// With the #3 suffix, the opened picture is recorded in the prefs as Starter index 2.
	/// </summary>
	const string Open = "click PageItem(Clone)";
	const string Green = "00FA6DFF", Red = "FF0000FF", White = "FFFFFFFF";

	/// <summary>
	/// Single fails unless the Picture node is exactly one line.
	/// </summary>
	static string Picture(string output) { return Player.Node(Player.LastShow(output), "Picture").Single().Trim(); }

	[Fact]
	public void ClickingAPictureOpensItWhiteAndPutsItInProgress() {
		using (var player = new Player()) {
			var output = player.Play(Open + "#3", "show", "quit");

			Assert.Contains("[scene] GameLoading", output);
			Assert.Contains("[scene] Game", output);
			Assert.Equal("Picture {" + White + "*64}", Picture(output));
			Assert.Contains("{\"Alias\":\"Starter\",\"Index\":2}", player.Prefs()["ColoringTorrotro.PicturesInProgress"]);
		}
	}

	[Fact]
	public void ATapFillsThatRegionOnlyWithTheSelectedColour() {
		using (var player = new Player()) {
			// Without any colour chosen, a tap fills the first run of four with Green.
			Assert.Equal("Picture {" + Green + "*4 " + White + "*12}", Picture(player.Play(Open, "tap 300 500", "show", "quit")));
		}
	}

	[Fact]
	public void APencilAndAToneChangeTheSelectedColour() {
		using (var player = new Player()) {
			var output = player.Play(Open, "click Pencil 3", "click Tone 6", "tap 800 500", "show", "quit");

			// Pencil 3 with tone 6 selects Red, and the bottom-right tap changes only the second
			// run of four.
			Assert.Equal("Picture {" + White + "*4 " + Red + "*4 " + White + "*8}", Picture(output));
			Assert.Contains("Tone 6 [tone_selected #" + Red + "]", string.Join("\n", Player.LastShow(output)));
		}
	}

	[Fact]
	public void ThePipetteSelectsTheColourOfATappedRegion() {
		using (var player = new Player()) {
			// The pipette takes Red from the bottom-left and reselects tone 6 in place of tone 1,
			// so the bottom-right also turns Red, giving Red*8.
			var output = player.Play(Open, "click Pencil 3", "click Tone 6", "tap 300 500", "click Tone 1", "click pipette", "tap 300 500",
				"tap 800 500", "show", "quit");

			Assert.Equal("Picture {" + Red + "*8 " + White + "*8}", Picture(output));
			Assert.Contains("Tone 6 [tone_selected", string.Join("\n", Player.LastShow(output)));
		}
	}

	[Fact]
	public void UndoRestoresTheRegionsPreviousColour() {
		using (var player = new Player()) {
			var output = player.Play(Open, "tap 300 500", "click Pencil 3", "click Tone 6", "tap 300 500", "tap 800 500", "click undo", "show",
				"click undo", "show", "quit");

			Assert.Equal("Picture {" + Green + "*4 " + White + "*12}", Picture(output));
			// The show before the second undo has Red*4: the first undo reverted only the
			// bottom-right tap, and the second brings Green back to the bottom-left.
			var first = output.Substring(0, output.LastIndexOf("> click undo"));
			Assert.Equal("Picture {" + Red + "*4 " + White + "*12}", Picture(first));
		}
	}

	[Fact]
	public void SendingTheAppToTheBackgroundSavesThePicture() {
		using (var player = new Player()) {
			player.Play(Open, "tap 300 500", "pause", "quit");

			// Pause alone, without leaving the scene, writes the save pref of the first Starter
			// picture.
			Assert.Contains(Green, player.Prefs()["coloring.starter_1"]);
		}
	}

	[Fact]
	public void HomeOpensTheExitDialogWhoseCancelClosesAndAcceptSavesAndReturns() {
		using (var player = new Player()) {
			var output = player.Play("click Package Ocean", "click btnBack", Open, "tap 300 500", "click home", "show", "click cancel", "show",
				"click home", "click accept", "show", "quit");

			// shows[1] follows the home click, shows[2] the cancel and shows[3] the accept.
			var shows = output.Split("> show\n");
			Assert.Contains("ExitGameWindowView", shows[1]);
			Assert.DoesNotContain("ExitGameWindowView", shows[2]);
			Assert.Contains("[scene] MenuLoading", shows[2]);
			Assert.Contains("MainMenuView", shows[3]);
			// After returning to the menu, Starter is the selected package again.
			Assert.Contains("packageBorderSelected", string.Join("\n", Player.Node(shows[3].Split('\n'), "Package Starter")));
			// The save holds a palette of colour strings and one index into it per region; mapping
			// them back gives Green for the first region and White for the other three.
			using (var save = JsonDocument.Parse(player.Prefs()["coloring.starter_1"])) {
				var palette = save.RootElement.GetProperty("palette").EnumerateArray().Select(p => p.GetString()).ToArray();
				var colors = save.RootElement.GetProperty("colors").EnumerateArray().Select(c => palette[c.GetInt32()]).ToArray();
				Assert.Equal(new[] { Green, White, White, White }, colors);
			}
		}
	}

	[Fact]
	public void APictureInProgressOpensToContinueOrClear() {
		using (var player = new Player()) {
			var output = player.Play(Open, "tap 300 500", "click home", "click accept", Open, "show", "click btnStartGame", "show",
				"click home", "click accept", Open, "click ButtonClear", "show", "quit");

			var shows = output.Split("> show\n");
			Assert.Contains("StartedGameSettingsView(Clone)", shows[1]);
			Assert.Equal("Picture {" + Green + "*4 " + White + "*12}", Picture(shows[2]));
			Assert.Equal("Picture {" + White + "*16}", Picture(shows[3]));
		}
	}

	[Fact]
	public void TheCompleteRewardIsPaidOncePerPictureAndDoubledAfterTheVideo() {
		using (var player = new Player()) {
			var output = player.Play(Open, "tap 300 500", "tap 800 500", "tap 300 1500", "click complete", "wait 8", "show", "click video", "show",
				"click CompleteWindowView/accept", "show", "quit");

			var shows = output.Split("> show\n");
			// The reward is 7 coins, doubled to 14 after the rewarded video; the balance 1514 is
			// the 1500 start coins plus 14, so the reward was paid only once.
			Assert.Contains("coinsLabel \"+7\"", shows[1]);
			Assert.Contains("[ad] rewarded video shown", shows[1]);
			Assert.Contains("coinsLabel \"+14\"", shows[2]);
			Assert.DoesNotContain("complete", string.Join("\n", Player.Node(Player.LastShow(output), "OptionPanel")));
			Assert.Equal("1514", player.Prefs()["soomla.balance.gold_coin"]);

			// Reopened after completion, the picture offers no complete option, so the reward
			// cannot be paid a second time.
			var again = player.Play(Open, "click btnStartGame", "show", "quit");
			Assert.DoesNotContain("complete", string.Join("\n", Player.Node(Player.LastShow(again), "OptionPanel")));
		}
	}

	[Fact]
	public void TheSideBannerShowsUnlessNoAdsIsOwnedAndTheThirdGameAsksForAnInterstitial() {
		using (var player = new Player()) {
			var output = player.Play(Open, "click home", "click accept", Open, "click btnStartGame", "click home", "click accept", "wait 5", Open,
				"click btnStartGame", "quit");

			// games[0] is the text before the first Game scene, so games[2] and games[3] are the
			// second and third games.
			var games = output.Split("[scene] Game\n");
			Assert.All(games.Skip(1), game => Assert.Contains("[ad] banner created", game));
			Assert.DoesNotContain("[ad] interstitial shown", games[2]);
			Assert.Contains("[ad] interstitial shown", games[3]);

			// Once no-ads is owned, the next game creates no banner and shows no noAds button.
			player.SetPref("p31.NOADS", 1);
			var noAds = player.Play(Open, "show", "quit");
			Assert.DoesNotContain("[ad] banner created", noAds);
			Assert.DoesNotContain("noAds", string.Join("\n", Player.LastShow(noAds)));
		}
	}

	[Fact]
	public void TheNoAdsButtonGoesToTheMarketWhichAnswersUnpaid() {
		using (var player = new Player()) {
			var output = player.Play(Open, "click noAds", "show", "quit");

			// The market answers unpaid, so NOADS stays 0 and the noAds button remains.
			Assert.Contains("[market] no_ads not paid", output);
			Assert.Contains("noAds", string.Join("\n", Player.Node(Player.LastShow(output), "OptionPanel")));
			Assert.Equal("0", player.Prefs()["p31.NOADS"]);
		}
	}
}
