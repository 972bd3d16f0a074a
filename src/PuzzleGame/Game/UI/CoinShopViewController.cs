/*
 * Coin shop screen controller. The constructor adds the shop prefab under the UI root.
 * AddedToStack writes each of the six coin packs' amount and localized market price into its
 * button. BeforeShow wires back, settings and the six pack buttons, and BeforeHide clears them. A
 * pack click starts the coin purchase when a network is reachable, and otherwise pushes an info
 * popup with the localized no-internet message.
 */
using DLC.Purchases;
using PuzzleGame.Game.UI;
using UnityEngine;
using System;
using Soomla;
using System.Collections.Generic;
using Soomla.Store;
using SmartLocalization;
using NGUI.UI;

namespace PuzzleGame.Game.UI {
	public class CoinShopViewController : ViewControllerBase {
		private CoinShopView coinShopView;

				/// <summary>
				/// Static map from three currency codes to their symbols.
				/// </summary>
				public static Dictionary<string, string>  currencyCode = new Dictionary<string, string>{
				{"RUB", "₽"},
				{"GBP", "£"},
				{"EUR", "€"}
				};
		public CoinShopViewController( UIRoot uiRoot ) {
			
			Root = uiRoot;
			ViewObject = NGUITools.AddChild( Root.gameObject, PrefabsManager.LoadPrefab( PrefabsManager.PREFABS_FEATURES.COIN_SHOP_VIEW ) );
			coinShopView = ViewObject.GetComponent<CoinShopView>();
		}
		
		private string GALLERY_FOLDER;
		private string COVERS_FOLDER;
		
		private int imageIndex = 0;

		public override void OnBack() {
			NavigationController.Pop();
		}


		public override void BeforeShow() {

			UIEventListener.Get( coinShopView.btnSettings ).onClick = OnSetingsClick;
			UIEventListener.Get( coinShopView.btnBack ).onClick = OnOverlayClick;

			UIEventListener.Get( coinShopView.btnShop1 ).onClick = OnShopClick1;
			UIEventListener.Get( coinShopView.btnShop2 ).onClick = OnShopClick2;
			UIEventListener.Get( coinShopView.btnShop3 ).onClick = OnShopClick3;
			UIEventListener.Get( coinShopView.btnShop4 ).onClick = OnShopClick4;
			UIEventListener.Get( coinShopView.btnShop5 ).onClick = OnShopClick5;
			UIEventListener.Get( coinShopView.btnShop6 ).onClick = OnShopClick6;

		}
		/// <summary>
		/// Reads the store item's market price string, falling back to "$" plus the price with two
		/// decimals, so 4.99 becomes "$4.99". An unknown id or a non-market purchase type throws;
		/// the exception is logged and an empty price returned.
		/// </summary>
		private string localizedCost(string itemID )
		{
			try{
				
				PurchasableVirtualItem coin = (PurchasableVirtualItem) StoreInfo.GetItemByItemId(itemID);

				
				MarketItem marketItem = ((PurchaseWithMarket) coin.PurchaseType).MarketItem;
				
				string LocalizedPrice = marketItem.MarketPriceAndCurrency;
				return string.IsNullOrEmpty(LocalizedPrice) ? "$"+marketItem.Price.ToString("F2") : LocalizedPrice;				
			}
			catch(Exception ex )
			{
				Debug.LogError(ex);
				return string.Empty;
			}
		}


		/// <summary>
		/// Button n shows pack n, so changing a pack means changing both this and the matching
		/// click handler.
		/// </summary>
		public override void AddedToStack()
		{
			coinShopView.btnShop1.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins1.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins1.ItemId));
			coinShopView.btnShop2.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins2.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins2.ItemId));
			coinShopView.btnShop3.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins3.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins3.ItemId));
			coinShopView.btnShop4.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins4.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins4.ItemId));
			coinShopView.btnShop5.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins5.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins5.ItemId));
			coinShopView.btnShop6.GetComponent<ShopButton> ().SetValues (GameStoreAssets.ItemPackCoins6.CurrencyAmount,localizedCost(GameStoreAssets.ItemPackCoins6.ItemId));

		}

		/// <summary>
		/// Each pack handler follows the same pattern. If Unity reports no reachable network, the
		/// purchase is not started and the message appears in a popup pushed over the shop.
		/// </summary>
		private void OnShopClick1( GameObject sender ) {
		

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins1);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}
		private void OnShopClick2( GameObject sender ) {

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins2);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}
		private void OnShopClick3( GameObject sender ) {

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins3);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}
		private void OnShopClick4( GameObject sender ) {

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins4);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}
		private void OnShopClick5 (GameObject sender) {

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins5);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}
		private void OnShopClick6( GameObject sender ) {

			if ( Application.internetReachability != NetworkReachability.NotReachable) 
			{
				// The sixth and largest-numbered pack in GameStoreAssets.
				StoreEventHandler.StartPurchaseCoins (GameStoreAssets.ItemPackCoins6);
			} 
			else 
			{
				NavigationController.PushPopUp (new InfoViewController (LanguageManager.Instance.GetTextValue ("msgNoInternet"),GuiManager.GetUiRoot())); 
			}
		}

		
		/// <summary>
		/// Clears every handler set in BeforeShow, so clicks on the hidden shop do nothing.
		/// </summary>
		public override void BeforeHide() {

			UIEventListener.Get( coinShopView.btnSettings ).onClick = null;
			UIEventListener.Get( coinShopView.btnBack ).onClick = null;

			UIEventListener.Get( coinShopView.btnShop1 ).onClick = null;
			UIEventListener.Get( coinShopView.btnShop2 ).onClick = null;
			UIEventListener.Get( coinShopView.btnShop3 ).onClick = null;
			UIEventListener.Get( coinShopView.btnShop4 ).onClick = null;
			UIEventListener.Get( coinShopView.btnShop5 ).onClick = null;
			UIEventListener.Get( coinShopView.btnShop6 ).onClick = null;


		}

		/// <summary>
		/// The back button is routed here and pops the shop.
		/// </summary>
		private void OnOverlayClick( GameObject sender ) {
			OnBack();
		}
		
		/// <summary>
		/// Opens settings as a popup over the shop.
		/// </summary>
		private void OnSetingsClick( GameObject sender ) {

			NavigationController.PushPopUp( new SettingsViewController( GuiManager.GetUiRoot()) );
		}

	}


}
