/*
 * Drives the package preview screen for one picture set. The constructor instantiates the view,
 * runs the builder's Init and sets the buy or download buttons from the set's paid state.
 * AddedToStack builds the preview items, and BeforeShow fills labels and wires clicks that
 * BeforeHide removes. Buying with coins or real money subscribes onPackagePurchased, which
 * refreshes the buttons and saves content. Downloading hands off to the view's
 * DownloadPreviewedPackage; on finish it returns to the root, marks the set to open in the main
 * menu and pushes the main menu.
 */
using DLC;
using NGUI.UI;
using UnityEngine;
using SmartLocalization;
using Advertise;

namespace PuzzleGame.Game.UI
{

	public class PreviewPackageViewController : ViewControllerBase
	{
		private const string keyBuy = "msgBuy";
		/// <summary>
		/// Localization key for the count label; with a Size of 12 the label reads the localized
		/// text followed by ": 12".
		/// </summary>
		private const string keyQuantity = "keyQuantity";

		PreviewPackageView previewpackageView;

		/// <summary>
		/// The set this screen shows, fixed at construction.
		/// </summary>
		private DLC.PictureSet pictureSet;

		public PreviewPackageViewController(PictureSet set, UIRoot uiRoot)
		{
			Root = uiRoot;
			pictureSet = set;
			ViewObject = NGUITools.AddChild (Root.gameObject, PrefabsManager.LoadPrefab (PrefabsManager.PREFABS_FEATURES.PREVIEW_PACKAGE_VIEW));
			previewpackageView = ViewObject.GetComponent<PreviewPackageView> ();
			// Init must precede the BuildPictureSet call in AddedToStack, since it creates the
			// builder's dictionary.
			previewpackageView.builder.Init ();

			// Runs in the constructor, so the buttons match the paid state before the screen is
			// first shown.
			UpdatePackagePurchaseStatus ();
		}


		public override void OnBack ()
		{
			NavigationController.Pop ();
		}
			
		public override void BeforeShow ()
		{
			previewpackageView.labelPackageName.text = pictureSet.Name.ToUpper ();
			previewpackageView.labelPicturesCount.text = LanguageManager.Instance.GetTextValue (keyQuantity) + ": "+pictureSet.Size;
			UIEventListener.Get (previewpackageView.btnBack).onClick = OnBackBtnClick;
			UIEventListener.Get (previewpackageView.btnBuyCoins).onClick = OnBtnBuyCoinsClick;
			UIEventListener.Get (previewpackageView.btnBuyReal).onClick = OnBtnBuyRealClick;
			UIEventListener.Get (previewpackageView.btnCoins).onClick = OnCoinsBtnClick;
			UIEventListener.Get (previewpackageView.btnDownload).onClick = OnBtnDownloadClick;
			UIEventListener.Get (previewpackageView.btnCancel).onClick = OnBtnCancelClick;
			UIEventListener.Get (previewpackageView.btnSettings).onClick = OnSettingsBtnClick;
		}

		/// <summary>
		/// Besides clearing click handlers, drops the purchase subscription so a purchase finishing
		/// while hidden no longer reaches this controller.
		/// </summary>
		public override void BeforeHide ()
		{
			//removing click handlers
			UIEventListener.Get (previewpackageView.btnBack).onClick = null;
			UIEventListener.Get (previewpackageView.btnBuyCoins).onClick = null;
			UIEventListener.Get (previewpackageView.btnCoins).onClick = null;
			UIEventListener.Get (previewpackageView.btnDownload).onClick = null;
			UIEventListener.Get (previewpackageView.btnCancel).onClick = null;
			UIEventListener.Get (previewpackageView.btnSettings).onClick = null;

			//removing recipient
			DLC.Purchases.StoreEventHandler.OnItemPurchased -= onPackagePurchased;
		}

		/// <summary>
		/// Called when pushed; building the items also requests covers missing on disk.
		/// </summary>
		public override void AddedToStack ()
		{
			//start loading covers
			previewpackageView.builder.BuildPictureSet (pictureSet);
		}


		/// <summary>
		/// Opens settings as a pop-up unless a download is running.
		/// </summary>
		private void OnSettingsBtnClick(GameObject sender)
		{
			//block settings during downloading
			if(previewpackageView.packageDownloader.isDownloading)
			{
				return;
			}
			NavigationController.PushPopUp (new NGUI.UI.SettingsViewController (GuiManager.GetUiRoot()));
		}

		//back btn handler
		private void OnBackBtnClick (GameObject sender)
		{
			//block go back during download
			if(previewpackageView.packageDownloader.isDownloading)
			{
				return;
			}
			OnBack ();
		}

		//buy btn clieсk handler
		private void OnBtnBuyCoinsClick (GameObject sender)
		{
			//if we have not enough money - goto coin shop, else - start buying
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Buying needs a connection; offline, an info pop-up with the localized
				// no-internet text is shown instead.
				var productId = pictureSet.ProductId;


				// The balance must at least match the cost: with a cost of 50, a balance of 50
				// buys and 49 opens the no-money pop-up.
				if (pictureSet.TradingItem.Cost <= DLC.Purchases.GameStoreAssets.GetMoneyBalance ())
				{
					// Removed before it is added, so repeated clicks keep one handler.
					DLC.Purchases.StoreEventHandler.OnItemPurchased -= onPackagePurchased;
					DLC.Purchases.StoreEventHandler.OnItemPurchased += onPackagePurchased;
					// The result arrives later through StoreEventHandler.OnItemPurchased, not from
					// this call.
					Soomla.Store.StoreInventory.BuyItem (productId);
				}
				else //goto coinshop
				{
					NavigationController.PushPopUp (new NoMoneyViewController (GuiManager.GetUiRoot ()));
				}
			}
			else
			{
				NavigationController.PushPopUp (new InfoViewController (SmartLocalization.LanguageManager.Instance.GetTextValue ("msgNoInternet"), GuiManager.GetUiRoot ()));
			}
		}

