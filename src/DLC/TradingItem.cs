/*
 * Serializable trading item that links a store ItemID to a ProductID, a coin cost and an
 * availability flag. It is built from JSON or XML. IsValid decides whether UpdateStore registers
 * the item. GetBalance reads the Soomla inventory by ProductID and returns -1 on any exception.
 * Update copies the product id, name, description and cost only from a newer Version, and leaves
 * ItemID and IsAvailable as they were.
 */
using SimpleJSON;
using UnityEngine;
using System.Xml.Serialization;
using System;

namespace DLC {
    [Serializable]
    public class TradingItem {
        public int Version;

        public string ItemID = string.Empty;
        public string Name = string.Empty;
        public string Description = string.Empty;

        public string ProductID = string.Empty;
        public int Cost;

        public bool IsAvailable = false;

        public TradingItem() {

        }

        public TradingItem(JSONNode jsonNode) {
            ItemID = jsonNode["item_id"];
            Version = jsonNode["version"].AsInt;
            ProductID = jsonNode["product_id"];
            Name = jsonNode["name"];
            Description = jsonNode["description"];
            Cost = jsonNode["purchase_cost"].AsInt;
            IsAvailable = jsonNode["available"].AsBool;
        }

        public bool IsValid {
            get {
                // Both ids must be non-empty and Cost must be positive. For example, ItemID "x",
                // ProductID "p" and Cost 0 gives false.
                return ( !(string.IsNullOrEmpty(ItemID) || string.IsNullOrEmpty(ProductID)) && Cost > 0);
            }
        }

        public int GetBalance () {
            try {
                Debug.Log("GetBalance: " + Soomla.Store.StoreInventory.GetItemBalance (ProductID));
                return Soomla.Store.StoreInventory.GetItemBalance (ProductID);
            } catch {
                return -1;
            }
        }

        public PictureSet SinglePictureSet {
            get {
                return Content.GetPictureSetByProductId(ProductID);
            }
        }

        public void Update(TradingItem other) {
            if (Version < other.Version) {
                ProductID = other.ProductID;
                Name = other.Name;
                Description = other.Description;
                Cost = other.Cost;
                Version = other.Version;
            }
        }
    }
}
