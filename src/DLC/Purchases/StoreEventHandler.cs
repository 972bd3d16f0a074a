/*
 * Connects Soomla store events to the game. The constructor subscribes nine handlers to
 * StoreEvents, and the static StartPurchase methods send requests to StoreInventory.BuyItem.
 * Results come back through onItemPurchased, which grants the contents of any bundle, refreshes
 * the matching picture set and then raises the static OnItemPurchased callback.
 * onSoomlaStoreInitialized publishes the instance through the static Instance field and grants
 * starting gold one time. When a restore finishes, onContentLoaded runs again and re-applies every
 * owned bundle and item. The coin balance and the no-ads flag are copied into P31Prefs.
 */
using System.Collections.Generic;
using Acme.Advertise.Signals;
using Soomla;
using Soomla.Store;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace DLC.Purchases {
    public class StoreEventHandler {
        /// <summary>
        /// Fired with true after a no-ads market purchase. It stays null until some listener
        /// assigns it.
        /// </summary>
        public static AdvertiseSignal.OnNoAdsObtained NoAdsObtained;
        public static StoreEventHandler Instance;
        /// <summary>
        /// Receives the id from getVirtualItemProductID, which can be null when the item's purchase
        /// type is not recognised.
        /// </summary>
        public static System.Action<string> OnItemPurchased;
        public static System.Action<string> OnPurchasedCancel;

        /// <summary>
        /// The constructor never removes these subscriptions. If a second instance is created, each
        /// store event runs the handlers of both instances.
        /// </summary>
        public StoreEventHandler() {
            StoreEvents.OnMarketPurchase +=  onMarketPurchase;
            StoreEvents.OnMarketRefund +=  onMarketRefund;
            StoreEvents.OnMarketPurchaseCancelled +=  onMarketPurchaseCancelled;
            StoreEvents.OnItemPurchased +=  onItemPurchased;
            StoreEvents.OnCurrencyBalanceChanged +=  onCurrencyBalanceChanged;
            StoreEvents.OnSoomlaStoreInitialized +=  onSoomlaStoreInitialized;
            StoreEvents.OnRestoreTransactionsFinished +=  onRestoreTransactionsFinished;
            StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
            StoreEvents.OnMarketItemsRefreshFinished +=  onMarketItemsRefreshFinished;

        }

        /// <summary>
        /// Returns the id used to find picture sets. For market-priced items it is the store
        /// ProductId. For items paid with another virtual item it is the ItemId of that
        /// AssociatedItem. Otherwise it is null. The first test matches the exact type, so a
        /// subclass of PurchaseWithMarket goes on to the second test and then returns null.
        /// </summary>
        private static string getVirtualItemProductID(PurchasableVirtualItem pvi)
        {
            if (pvi.PurchaseType.GetType() == typeof(PurchaseWithMarket))
            {
                return (pvi.PurchaseType as PurchaseWithMarket).MarketItem.ProductId;
            }
            if (pvi.PurchaseType is PurchaseWithVirtualItem)
            {
                return (pvi.PurchaseType as PurchaseWithVirtualItem).AssociatedItem.ItemId;
            }
            return null;
        }

        /// <summary>
        /// The outcome comes back later through the subscribed StoreEvents handlers, not from this
        /// call.
        /// </summary>
        public static void StartPurchaseCoins(VirtualCurrencyPack item) {
            Debug.LogWarning("StartPurchase\n" + item.ItemId);
            StoreInventory.BuyItem(item.ItemId);
        }

        public static void StartPurchaseMarket(VirtualGood item) {
            Debug.LogWarning("StartPurchase\n" + item.ItemId);
            StoreInventory.BuyItem(item.ItemId);
        }

        /// <summary>
        /// BuyItem takes a virtual item id, so the product id is first mapped to its purchasable
        /// item.
        /// </summary>
        public static void StartPurchase(string productID) {
            Debug.LogWarning("StartPurchase\n" + productID);
            PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productID);
            StoreInventory.BuyItem(item.ItemId);
        }

        public void onMarketItemsRefreshFinished(List<MarketItem> items)
        {
            Debug.LogWarning("onMarketItemsRefreshFinished\n" + items.Count);
            foreach (var it in items) {
            }
        }

        public void onUnexpectedStoreError(int errorCode) {
            Debug.LogWarning("onUnexpectedStoreError");
            SoomlaUtils.LogError("StoreEventHandler", "error with code: " + errorCode);
            try {
            }
            catch (System.Exception e) {
                Debug.LogWarning("onUnexpectedStoreError: Error\n" + e);
            }
        }

        /// <summary>
        /// Only the no-ads item triggers any action. The flag is written and synchronized before
        /// NoAdsObtained fires, so listeners can already read the stored value.
        /// </summary>
        public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
        {
            Debug.LogWarning("onMarketPurchase\n" + pvi.Name + "\n" + payload);
            if (pvi.ItemId != GameStoreAssets.NoAdsId) return;
            Prime31.P31Prefs.setInt("NOADS", 1);
            Prime31.P31Prefs.synchronize();
            if (NoAdsObtained != null) {
                NoAdsObtained.Fire(true);
            }
        }

        public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
        {
            Debug.LogWarning("onMarketPurchaseCancelled\n" + pvi.ItemId);
        }

        public void onMarketRefund(PurchasableVirtualItem pvi)
        {
            Debug.LogWarning("onMarketRefund\n" + pvi.ItemId);
            // A refund takes back one unit of the refunded item.
            StoreInventory.TakeItem(pvi.ItemId, 1);
        }

        public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
        {
            string productID = getVirtualItemProductID(pvi);
            Debug.LogWarning("onItemPurchased\n" + productID);
            // Bundle contents are granted first, then the purchased item's own picture set is
            // refreshed with autoload on.
            _purchaseBundle(pvi, false);
            _purchaseItem(pvi , false, true);
            if (OnItemPurchased != null)
                OnItemPurchased(productID);
        }

        /// <summary>
        /// Re-applies owned content silently. Any bundle or trading item whose inventory balance is
        /// above zero gets its grant logic run again. Each iteration has its own empty catch, so
        /// one failed lookup does not stop the rest of the loop.
        /// </summary>
        public void onContentLoaded() {
            foreach (StoreBundle bundle in Content.Bundles.Values)
            {
                try {
                    if (StoreInventory.GetItemBalance(bundle.TradingItem.ItemID) > 0) {
                        Debug.LogWarning("onContentLoaded\n" + bundle.TradingItem.ItemID);
                        _purchaseBundle(bundle.TradingItem.ProductID, true);
                    }
                }
                catch {}
            }
            foreach (TradingItem it in Content.Instance.TradingItems.Values)
            {
                try {
                    if (StoreInventory.GetItemBalance(it.ItemID) > 0) {
                        Debug.LogWarning("onContentLoaded\n" + it.ProductID);
                        // The lookup passes the item's ProductID to GetItemByItemId.
                        _purchaseItem(StoreInfo.GetItemByItemId(it.ProductID), true);
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// Public entry for callers that only have a product id. It resolves the purchasable item,
        /// then reuses the private overload.
        /// </summary>
        public void _purchaseBundle(string productID, bool silent) {
            Debug.LogWarning("_purchaseBundle " + productID);
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(productID);
            _purchaseBundle(pvi, silent);
        }

        /// <summary>
        /// Runs only when pvi is the trading item of a bundle. For example, a bundle with ItemsID
        /// [a, b] gives one unit of a and one of b and refreshes each of their picture sets.
        /// autoload is passed as the inverse of SuppressAutoload.
        /// </summary>
        private void _purchaseBundle(PurchasableVirtualItem pvi, bool silent) {
            StoreBundle tradingBundle = Content.GetBundleByTradingItemId(pvi.ItemId);
            if (tradingBundle != null) {
                foreach (TradingItem it in tradingBundle.TradingItems)
                {
                    VirtualItem item = StoreInfo.GetItemByItemId(it.ProductID);
                    StoreInventory.GiveItem(item.ItemId, 1);
                    _purchaseItem(item, silent, !tradingBundle.SuppressAutoload);
                }
                
            }

        }

        private void _purchaseItem(VirtualItem pvi, bool silent, bool autoload = true) {
            // The cast assumes pvi is a PurchasableVirtualItem. Any other VirtualItem throws
            // InvalidCastException.
            string productID = getVirtualItemProductID((PurchasableVirtualItem)pvi);
            PictureSet set = Content.GetPictureSetByProductId(productID);
            if (set != null) {
                Debug.LogWarning(set.TradingItem.ItemID);
                // The status is updated, then the purchase status, then the status again with
                // false. This order runs the second status update after the purchase state has
                // changed.
                set.UpdateStatus();
                set.UpdatePurchaseStatus();
                set.UpdateStatus(false);
            }
        }

        public void onGoodEquipped(EquippableVG good)
        {
        }

        public void onGoodUnequipped(EquippableVG good)
        {
        }

        public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
        {
        }

        public void onBillingSupported()
        {
        }

        public void onBillingNotSupported()
        {
        }

        public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
        {
        }

        public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
        {
        }

        public void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
        {
            // Stores the new total, not amountAdded, under the single COINS key, whichever
            // currency changed. Synchronizing before MoneyObject.UpdateAll means displays refresh
            // after the value has been persisted.
            Prime31.P31Prefs.setInt("COINS", balance);
            Prime31.P31Prefs.synchronize();
            MoneyObject.UpdateAll();
        }

        public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
        {
            Debug.LogWarning("onGoodBalanceChanged\n id: " + good.ItemId + "\n b: " + balance);
        }

        public void onRestoreTransactionsStarted()
        {
        }

        public void onRestoreTransactionsFinished(bool success)
        {
            // The success flag is not checked. Owned content is re-applied after every restore.
            onContentLoaded();
 
        }

        public void onSoomlaStoreInitialized()
        {
            // Instance is assigned here and not in the constructor, so it stays null until the
            // store reports initialization.
            Instance = this;
            // The SOOMLA_INIT flag makes the 1500-coin grant happen only while the flag is still
            // 0. Later starts see 1 and skip it.
            if (PlayerPrefs.GetInt("SOOMLA_INIT", 0) == 0) {
                GameStoreAssets.GoldCoins.Give(1500);
                PlayerPrefs.SetInt("SOOMLA_INIT", 1);
            }
        }
    }
}
