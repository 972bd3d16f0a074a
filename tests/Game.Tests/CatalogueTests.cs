/*
 * Plays the game with a fresh data folder and inspects what it leaves on disk: the bundled Starter
 * set copied under Textures/Packages, the catalogue saved as Content_v2.xml, and the coins pref.
 * SavedSet finds a set in that XML by its key.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class CatalogueTests {
	/// <summary>
	/// Single throws unless exactly one PictureSets item has the alias as its key.
	/// </summary>
	static XElement SavedSet(Player player, string alias) {
		var xml = XDocument.Load(Path.Combine(player.Data, "Content_v2.xml"));
		return xml.Root.Element("PictureSets").Elements("item")
			.Where(i => i.Element("key").Value == alias).Select(i => i.Element("value").Element("PictureSet")).Single();
	}

	[Fact]
	public void FirstStartCopiesTheBundledSetRegistersItAndGivesCoins() {
		using (var player = new Player()) {
			var output = player.Play("quit");

			Assert.Contains("[scene] Menu", output);
			var folder = Path.Combine(player.Data, "Textures", "Packages", "Starter");
			foreach (var n in new[] { 1, 2, 3 }) {
				Assert.True(File.Exists(Path.Combine(folder, "Starter_" + n + ".description")));
				Assert.True(File.Exists(Path.Combine(folder, "Covers", "Starter_" + n + ".jpg")));
			}
			var set = SavedSet(player, "Starter");
			Assert.Equal("Available", set.Element("Status").Value);
			Assert.Equal(3, set.Element("Pictures").Elements("Picture").Count());
			Assert.Equal("1500", player.Prefs()["p31.COINS"]);
		}
	}

	[Fact]
	public void AnArchiveThatFailsToUnpackLeavesItsSetNotUnpacked() {
		using (var player = new Player()) {
			player.Play("quit");
			// Text in place of the archive cannot be read as a zip, so the next start fails to
			// unpack Garden.
			File.WriteAllText(Path.Combine(player.Data, "Textures", "Packages", "Garden.zip"), "cut short");

			player.Play("quit");

			Assert.Equal("NotUnpacked", SavedSet(player, "Garden").Element("Status").Value);
		}
	}

	[Fact]
	public void SecondStartReadsTheSavedCatalogueAndGivesNoCoinsAgain() {
		using (var player = new Player()) {
			player.Play("quit");
			var file = Path.Combine(player.Data, "Content_v2.xml");
			// Renaming the set on disk shows that the second start loads the saved catalogue
			// rather than rebuilding it, and the balance staying 1500 shows that the first-start
			// coins are not granted twice.
			File.WriteAllText(file, File.ReadAllText(file).Replace("<Name>Starter</Name>", "<Name>Renamed</Name>"));

			var output = player.Play("quit");

			Assert.Contains("[scene] Menu", output);
			Assert.Equal("Renamed", SavedSet(player, "Starter").Element("Name").Value);
			Assert.Equal("1500", player.Prefs()["p31.COINS"]);
		}
	}
}
