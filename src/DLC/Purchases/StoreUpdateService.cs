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
                SingleUseVG tmp = null;
                if (it.IsValid) {
                    tmp = new SingleUseVG(it.Name, it.Description, it.ItemID, new PurchaseWithVirtualItem("gold_coin", it.Cost));
                    try {
                        VirtualGood gd = StoreInfo.GetItemByItemId(it.ProductID) as VirtualGood;
                        if (gd != null && gd.Name != tmp.Name)
                            items.Add(tmp);
                    } catch {
                        items.Add(tmp);
                    }
                }
            }

            StoreInfo.Save(items, true);
        }
    }


}
