/*
 * Serializable bundle record. Buying the trading item named by TradingItemID unlocks the trading
 * items listed in ItemsID. Purchase handling reads SuppressAutoload as the inverse of its autoload
 * flag. It is built from JSON or XML, its properties look up ids through Content on each read, and
 * Update copies fields only from a newer Version.
 */
using System;
using SimpleJSON;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace DLC {
    [Serializable]
    public class StoreBundle {
        public int Version;
        public string BundleID = string.Empty;
        public bool SuppressAutoload;
        public string TradingItemID = string.Empty;
        [XmlArray("Items")]
        [XmlArrayItem("Item")]
        public string[] ItemsID;
        [XmlIgnoreAttribute]
        public TradingItem TradingItem {
            get {
                return Content.GetTradingItemByItemID(TradingItemID);
            }
        }

        [XmlIgnoreAttribute]
        public List<TradingItem> TradingItems {
            get {
                List<TradingItem> res = new List<TradingItem>();
                foreach (var t in ItemsID)
                {
                    res.Add(Content.GetTradingItemByItemID(t));
                }
                return res;
             }
        }

        public StoreBundle() {
            
        }
        public StoreBundle(JSONNode node)
        {
            
            Version = node["version"].AsInt;
            BundleID = (string)node["bundle_id"];
            SuppressAutoload = node["suppress_autoload"].AsBool;
            TradingItemID = (string)node["item_id"];
            // Unlike the banner's optional intercepts, an items array is expected here, because
            // its Count is read with no null check.
            JSONArray js = node["items"] as JSONArray;
            ItemsID = new string[js.Count];
            int index = 0;
            foreach (JSONNode val in js) {
                ItemsID[index++] = (string)val;
            }
        }

        public void Update(StoreBundle bundle) {
            // Copies nothing unless the incoming Version is strictly higher.
            if (Version < bundle.Version) {
                BundleID = bundle.BundleID;
                SuppressAutoload = bundle.SuppressAutoload;
                TradingItemID = bundle.TradingItemID;
                ItemsID = bundle.ItemsID;
                Version = bundle.Version;
            }
        }
    }
}
