/*
 * Plays the store flows end to end: the catalogue fetched at start, the shop and set preview,
 * buying sets and the all-sets bundle with coins, the no-money popup, coin packs through the
 * market, and downloads with their failure and offline cases. Each test starts a fresh Player,
 * types clicks and shows, then checks node trees of the shows and the saved prefs. The gold coin
 * balance reads 1500 when nothing was bought.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StoreTests {
	/// <summary>
	/// Joins the lines of the named node and its children from the last show in the output; an
	/// absent node gives an empty string.
	/// </summary>
	static string Tree(string output, string node) { return string.Join("\n", Player.Node(Player.LastShow(output), node)); }

	[Fact]
	public void CatalogueIsFetchedOnStartAndTheNewSetsAppearWithTheirCovers() {
		using (var player = new Player()) {
			// After one second the start screen's Packages row lists the fetched sets with their
			// covers.
			var row = Tree(player.Play("wait 1", "show", "quit"), "Packages");

			foreach (var set in new[] { "Garden", "Ocean", "Space" }) {
				Assert.Contains("Package " + set, row);
				Assert.Contains("<" + set + "_1>", row);
			}
			// Garden is marked free and Ocean paid.
			Assert.Contains("packageIconFree", string.Join("\n", Player.Node(row.Split('\n'), "Package Garden")));
			Assert.Contains("packageIconPaid", string.Join("\n", Player.Node(row.Split('\n'), "Package Ocean")));
		}
	}

	[Fact]
	public void ShopOpensTheStoreWithItsSectionsAndASetNotOwnedOpensItsPreview() {
		using (var player = new Player()) {
			var output = player.Play("click ButtonShop", "show", "click Package Ocean", "wait 8", "show", "quit");

			// Text before the click holds only the first show, with the store open.
			var store = Tree(output.Substring(0, output.IndexOf("> click Package Ocean")), "StoreView");
			// A loader with a non-empty label is up before the preview opens, and after 8 seconds
			// it is gone.
			Assert.Matches("Loader\\(Clone\\)\n    label \"[^\"]+\"", output.Substring(0, output.IndexOf("> click Package Ocean")));
			Assert.DoesNotContain("Loader(Clone)", string.Join("\n", Player.LastShow(output)));
			Assert.Contains("Banner all_sets", store);
			Assert.Contains("cost \"500\"", store);
			Assert.Contains("sectionName \"PICTURE SETS\"", store);
			// Ocean costs 300 in the store; its preview shows 3 pictures and only the coin
			// purchase.
			Assert.Contains("labelCost \"300\"", string.Join("\n", Player.Node(store.Split('\n'), "Package Ocean")));
			var preview = Tree(output, "PreviewPackageView");
			Assert.Contains("labelPackageName \"OCEAN\"", preview);
			Assert.Contains("labelPicturesCount \"Pictures: 3\"", preview);
			Assert.Contains("<Ocean_3>", preview);
			Assert.Contains("btnBuyCoins", preview);
			Assert.DoesNotContain("btnBuyReal", preview);
		}
	}

	[Fact]
	public void BuyingASetWithCoinsTakesItsPriceAndKeepsItOwnedAfterARestart() {
		using (var player = new Player()) {
			var output = player.Play("click ButtonShop", "click Package Ocean", "click btnBuyCoins", "show", "quit");

			var preview = Tree(output, "PreviewPackageView");
			// 1500 coins minus Ocean's 300 leaves 1200, and the owned set now offers download
			// instead of buying.
			Assert.Contains("Coins \"1200\"", preview);
			Assert.Contains("btnDownload", preview);
			Assert.DoesNotContain("btnBuyCoins", preview);

			// A second run checks the purchase survived: Ocean shows no price while Space still
			// costs 1300.
			var store = Tree(player.Play("click ButtonShop", "show", "quit"), "StoreView");
			Assert.DoesNotContain("labelCost", string.Join("\n", Player.Node(store.Split('\n'), "Package Ocean")));
			Assert.Contains("labelCost \"1300\"", string.Join("\n", Player.Node(store.Split('\n'), "Package Space")));
			Assert.Equal("1200", player.Prefs()["soomla.balance.gold_coin"]);
		}
	}

	[Fact]
	public void WithTooFewCoinsTheNoMoneyPopupLeadsToTheCoinShop() {
		using (var player = new Player()) {
			// Buying Ocean leaves 1200, below Space's 1300, so the second purchase opens the
			// no-money popup; yes swaps it for the coin shop.
			var output = player.Play("click ButtonShop", "click Package Ocean", "click btnBuyCoins", "click btnBack", "click Package Space",
				"click btnBuyCoins", "show", "click btnYes", "show", "quit");

			var shows = output.Split("> show\n");
			Assert.Contains("NoMoneyPopup(Clone)", shows[1]);
			Assert.Contains("CoinShopView(Clone)", shows[2]);
			Assert.DoesNotContain("NoMoneyPopup(Clone)", shows[2]);
			// The refused purchase takes no coins.
			Assert.Equal("1200", player.Prefs()["soomla.balance.gold_coin"]);
		}
	}

	[Fact]
	public void DownloadFetchesAndUnpacksTheSetAndTheMenuOpensIt() {
		using (var player = new Player()) {
			// Garden is free, so it downloads without buying; 5 seconds later the main menu has it
			// selected and lists its fourth picture.
			var output = player.Play("click ButtonShop", "click Package Garden", "click btnDownload", "wait 5", "show", "quit");

			var menu = Tree(output, "MainMenuView");
			Assert.Contains("packageBorderSelected", string.Join("\n", Player.Node(menu.Split('\n'), "Package Garden")));
			Assert.Contains("<Garden_4>", string.Join("\n", Player.Node(menu.Split('\n'), "PagesHolder")));
			// The unpacked set lands under Textures/Packages/Garden in the data folder.
			Assert.True(File.Exists(Path.Combine(player.Data, "Textures", "Packages", "Garden", "Garden_4.description")));
		}
	}

	[Fact]
	public void TheBannerOpensTheBundleWhoseCoinPurchaseGivesEverySetOfIt() {
		using (var player = new Player()) {
			var output = player.Play("click ButtonShop", "click Banner all_sets", "show", "click BundleBuyPopup(Clone)/btnBuyCoins", "show", "quit");

			// Before buying, the popup names the sets, costs 500 coins and has no real-money
			// button.
			var popup = Tree(output.Substring(0, output.IndexOf("> click BundleBuyPopup")), "BundleBuyPopup");
			Assert.Contains("Ocean, Space.", popup);
			Assert.Contains("labelCostCoins \"500\"", popup);
			Assert.DoesNotContain("btnBuyReal", popup);
			// 1500 minus 500 leaves 1000, and each set of the bundle gets a balance of 1.
			Assert.Contains("Coins \"1000\"", Tree(output, "MainMenuView"));
			var prefs = player.Prefs();
			Assert.Equal("1", prefs["soomla.balance.ocean"]);
			Assert.Equal("1", prefs["soomla.balance.space"]);
		}
	}

	[Fact]
	public void CoinPacksGoToTheMarketWhichAnswersUnpaid() {
		using (var player = new Player()) {
			// The two clicked packs reach the market, which logs both as not paid, so the balance
			// stays at 1500.
			var output = player.Play("click ButtonCoins", "show", "click btnShop1", "click btnShop6", "show", "quit");

			Assert.Contains("[market] com.coins.400 not paid", output);
			Assert.Contains("[market] com.coins.70000 not paid", output);
			Assert.Contains("lableCost \"$0.99\"", Tree(output, "btnShop1"));
			Assert.Equal("1500", player.Prefs()["soomla.balance.gold_coin"]);
			Assert.DoesNotContain("Exception", player.Log);
		}
	}

	[Fact]
	public void OfflineTheStoreAndPreviewButtonsOpenTheNoInternetInfo() {
		using (var player = new Player()) {
			// The offline command cuts the connection before buying, downloading and the coins
			// button are tried.
			var output = player.Play("click ButtonShop", "click Package Ocean", "offline", "click btnBuyCoins", "show", "click btnOk",
				"click btnDownload", "click btnCoins", "show", "quit");

			// Skip(1) drops the text before the first show; each show must carry the no-internet
			// message.
			var shows = output.Split("> show\n").Skip(1).ToArray();
			Assert.All(shows, show => Assert.Contains("labelMessage \"No internet connection\"", show));
			// The coins button never opens the coin shop, and no coins are spent.
			Assert.DoesNotContain("CoinShopView", output);
			Assert.Equal("1500", player.Prefs()["soomla.balance.gold_coin"]);
		}
	}

	[Fact]
	public void ADownloadLeftWithTheBackKeyStopsWhileASecondOneRuns() {
		using (var player = new Player()) {
			// Garden's download starts, the connection drops, the back key leaves it, then Ocean
			// is bought and downloaded while online.
			player.Play("click ButtonShop", "click Package Garden", "click btnDownload", "offline", "wait 2", "key Escape", "online",
				"click Package Ocean", "click btnBuyCoins", "click btnDownload", "wait 65", "quit");

			var packages = Path.Combine(player.Data, "Textures", "Packages");
			// Garden's files must not appear even after 65 seconds, while Ocean's do.
			Assert.False(File.Exists(Path.Combine(packages, "Garden", "Garden_4.description")));
			Assert.True(File.Exists(Path.Combine(packages, "Ocean", "Ocean_3.description")));
			Assert.DoesNotContain("Exception", player.Log);
		}
	}

	[Fact]
	public void AFailedDownloadLeavesTheSetNotDownloaded() {
		using (var player = new Player()) {
			player.Play("quit");
			// Only the download run goes through the failing proxy; it is removed before the
			// checking run.
			player.Environment["http_proxy"] = "http://127.0.0.1:9";
			player.Play("click ButtonShop", "click Package Garden", "click btnDownload", "wait 5", "quit");
			player.Environment.Remove("http_proxy");

			var store = Tree(player.Play("click ButtonShop", "show", "quit"), "StoreView");

			// Garden still shows its free icon and no picture file was written.
			Assert.Contains("packageIconFree", string.Join("\n", Player.Node(store.Split('\n'), "Package Garden")));
			Assert.False(File.Exists(Path.Combine(player.Data, "Textures", "Packages", "Garden", "Garden_1.description")));
		}
	}
}
