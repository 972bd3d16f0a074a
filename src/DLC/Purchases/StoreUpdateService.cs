/*
 * Static helpers around the Soomla store. RefreshMarketItems asks for market details and logs any
 * exception instead of letting it propagate. UpdateStore makes a SingleUseVG, priced at Cost units
 * of the virtual item "gold_coin", for each valid trading item. It keeps one only when the entry
 * found under its ProductID has a different name, or when that lookup throws. It then saves the
 * collected list to StoreInfo.
 */
using Soomla.Store;
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DLC.Purchases {
    public static class StoreUpdateService {
        public static void RefreshMarketItems() {
            try {
                SoomlaStore.RefreshMarketItemsDetails();
            } catch (System.Exception e) {
                Debug.LogException(e);
            }


        }

        public static void UpdateStore() {
            List<VirtualItem> items = new List<VirtualItem>();
            foreach (TradingItem it in Content.Instance.TradingItems.Values)
            {
                SingleUseVG item = null;
                if (it.IsValid) {
                    item = new SingleUseVG(it.Name, it.Description, it.ItemID, new PurchaseWithVirtualItem("gold_coin", it.Cost));
                    try {
                        VirtualGood existing = StoreInfo.GetItemByItemId(it.ProductID) as VirtualGood;
                        if (existing != null && existing.Name != item.Name)
                            items.Add(item);
                    } catch {
                        items.Add(item);
                    }
                }
            }

            StoreInfo.Save(items, true);
        }
    }


}
