/*
 * Describes the store contents to Soomla through IStoreAssets: one currency (gold coins), two
 * lifetime goods, one category and six coin packs. The packs are built on the first
 * GetCurrencyPacks call. The ItemPackCoins properties index that cached array, so they need
 * GetCurrencyPacks to have run first.
 */
using System.Collections.Generic;
using Soomla.Store;

namespace DLC.Purchases
{
	public class GameStoreAssets : IStoreAssets
	{
		public const string SetMyimagesId = "puzzles.feature.myimages";

		public const string NoAdsId = "no_ads";

		public const string GoldCoinsId = "gold_coin";

		/// <summary>
		/// The category's item list names the custom-images good by the same literal ID as
		/// SetMyimagesId.
		/// </summary>
		public static VirtualCategory PackagesCategory = new VirtualCategory("Picture Sets", new List<string> { "puzzles.feature.myimages" });

		public static VirtualGood SetMyimages = new LifetimeVG("Custom Images", "MyImages Picture Set", "puzzles.feature.myimages", new PurchaseWithMarket("puzzles.feature.myimages", 4.99));

		/// <summary>
		/// Uses the same name and description as SetMyimages; the two goods differ only in item ID
		/// and price.
		/// </summary>
		public static VirtualGood NoAds = new LifetimeVG("Custom Images", "MyImages Picture Set", "no_ads", new PurchaseWithMarket("no_ads", 0.99));

		public static VirtualCurrency GoldCoins = new VirtualCurrency("Gold Coin", string.Empty, "gold_coin");

		private const int Version = 22;

		private static VirtualCurrencyPack[] currencyPacks;

		public static VirtualCurrencyPack ItemPackCoins1
		{
			get
			{
				return currencyPacks[0];
			}
		}

		public static VirtualCurrencyPack ItemPackCoins2
		{
			get
			{
				return currencyPacks[1];
			}
		}

		public static VirtualCurrencyPack ItemPackCoins3
		{
			get
			{
				return currencyPacks[2];
			}
		}

		public static VirtualCurrencyPack ItemPackCoins4
		{
			get
			{
				return currencyPacks[3];
			}
		}

		public static VirtualCurrencyPack ItemPackCoins5
		{
			get
			{
				return currencyPacks[4];
			}
		}

		public static VirtualCurrencyPack ItemPackCoins6
		{
			get
			{
				return currencyPacks[5];
			}
		}

		public int GetVersion()
		{
			// Soomla reads this number to know the store assets have changed.
			return Version;
		}

		/// <summary>
		/// Reads the current gold coin balance from Soomla; MoneyObject shows this value.
		/// </summary>
		public static int GetMoneyBalance()
		{
			return GoldCoins.GetBalance();
		}

		public VirtualCurrency[] GetCurrencies()
		{
			return new VirtualCurrency[1] { GoldCoins };
		}

		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[2] { SetMyimages, NoAds };
		}

		public VirtualCurrencyPack[] GetCurrencyPacks()
		{
			// Builds the packs once; later calls return the same cached array.
			if (currencyPacks == null)
			{
				// These are parallel arrays matched by position. The loop count comes from
				// productIds, so the seventh size name is never used. For example, i = 1 gives "XS
				// Pack" with 2500 coins at 4.99 and item ID "2500-coins_pack".
				string[] productIds = new string[6] { "com.coins.400", "com.coins.2500", "com.coins.6000", "com.coins.12500", "com.coins.32500", "com.coins.70000" };
				string[] sizeNames = new string[7] { "S", "XS", "M", "L", "XL", "XXL", "XXL" };
				double[] prices = new double[6] { 0.99, 4.99, 9.99, 19.99, 49.99, 99.99 };
				int[] coinAmounts = new int[6] { 400, 2500, 6000, 12500, 32500, 70000 };
				List<VirtualCurrencyPack> list = new List<VirtualCurrencyPack>();
				int i = 0;
				for (int count = productIds.Length; i < count; i++)
				{
					list.Add(new VirtualCurrencyPack(sizeNames[i] + " Pack", "This is a " + coinAmounts[i] + "-coins pack", coinAmounts[i] + "-coins_pack", coinAmounts[i], "gold_coin", new PurchaseWithMarket(productIds[i], prices[i])));
				}
				currencyPacks = list.ToArray();
				return currencyPacks;
			}
			return currencyPacks;
		}

		public VirtualCategory[] GetCategories()
		{
			return new VirtualCategory[1] { PackagesCategory };
		}
	}
}
