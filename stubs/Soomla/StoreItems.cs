// Stand-in for the Soomla store library (billing), its catalogue: virtual currencies, currency packs,
// goods and categories, priced in a virtual currency or at the market; balances kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	/// <summary>What the game hands to SoomlaStore.Initialize: its currencies, packs, goods and categories.</summary>
	public interface IStoreAssets {
		/// <summary>The assets' version; this stand-in keeps no catalogue between runs, so it is not consulted.</summary>
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>An item of the store with a balance (persisted in PlayerPrefs as "soomla.balance.ITEMID").</summary>
	public abstract class VirtualItem {
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }
		public string ID { get { return ItemId; } }

		protected VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		string Key { get { return "soomla.balance." + ItemId; } }

		public virtual int GetBalance() { return PlayerPrefs.GetInt(Key, 0); }

		/// <summary>Adds to the balance; returns the new balance. notify: raise the balance-changed event.</summary>
		public virtual int Give(int amount, bool notify = true) { return SetBalance(GetBalance() + amount, notify); }

		/// <summary>Takes from the balance (never below 0); returns the new balance.</summary>
		public virtual int Take(int amount, bool notify = true) { return SetBalance(GetBalance() - amount, notify); }

		protected int SetBalance(int balance, bool notify) {
			int old = GetBalance();
			balance = Math.Max(0, balance);
			PlayerPrefs.SetInt(Key, balance);
			PlayerPrefs.Save();
			if (notify) BalanceChanged(balance, balance - old);
			return balance;
		}

		internal virtual void BalanceChanged(int balance, int amountAdded) { }
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
		internal override void BalanceChanged(int balance, int amountAdded) { StoreEvents.RaiseCurrencyBalanceChanged(this, balance, amountAdded); }
	}

	/// <summary>An item that can be bought; its PurchaseType says how it is paid for.</summary>
	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
			purchaseType.AssociatedItem = this;
		}

		/// <summary>False when buying again would be pointless (a lifetime good already owned).</summary>
		internal virtual bool CanBuy() { return true; }
	}

	/// <summary>Buying a pack gives CurrencyAmount of the currency CurrencyItemId; the pack itself has no balance.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		VirtualItem Currency { get { return StoreInfo.GetItemByItemId(CurrencyItemId); } }
		public override int GetBalance() { return 0; }
		public override int Give(int amount, bool notify = true) { Currency.Give(amount * CurrencyAmount, notify); return 0; }
		public override int Take(int amount, bool notify = true) { Currency.Take(amount * CurrencyAmount, notify); return 0; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good that can be owned many times over.</summary>
	public class SingleUseVG : VirtualGood {
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good owned once and for ever: its balance is 0 or 1.</summary>
	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
		public override int Give(int amount, bool notify = true) { return SetBalance(Math.Min(1, GetBalance() + amount), notify); }
		internal override bool CanBuy() { return GetBalance() == 0; }
	}

	public class EquippableVG : LifetimeVG {
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class UpgradeVG : LifetimeVG {
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory {
		public string Name { get; private set; }
		public List<string> GoodItemIds { get; private set; }
		public VirtualCategory(string name, List<string> goodItemIds) {
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	/// <summary>How an item is paid for; AssociatedItem is the item this price belongs to.</summary>
	public abstract class PurchaseType {
		public PurchasableVirtualItem AssociatedItem { get; internal set; }
		internal abstract void Buy(string payload);
	}

	/// <summary>Paid with Amount of the item TargetItemId (a currency): taken from its balance.</summary>
	public class PurchaseWithVirtualItem : PurchaseType {
		public string TargetItemId { get; private set; }
		public int Amount { get; private set; }

		public PurchaseWithVirtualItem(string targetItemId, int amount) {
			TargetItemId = targetItemId;
			Amount = amount;
		}

		internal override void Buy(string payload) {
			var currency = StoreInfo.GetItemByItemId(TargetItemId);
			int balance = currency.GetBalance();
			if (balance < Amount) throw new InsufficientFundsException(TargetItemId, Amount, balance);
			currency.Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.RaiseItemPurchased(AssociatedItem, payload);
		}
	}

	/// <summary>Paid with real money at the market (see Market).</summary>
	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem { get; private set; }
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
		internal override void Buy(string payload) { Market.Buy(AssociatedItem, MarketItem, payload); }
	}

	/// <summary>A product of the market. MarketPriceAndCurrency is the localized price, empty while the market gave none.</summary>
	public class MarketItem {
		public string ProductId { get; private set; }
		public double Price { get; private set; }
		public string MarketPriceAndCurrency { get; set; }
		public MarketItem(string productId, double price) {
			ProductId = productId;
			Price = price;
			MarketPriceAndCurrency = string.Empty;
		}
	}
}
