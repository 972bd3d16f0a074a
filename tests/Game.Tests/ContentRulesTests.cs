/*
 * Tests the content catalogue rules in process: JSON parsing and merging by version, XML save and
 * reload, local download and lookup, date windows for sets and free pictures, purchase effects and
 * DateFrame parsing. The static constructor switches to in-process mode before any test runs.
 * Catalogue builds a small catalogue whose set name, cost, size and second set depend on its
 * arguments, so a merge can be seen.
 */
using System;
using System.IO;
using System.Linq;
using DLC;
using DLC.Marshalling;
using DLC.Purchases;
using Xunit;

public class ContentRulesTests {
	static ContentRulesTests() {
		InProcess.Use();
	}

	/// <summary>
	/// Version 1 gives Sea size 2 and cost 100, while version 2 gives size 3 and cost 200. The
	/// broken trading item has an empty product_id and no name.
	/// </summary>
	static string Catalogue(int version, string setName, bool withSecondSet) {
		return @"{ ""json_loaded_compleatly"": true,
			""sections"": [ { ""section_id"": ""sets"", ""name"": ""Sets " + version + @""", ""order"": 2, ""version"": " + version + @",
				""content_type"": ""PICTURE_SETS"", ""items"": [ ""Sea"" ] } ],
			""trading_items"": [ { ""item_id"": ""sea"", ""product_id"": ""sea"", ""name"": ""Sea"", ""purchase_cost"": " + (100 * version) + @", ""version"": " + version + @" },
				{ ""item_id"": ""broken"", ""product_id"": """", ""purchase_cost"": 5 } ],
			""bundles"": [], ""banners"": [], ""soundtracks"": [],
			""picture_sets"": [ { ""package_id"": ""Sea"", ""name"": """ + setName + @""", ""size"": " + (version + 1) + @", ""version"": " + version + @", ""availability"": true, ""item_id"": ""sea"",
				""images"": [ { ""index"": 1, ""free"": true } ] }"
			+ (withSecondSet ? @", { ""package_id"": ""Sky"", ""name"": ""Sky"", ""size"": 1, ""version"": 1, ""availability"": true }" : "") + @" ] }";
	}

	[Fact]
	public void CatalogueIsParsedAndMergedByVersion() {
		// Picture 0 has no images entry and is not strictly free; picture 1 is marked free.
		var content = ContentStoreParser.Parse(Catalogue(1, "Sea", true), new Content());

		Assert.Equal(new[] { "Sea", "Sky" }, content.PictureSets.Keys.OrderBy(k => k));
		var sea = content.PictureSets["Sea"];
		Assert.Equal(PictureSetStatus.NotDownloaded, sea.Status);
		Assert.False(sea.Pictures[0].IsStrictlyFree);
		Assert.True(sea.Pictures[1].IsStrictlyFree);
		Assert.Equal(new[] { "Sea" }, content.StoreSections["sets"].ContentIDs);
		Assert.Equal(StoreSectionContentType.PICTURE_SETS, content.StoreSections["sets"].ContentType);
		// The trading item with the empty product_id is not kept.
		Assert.Equal(new[] { "sea" }, content.TradingItems.Keys);

		// Version 2 updates the same Sea object in place and drops Sky, which the new catalogue
		// lacks.
		ContentStoreParser.Parse(Catalogue(2, "Deep sea", false), content);

		Assert.Equal(new[] { "Sea" }, content.PictureSets.Keys);
		Assert.Same(sea, content.PictureSets["Sea"]);
		Assert.Equal("Deep sea", sea.Name);
		Assert.Equal(3, sea.AvailableSize);
		Assert.Equal("Sets 2", content.StoreSections["sets"].Name);
		Assert.Equal(200, content.TradingItems["sea"].Cost);

		// A catalogue holding only an empty picture_sets list returns the same Content unchanged,
		// with Sea still its only set.
		var unchanged = ContentStoreParser.Parse("{ \"picture_sets\": [] }", content);
		Assert.Same(content, unchanged);
		Assert.Single(content.PictureSets);
	}

	[Fact]
	public void ContentSurvivesAnXmlRoundTrip() {
		var content = ContentStoreParser.Parse(Catalogue(1, "Sea", true), new Content());
		// The JSON has no bundles and no date frames, so these are set by hand for the round trip
		// to cover them.
		content.StoreBundles["all"] = new StoreBundle { BundleID = "all", TradingItemID = "sea", ItemsID = new[] { "sea", "sky" } };
		content.PictureSets["Sky"].DateFrame = new DateFrame(new DateTime(2020, 1, 2), DateTime.MaxValue);
		Content.Instance = content;

		// Save writes Content_v2.xml under Location.Local from Content.Instance. Clearing Instance
		// before Deserialize shows the reloaded object is new; the test expects false from
		// Deserialize and a fresh Instance.
		ContentLoader.Save();
		Content.Instance = null;
		Assert.False(Content.Deserialize(Path.Combine(DLC.Location.Local, "Content_v2.xml")));
		var back = Content.Instance;

		Assert.NotSame(content, back);
		Assert.Equal(new[] { "Sea", "Sky" }, back.PictureSets.Keys.OrderBy(k => k));
		Assert.Equal(2, back.PictureSets["Sea"].Pictures.Length);
		Assert.True(back.PictureSets["Sea"].Pictures[1].IsStrictlyFree);
		Assert.Equal(new DateTime(2020, 1, 2), back.PictureSets["Sky"].DateFrame.StartDate);
		Assert.Equal(DateTime.MaxValue, back.PictureSets["Sky"].DateFrame.EndDate);
		Assert.Equal(new[] { "Sea" }, back.StoreSections["sets"].ContentIDs);
		Assert.Equal(new[] { "sea", "sky" }, back.StoreBundles["all"].ItemsID);
		Assert.Equal(100, back.TradingItems["sea"].Cost);
	}

	[Fact]
	public void DownloadsAreSavedAndLocalCopiesAreFound() {
		var folder = Path.Combine(DLC.Location.Local, "cache", "sub");
		Directory.CreateDirectory(folder);
		var file = Path.Combine(folder, "a.jpg");
		File.WriteAllText(file, "cover");

		// With a local file as the source, Start and one Update complete the copy into b.jpg.
		var task = new DownloaderTask(file, Path.Combine(folder, "b.jpg"));
		task.Start();
		task.Update();
		Assert.Equal("cover", File.ReadAllText(task.To));

		// The relative path cache/sub/a.jpg is found under the local folder, both for a banner
		// cover and for a texture load.
		Assert.True(new StoreBanner { ImageURL = "cache/sub/a.jpg" }.isCoverAvailable);

		var loaded = false;
		// Stepping the enumerator to its end runs the load and its callback before the assert.
		var load = new TextureLoader.LocalTextureRequest(null, "cache/sub/a.jpg", null).LoadTexture((request, success) => loaded = success);
		while (load.MoveNext()) { }
		Assert.True(loaded);
	}

	[Fact]
	public void SetsAndPicturesShowAndGoFreeWithinTheirDateWindows() {
		// Dates are written relative to today in yyyy/MM/dd, so the test holds on any day it runs.
		Func<int, string> day = offset => DateTime.Now.Date.AddDays(offset).ToString("yyyy/MM/dd");
		Func<int, int, string> frame = (from, to) => "{ \"start_date\": \"" + day(from) + "\", \"end_date\": \"" + day(to) + "\" }";
		var json = "{ \"json_loaded_compleatly\": true, \"picture_sets\": ["
			+ "{ \"package_id\": \"Now\", \"size\": 3, \"availability\": true, \"item_id\": \"now\", \"timeframe\": " + frame(-1, 1) + ","
			+ " \"images\": [ { \"index\": 0, \"free_timeframe\": " + frame(0, 0) + " }, { \"index\": 1, \"free_timeframe\": " + frame(-3, -1) + " },"
			+ " { \"index\": 2, \"timeframe\": " + frame(-3, -1) + " } ] },"
			+ "{ \"package_id\": \"Ended\", \"size\": 1, \"availability\": true, \"timeframe\": " + frame(-5, -1) + " },"
			+ "{ \"package_id\": \"Soon\", \"size\": 1, \"availability\": true, \"timeframe\": " + frame(1, 5) + " },"
			+ "{ \"package_id\": \"Hidden\", \"size\": 1, \"availability\": false } ] }";
		var sets = ContentStoreParser.Parse(json, new Content()).PictureSets;

		// Now runs from yesterday to tomorrow and is shown; Ended has passed, Soon has not started
		// and Hidden is unavailable.
		Assert.True(sets["Now"].ShouldBeDisplayed);
		Assert.False(sets["Ended"].ShouldBeDisplayed);
		Assert.False(sets["Soon"].ShouldBeDisplayed);
		Assert.False(sets["Hidden"].ShouldBeDisplayed);
		var now = sets["Now"];
		// Picture 0 is free today only and picture 1's free window ended yesterday. Picture 2's
		// own timeframe ended, so two of the three pictures are available and one of them is free.
		Assert.True(now.Pictures[0].IsFree);
		Assert.False(now.Pictures[1].IsFree);
		Assert.Equal(1, now._freePictures);
		Assert.Equal(2, now.AvailableSize);
		// GetAvailablePicture(1) is Pictures[1], since picture 2 is the one left out.
		Assert.Same(now.Pictures[1], now.GetAvailablePicture(1));
		// UpdateStatus turns a set whose window has ended into Obsolete.
		sets["Ended"].UpdateStatus();
		Assert.Equal(PictureSetStatus.Obsolete, sets["Ended"].Status);
	}

	[Fact]
	public void OnlyTheNoAdsPurchaseGrantsNoAds() {
		ContentLoader.Init();
		Prime31.P31Prefs.setInt("NOADS", 0);
		var coins = GameStoreAssets.GetMoneyBalance();
		// PaysForTests makes market purchases succeed; finally resets it and NOADS so later tests
		// start without no-ads.
		Soomla.Store.Market.PaysForTests = true;
		try {
			// A coin pack adds 400 coins and leaves NOADS at 0; only the NoAds market purchase
			// sets it to 1.
			StoreEventHandler.StartPurchaseCoins(GameStoreAssets.ItemPackCoins1);
			Assert.Equal(coins + 400, GameStoreAssets.GetMoneyBalance());
			Assert.Equal(0, Prime31.P31Prefs.getInt("NOADS"));

			StoreEventHandler.StartPurchaseMarket(GameStoreAssets.NoAds);
			Assert.Equal(1, Prime31.P31Prefs.getInt("NOADS"));
		}
		finally {
			Soomla.Store.Market.PaysForTests = false;
			Prime31.P31Prefs.setInt("NOADS", 0);
		}
	}

	[Fact]
	public void DateFrameHoldsFromItsStartDayThroughItsEndDay() {
		var today = DateTime.Now.Date;
		// Both end days count: a frame from today to today is active, one starting tomorrow is
		// not, Expired is not, and a default frame is.
		Assert.True(new DateFrame(today, today).IsActive);
		Assert.False(new DateFrame(today.AddDays(1), DateTime.MaxValue).IsActive);
		Assert.False(DateFrame.Expired.IsActive);
		Assert.True(new DateFrame().IsActive);
		// An empty end string reads as DateTime.MaxValue and writes back as empty; the start
		// string comes back in the same yyyy/MM/dd form.
		var frame = new DateFrame { StartDateString = "2020/01/31", EndDateString = "" };
		Assert.Equal(new DateTime(2020, 1, 31), frame.StartDate);
		Assert.Equal(DateTime.MaxValue, frame.EndDate);
		Assert.Equal("2020/01/31", frame.StartDateString);
		Assert.Equal(string.Empty, frame.EndDateString);
	}
}