		//START IAB purchase
		private void OnBtnBuyRealClick (GameObject sender)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				var productId = pictureSet.ProductId;
				// Same remove-then-add pattern as the coin purchase, so one handler is kept
				// however often the button is pressed.
				DLC.Purchases.StoreEventHandler.OnItemPurchased -= onPackagePurchased;
				DLC.Purchases.StoreEventHandler.OnItemPurchased += onPackagePurchased;
				// Completion comes back through OnItemPurchased.
				DLC.Purchases.StoreEventHandler.StartPurchase (productId);
			}
			else
			{
				NavigationController.PushPopUp (new InfoViewController (SmartLocalization.LanguageManager.Instance.GetTextValue ("msgNoInternet"), GuiManager.GetUiRoot ()));
			}
		}

		//coin shop click handler
		private void OnCoinsBtnClick (GameObject sender)
		{
			//go to coin shop
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				AnalyticsManager.CoinsShop("preview_package");
				NavigationController.Push (new CoinShopViewController (GuiManager.GetUiRoot ()));
			}
			else
			{
				NavigationController.PushPopUp (new InfoViewController (SmartLocalization.LanguageManager.Instance.GetTextValue ("msgNoInternet"), GuiManager.GetUiRoot ()));
			}
		}

		/// <summary>
		/// Called for any purchased item id; the id is ignored, the buttons are recomputed from
		/// this set's paid state, and content is saved.
		/// </summary>
		private void onPackagePurchased (string id)
		{
			AnalyticsManager.BuyCategory(pictureSet.Alias);
			UpdatePackagePurchaseStatus ();
			ContentLoader.Save ();
		}

		//download btn click handler
		private void OnBtnDownloadClick (GameObject sender)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// A second press while a download runs does nothing, which also keeps the finish
				// handler from being added twice.
				if (previewpackageView.packageDownloader.isDownloading)
				{
					return;
				}
				previewpackageView.packageDownloader.OnDownloadingFinished += onPackageDownloaded;
				// Starts the tween-and-fade sequence; the archive request itself begins after it
				// ends.
				previewpackageView.packageDownloader.Download (previewpackageView.scrollView, pictureSet.Alias);
				//change bottom button sets
				previewpackageView.btnDownload.SetActive (false);
				// Cancel replaces Download until the download is cancelled or finished.
				previewpackageView.btnCancel.SetActive (true);
			}
			else
			{
				NavigationController.PushPopUp (new InfoViewController (SmartLocalization.LanguageManager.Instance.GetTextValue ("msgNoInternet"), GuiManager.GetUiRoot ()));
			}
		}

		//set opened package on main menu and load main menu
		private void onPackageDownloaded ()
		{
			// Unsubscribed first so the handler runs once per download.
			previewpackageView.packageDownloader.OnDownloadingFinished -= onPackageDownloaded;
			AnalyticsManager.Download(pictureSet.Alias);
			// The stack is reset to its root before the main menu is pushed.
			NavigationController.ToRoot ();
			// PagesBuilder.Init uses this alias only when no saved download package is pending and
			// a default package exists.
			DLC.Content.MainMenuOpenPackage = pictureSet.Alias;
			//show Loader
			NGUITools.AddChild (GuiManager.GetUiRoot ().gameObject, Resources.Load ("Prefabs/UI/Loader") as GameObject);
	
			NavigationController.Push (new NGUI.UI.MainMenuViewController (GuiManager.GetUiRoot ()));
		}

		//cancel downloading
		private void OnBtnCancelClick (GameObject sender)
		{
			//disable during animate, or have been finished
			if (previewpackageView.packageDownloader.isAnimated || previewpackageView.packageDownloader.downloaded)
			{
				return;
			}
			// Stops the request, hides the bar and restores the scroll and table; the finish
			// handler is removed next.
			previewpackageView.packageDownloader.StopDownloading ();
			previewpackageView.packageDownloader.OnDownloadingFinished -= onPackageDownloaded;

			//change bottom button sets
			previewpackageView.btnDownload.SetActive (true);
			previewpackageView.btnCancel.SetActive (false);

			//refresh data on scroll
			pictureSet.Status = PictureSetStatus.NotDownloaded;
			previewpackageView.builder.BuildPictureSet (pictureSet);
		}

		/// <summary>
		/// For a paid set that can still be bought, shows the coin-buy button with its cost and the
		/// arrow and hides Download; otherwise the reverse. The real-money button and label are not
		/// changed here.
		/// </summary>
		private void UpdatePackagePurchaseStatus()
		{
			// Logs both flags on every refresh.
			Debug.LogWarning("IsPaid: "+pictureSet.IsPaid+"\n CouldBePurchased: "+pictureSet.CouldBePurchased);
			if (pictureSet.IsPaid && pictureSet.CouldBePurchased)
			{
				previewpackageView.btnBuyCoins.SetActive (true);
				previewpackageView.labelCostCoins.text = pictureSet.TradingItem.Cost.ToString ();
				previewpackageView.arrow.SetActive (true);
				previewpackageView.btnDownload.SetActive (false);
			}
			else
			{
				previewpackageView.btnBuyCoins.SetActive (false);

				previewpackageView.arrow.SetActive (false);
				previewpackageView.btnDownload.SetActive (true);
			}
		}
	}
}
