using System;
using System.IO;
using System.Linq;
using DLC;
using DLC.Marshalling;
using Xunit;

public class ContentRulesTests {
	static ContentRulesTests() {
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests-in-process"));
	}

	static string Catalogue(int version, string setName, bool withSecondSet) {
		return @"{ ""json_loaded_compleatly"": true,
			""sections"": [ { ""section_id"": ""sets"", ""name"": ""Sets " + version + @""", ""order"": 2, ""version"": " + version + @",
				""content_type"": ""PICTURE_SETS"", ""items"": [ ""Sea"" ] } ],
			""trading_items"": [ { ""item_id"": ""sea"", ""product_id"": ""sea"", ""name"": ""Sea"", ""purchase_cost"": " + (100 * version) + @", ""version"": " + version + @" },
				{ ""item_id"": ""broken"", ""product_id"": """", ""purchase_cost"": 5 } ],
			""bundles"": [], ""banners"": [], ""soundtracks"": [],
			""picture_sets"": [ { ""package_id"": ""Sea"", ""name"": """ + setName + @""", ""size"": 2, ""version"": " + version + @", ""availability"": true, ""item_id"": ""sea"",
				""images"": [ { ""index"": 1, ""free"": true } ] }"
			+ (withSecondSet ? @", { ""package_id"": ""Sky"", ""name"": ""Sky"", ""size"": 1, ""version"": 1, ""availability"": true }" : "") + @" ] }";
	}

	[Fact]
	public void CatalogueIsParsedAndMergedByVersion() {
		var content = ContentStoreParser.Parse(Catalogue(1, "Sea", true), new Content());

		Assert.Equal(new[] { "Sea", "Sky" }, content.PictureSets.Keys.OrderBy(k => k));
		var sea = content.PictureSets["Sea"];
		Assert.Equal(PictureSetStatus.NotDownloaded, sea.Status);
		Assert.False(sea.Pictures[0].IsStrictlyFree);
		Assert.True(sea.Pictures[1].IsStrictlyFree);
		Assert.Equal(new[] { "Sea" }, content.StoreSections["sets"].ContentIDs);
		Assert.Equal(StoreSectionContentType.PICTURE_SETS, content.StoreSections["sets"].ContentType);
		Assert.Equal(new[] { "sea" }, content.TradingItems.Keys);

		ContentStoreParser.Parse(Catalogue(2, "Deep sea", false), content);

		Assert.Equal(new[] { "Sea" }, content.PictureSets.Keys);
		Assert.Same(sea, content.PictureSets["Sea"]);
		Assert.Equal("Deep sea", sea.Name);
		Assert.Equal("Sets 2", content.StoreSections["sets"].Name);
		Assert.Equal(200, content.TradingItems["sea"].Cost);

		var unchanged = ContentStoreParser.Parse("{ \"picture_sets\": [] }", content);
		Assert.Same(content, unchanged);
		Assert.Single(content.PictureSets);
	}

	[Fact]
	public void ContentSurvivesAnXmlRoundTrip() {
		var content = ContentStoreParser.Parse(Catalogue(1, "Sea", true), new Content());
		content.StoreBundles["all"] = new StoreBundle { BundleID = "all", TradingItemID = "sea", ItemsID = new[] { "sea", "sky" } };
		content.PictureSets["Sky"].DateFrame = new DateFrame(new DateTime(2020, 1, 2), DateTime.MaxValue);
		Content.Instance = content;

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
	public void DateFrameHoldsFromItsStartDayThroughItsEndDay() {
		var today = DateTime.Now.Date;
		Assert.True(new DateFrame(today, today).IsActive);
		Assert.False(new DateFrame(today.AddDays(1), DateTime.MaxValue).IsActive);
		Assert.False(DateFrame.Expired.IsActive);
		Assert.True(new DateFrame().IsActive);
		var frame = new DateFrame { StartDateString = "2020/01/31", EndDateString = "" };
		Assert.Equal(new DateTime(2020, 1, 31), frame.StartDate);
		Assert.Equal(DateTime.MaxValue, frame.EndDate);
		Assert.Equal("2020/01/31", frame.StartDateString);
		Assert.Equal(string.Empty, frame.EndDateString);
	}
}
