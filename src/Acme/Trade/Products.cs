/*
 * Product pairs an id with a price and a quantity. The Products asset holds a general list, a few
 * named products, and the currency packs, and looks products up by id. ProductsStatic keeps the
 * same catalog in static fields and lists.
 */
using System;
using UnityEngine;

namespace Acme.Trade
{
    [Serializable]
    public class Product
    {
        public string id;
        public double price;
        public int quantity;

        public Product(string id, double price = 0, int quantity = 1)
        {
            this.id = id;
            this.price = price;
            this.quantity = quantity;
        }
    }
    
    [Serializable, CreateAssetMenu(menuName = "Acme/Trace/Products", fileName = "Products")]
    public class Products : ScriptableObject
    {
        public Product[] list;
        
        /// <summary>
        /// These single products get price 0 and quantity 1 from the constructor defaults.
        /// </summary>
        public Product DailyReward = new Product("daily_reward");
        public Product Currency = new Product("currency");
        public Product NoAds = new Product("no_ads");
        public Product Plays = new Product("plays");
        public Product AssetsVersion = new Product("assets_version");

        /// <summary>
        /// Each pack's quantity matches the number in its id. For example,
        /// CurrencyPack("com.coins.2500") returns the pack priced 4.99 with quantity 2500.
        /// </summary>
        public Product[] CurrencyPacks = 
        {
            new Product("com.coins.400", 0.99, 400),
            new Product("com.coins.2500", 4.99, 2500),
            new Product("com.coins.6000", 9.99, 6000),
            new Product("com.coins.12500", 19.99, 12500),
            new Product("com.coins.32500", 49.99, 32500),
            new Product("com.coins.70000", 99.99, 70000)
        };

        /// <summary>
        /// Returns the first element whose id equals the given id, or null when none does. The
        /// parameter shadows the list field, and each element's id must be non-null because Equals
        /// is called on it.
        /// </summary>
        public Product Get(Product[] list, string id)
        {
            return Array.Find(list, x => x.id.Equals(id));
        }
        
        public Product Get(string id)
        {
            return Get(list, id);
        }

        /// <summary>
        /// Product does not override Equals, so this is a reference check: only the instances held
        /// in CurrencyPacks count, not a new Product with the same id.
        /// </summary>
        public bool Buyable(Product item)
        {
            return Array.IndexOf(CurrencyPacks, item) > -1;
        }
        
        public Product CurrencyPack(string id)
        {
            return Get(CurrencyPacks, id);
        }
    }
    
    [Obsolete]
    public class ProductsStatic
    {
        /// <summary>
        /// Starts empty, so Get(string) returns null until something adds products to this list.
        /// </summary>
        public static System.Collections.Generic.List<Product> list = new System.Collections.Generic.List<Product>();
        
        public static Product DAILY_REWARD = new Product("daily_reward");
        public static Product CURRENCY = new Product("currency");
        public static Product VIP = new Product("vip");
        public static Product PLAYS = new Product("plays");
        public static Product ASSETS_VERSION = new Product("assets_version");

        public static System.Collections.Generic.List<Product> CURRENCY_PACK = new System.Collections.Generic.List<Product> {
            new Product("com.coins.400", 0.99, 400),
            new Product("com.coins.2500", 4.99, 2500),
            new Product("com.coins.6000", 9.99, 6000),
            new Product("com.coins.12500", 19.99, 12500),
            new Product("com.coins.32500", 49.99, 32500),
            new Product("com.coins.70000", 99.99, 70000)
        };

        public static Product Get(System.Collections.Generic.List<Product> list, string id)
        {
            return list.Find(x => x.id.Equals(id));
        }

        public static Product Get(string id)
        {
            return Get(list, id);
        }

        /// <summary>
        /// List.Contains also uses reference equality here, so only the instances in CURRENCY_PACK
        /// match.
        /// </summary>
        public static bool Buyable(Product item)
        {
            return CURRENCY_PACK.Contains(item);
        }
        
        public static Product CurrencyPack(string id)
        {
            return Get(CURRENCY_PACK, id);
        }
    }
}
