// Stand-in for the Soomla store library (billing): SoomlaStore, StoreInfo (the catalogue, changeable at
// run time), StoreInventory, StoreEvents (raised synchronously) and the market; real-money purchases answer unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla {
	public static class SoomlaUtils {
		public static void LogError(string tag, string message) { Debug.LogError("SOOMLA " + tag + " " + message); }
	}
}

namespace Soomla.Store {
	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string lookupBy, string lookupValue)
			: base("Virtual item was not found when searching with " + lookupBy + "=" + lookupValue) { }
	}

	public class InsufficientFundsException : Exception {
		public InsufficientFundsException(string itemId, int needed, int balance)
			: base("Not enough " + itemId + ": " + needed + " needed, balance " + balance) { }
	}

	public static class SoomlaStore {
		/// <summary>Registers the assets' currencies, packs, goods and categories, then raises OnSoomlaStoreInitialized.</summary>
		public static void Initialize(IStoreAssets storeAssets) {
			StoreInfo.SetStoreAssets(storeAssets);
			StoreEvents.RaiseSoomlaStoreInitialized();
		}

		/// <summary>Asks the market for its products' details; raises OnMarketItemsRefreshFinished.</summary>
		public static void RefreshMarketItemsDetails() {
			StoreEvents.RaiseMarketItemsRefreshFinished(StoreInfo.MarketItems());
		}
	}

	/// <summary>The catalogue: every item by its id, and the categories.</summary>
	public static class StoreInfo {
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		static readonly List<VirtualCategory> categories = new List<VirtualCategory>();

		internal static void SetStoreAssets(IStoreAssets assets) {
			items.Clear();
			categories.Clear();
			foreach (var item in assets.GetCurrencies()) items[item.ItemId] = item;
			foreach (var item in assets.GetCurrencyPacks()) items[item.ItemId] = item;
			foreach (var item in assets.GetGoods()) items[item.ItemId] = item;
			categories.AddRange(assets.GetCategories());
		}

		/// <summary>Throws VirtualItemNotFoundException for an unknown id.</summary>
		public static VirtualItem GetItemByItemId(string itemId) {
			VirtualItem item;
			if (itemId != null && items.TryGetValue(itemId, out item)) return item;
			throw new VirtualItemNotFoundException("itemId", itemId);
		}

		/// <summary>The item sold at the market under this product id; throws VirtualItemNotFoundException if none.</summary>
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) {
			foreach (var item in items.Values) {
				var pvi = item as PurchasableVirtualItem;
				var market = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem.ProductId == productId) return pvi;
			}
			throw new VirtualItemNotFoundException("productId", productId);
		}

		/// <summary>Adds the items to the catalogue; an item whose id is already there replaces it only if overwrite.</summary>
		public static void Save(List<VirtualItem> virtualItems, bool overwrite) {
			foreach (var item in virtualItems)
				if (overwrite || !items.ContainsKey(item.ItemId)) items[item.ItemId] = item;
		}

		internal static List<MarketItem> MarketItems() {
			return items.Values.OfType<PurchasableVirtualItem>().Select(i => i.PurchaseType).OfType<PurchaseWithMarket>().Select(p => p.MarketItem).ToList();
		}
	}

	public static class StoreInventory {
		/// <summary>Throws VirtualItemNotFoundException for an unknown id.</summary>
		public static int GetItemBalance(string itemId) { return StoreInfo.GetItemByItemId(itemId).GetBalance(); }
		public static void GiveItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Give(amount); }
		public static void TakeItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Take(amount); }

		public static void BuyItem(string itemId) { BuyItem(itemId, string.Empty); }

		/// <summary>
		/// Priced in a currency: takes the price and gives the item, or throws InsufficientFundsException
		/// (nothing changes). Priced at the market: see Market. A lifetime good already owned is not bought again.
		/// </summary>
		public static void BuyItem(string itemId, string payload) {
			var item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null) throw new VirtualItemNotFoundException("purchasable itemId", itemId);
			if (!item.CanBuy()) {
				SoomlaUtils.LogError("StoreInventory", itemId + " is already owned");
				return;
			}
			item.PurchaseType.Buy(payload);
		}
	}

	/// <summary>
	/// The device's market (Google Play) stand-in. It answers every purchase unpaid: OnMarketPurchaseCancelled
	/// is raised and nothing is given. Only a test sets PaysForTests; then the purchase completes.
	/// </summary>
	public static class Market {
		/// <summary>Test-only switch (no game or start code sets it): while true the market pays for purchases.</summary>
		public static bool PaysForTests;

		internal static void Buy(PurchasableVirtualItem item, MarketItem product, string payload) {
			if (!PaysForTests) {
				Console.Out.WriteLine("[market] " + product.ProductId + " not paid: purchase cancelled");
				StoreEvents.RaiseMarketPurchaseCancelled(item);
				return;
			}
			Console.Out.WriteLine("[market] " + product.ProductId + " paid");
			var extra = new Dictionary<string, string> { { "orderId", "test." + Guid.NewGuid().ToString("N") } };
			StoreEvents.RaiseMarketPurchase(item, payload, extra);
			item.Give(1);
			StoreEvents.RaiseItemPurchased(item, payload);
		}
	}

	/// <summary>The store's events, raised synchronously on the caller's thread.</summary>
	public static class StoreEvents {
		public delegate void Action();

		public static event Action OnSoomlaStoreInitialized;
		public static event System.Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event System.Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		/// <summary>Never raised: this market makes no refunds.</summary>
		public static event System.Action<PurchasableVirtualItem> OnMarketRefund;
		public static event System.Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event System.Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		/// <summary>Never raised: nothing here restores transactions.</summary>
		public static event System.Action<bool> OnRestoreTransactionsFinished;
		/// <summary>Never raised: this market has no errors.</summary>
		public static event System.Action<int> OnUnexpectedStoreError;
		public static event System.Action<List<MarketItem>> OnMarketItemsRefreshFinished;

		internal static void RaiseSoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra) { if (OnMarketPurchase != null) OnMarketPurchase(item, payload, extra); }
		internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
		internal static void RaiseItemPurchased(PurchasableVirtualItem item, string payload) { if (OnItemPurchased != null) OnItemPurchased(item, payload); }
		internal static void RaiseCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) { if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(currency, balance, amountAdded); }
		internal static void RaiseMarketItemsRefreshFinished(List<MarketItem> items) { if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items); }
	}
}
