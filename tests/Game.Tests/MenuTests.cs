/*
 * Checks the main menu through full runs: the package row and picture grid, switching packages,
 * the settings window with volumes, language and rate-us, the back-key quit dialog, and the
 * no-internet info shown instead of the shop. Menu takes the MainMenuView node of the last show,
 * and the asserts then search nested nodes by name in those lines.
 */
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests {
	static string[] Menu(string output) { return Player.Node(Player.LastShow(output), "MainMenuView"); }

	[Fact]
	public void MenuShowsThePackageRowAndThePicturesOfTheOpenSetOnEveryStart() {
		using (var player = new Player()) {
			// Two runs share one data folder, so both the first start and a start from saved data
			// must show the same menu with 1500 coins.
			foreach (var run in new[] { 1, 2 }) {
				var menu = Menu(player.Play("wait 1", "show", "quit"));

				var row = Player.Node(menu, "Packages");
				Assert.Contains(row, l => l.Trim() == "Package Starter");
				Assert.Contains(row, l => l.Trim() == "ToStorePackage(Clone)");
				Assert.Contains("packageBorderSelected", string.Join("\n", Player.Node(row, "Package Starter")));
				var grid = string.Join("\n", Player.Node(menu, "PagesHolder"));
				Assert.Contains("<Starter_1>", grid);
				Assert.Contains("<Starter_3>", grid);
				Assert.Contains("Coins \"1500\"", string.Join("\n", menu));
			}
		}
	}

	[Fact]
	public void ClickingAPackageTileSelectsItAndShowsItsPictures() {
		using (var player = new Player()) {
			player.Environment["http_proxy"] = "http://127.0.0.1:9";
			player.Play("quit");
			var packages = Path.Combine(player.Data, "Textures", "Packages");
			// Every Starter file is copied under a Second name, and the first catalogue item is
			// duplicated with Starter renamed to Second, which gives the menu a second installed
			// set.
			foreach (var file in Directory.GetFiles(Path.Combine(packages, "Starter"), "*", SearchOption.AllDirectories)) {
				var copy = file.Replace("Starter", "Second");
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			var catalogue = Path.Combine(player.Data, "Content_v2.xml");
			var xml = File.ReadAllText(catalogue);
			var start = xml.IndexOf("<item>");
			// The + 7 keeps the closing </item> tag, which is seven characters long.
			var item = xml.Substring(start, xml.IndexOf("</item>", start) + 7 - start);
			File.WriteAllText(catalogue, xml.Insert(start, item.Replace("Starter", "Second")));

			var menu = Menu(player.Play("click Package Second", "wait 1", "show", "quit"));

			Assert.Contains("packageBorderSelected", string.Join("\n", Player.Node(menu, "Package Second")));
			Assert.DoesNotContain("packageBorderSelected", string.Join("\n", Player.Node(menu, "Package Starter")));
			var grid = string.Join("\n", Player.Node(menu, "PagesHolder"));
			Assert.Contains("<Second_2>", grid);
			Assert.DoesNotContain("Starter", grid);
		}
	}

	[Fact]
	public void SettingsChangeVolumesAndLanguageRateUsAndClose() {
		using (var player = new Player()) {
			// Settings are changed in this run and checked in the next one to show they were
			// saved: music 0.56, sound 0, and the language moved back one step.
			var output = player.Play("click ButtonSettings", "click sliderMusic 0.56", "click sliderSound 0", "click buttonLanguagePrevious",
				"click buttonRateUs", "show", "click buttonClose", "offline", "click ButtonShop", "show", "quit");

			// Only the output before the close click is used, so LastShow finds the settings
			// window while it is still open.
			var settings = string.Join("\n", Player.Node(Player.LastShow(output.Substring(0, output.IndexOf("> click buttonClose"))), "SettingsView"));
			Assert.Contains("labelLanguage \"Русский\"", settings);
			// Rate us opens a market URL; only its prefix is checked.
			Assert.Contains("[app] open url market://details?id=", output);
			var last = Player.LastShow(output);
			Assert.Empty(Player.Node(last, "SettingsView"));
			// Offline, the shop button opens the info view, and its message is in the language
			// just chosen.
			Assert.Contains("labelMessage \"Нет подключения к интернету\"", string.Join("\n", Player.Node(last, "InfoView")));
			Assert.Matches(@"\{\S+ volume 0.56\}", string.Join("\n", Player.Node(last, "MusicPlayer")));

			var again = player.Play("click ButtonSettings", "show", "click buttonLanguageNext", "show", "quit");

			// The next start plays music at the saved volume 0.56.
			Assert.Matches(@"\[audio\] play \S+ on MusicPlayer volume 0.56", again);
			var reopened = string.Join("\n", Player.Node(Player.LastShow(again.Substring(0, again.IndexOf("> click buttonLanguageNext"))), "SettingsView"));
			Assert.Contains("sliderMusic (0.56)", reopened);
			Assert.Contains("sliderSound (0)", reopened);
			Assert.Contains("\"РУССКИЙ\"", reopened);
			Assert.Contains("labelLanguage \"English\"", string.Join("\n", Player.Node(Player.LastShow(again), "SettingsView")));
		}
	}

	[Fact]
	public void BackKeyOpensTheQuitDialogWhoseNoClosesAndYesEnds() {
		using (var player = new Player()) {
			var output = player.Play("key Escape", "show", "click btnNo", "show", "key Escape", "click btnYes", "show");

			var shows = output.Split("> show\n");
			Assert.Contains("Quit(Clone)", shows[1]);
			Assert.DoesNotContain("Quit(Clone)", shows[2]);
			Assert.Contains("[app] quit", output);
			// Three parts means only two show markers were printed: after Yes quits the app, the
			// last show command never runs.
			Assert.Equal(3, shows.Length);
		}
	}

	[Fact]
	public void OfflineTheCoinAndShopButtonsOpenTheNoInternetInfo() {
		using (var player = new Player()) {
			var output = player.Play("offline", "click ButtonCoins", "show", "click btnOk", "click ButtonShop", "show", "quit");

			// Skip drops the text before the first show, so both the show after the coins click
			// and the one after the shop click must carry the message, and no store view may
			// appear anywhere.
			var shows = output.Split("> show\n").Skip(1).ToArray();
			Assert.All(shows, show => Assert.Contains("labelMessage \"No internet connection\"", show));
			Assert.DoesNotContain("StoreView", output);
		}
	}
}
