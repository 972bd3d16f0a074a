/*
 * Creates the main menu view from its prefab under the given UI root and connects its three
 * buttons to navigation. The coin shop and the store open as full views when the device reports
 * some network reachability; otherwise a popup with the localized "msgNoInternet" text appears,
 * while settings always opens as a popup. Handlers are attached in BeforeShow and cleared in
 * BeforeHide. When the controller is added to the navigation stack, the package builder is
 * initialized first, and the page builder only after the package builder reports that its packages
 * are built.
 */
using System;
using NGUI.UI;
using UnityEngine;

namespace NGUI.UI
{
	public class MainMenuViewController : ViewControllerBase
	{
		public event EventHandler OnAdLoaded;

		/// <summary>
		/// Component on the instantiated prefab; every handler and lifecycle method here reaches
		/// the buttons and builders through it.
		/// </summary>
		private readonly MainMenuView _view;
		private string _galleryFolder;
		private string _coversFolder;
		private int _imageIndex = 0;

		public MainMenuViewController(UIRoot uiRoot)
		{
			Root = uiRoot;
			// The prefab is instantiated as a child of the root, so the view's lifetime follows
			// that game object.
			ViewObject = NGUITools.AddChild (Root.gameObject, PrefabsManager.LoadPrefab (PrefabsManager.PREFABS_FEATURES.MAIN_MENU_VIEW));
			_view = ViewObject.GetComponent<MainMenuView> ();
		}

		public override void OnBack()
		{
            // Back does not pop this view; it opens the quit confirmation popup on top of it.
            NavigationController.PushPopUp(new PuzzleGame.Game.UI.QuitViewController(PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
		}

		public override void BeforeShow ()
		{
            UIEventListener.Get(_view.ButtonCoins).onClick = OnCoinShopClick;
            UIEventListener.Get(_view.ButtonShop).onClick = OnShopClick;
            UIEventListener.Get(_view.ButtonSettings).onClick = OnSettingsClick;
		}

		public override void AddedToStack ()
		{
			// The handler is subscribed before Init because a first Init builds the packages and
			// raises the event during the same call. If the builder is already initialized, Init
			// returns early and the event is not raised here.
			_view.PackageBuilder.OnPackagesBuilded += OnPackagesBuilded;
			_view.PackageBuilder.Init();
		}

		private void OnPackagesBuilded()
		{
			// The handler unsubscribes itself, so a later rebuild of the packages does not
			// initialize the page builder a second time.
			_view.PackageBuilder.OnPackagesBuilded -= OnPackagesBuilded;
			_view.PageBuilder.Init();
		}

		private void OnShopClick(GameObject sender)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
                // A loader overlay is added to the root before the store view is pushed, so it
                // shows while the store opens.
                NGUITools.AddChild(PuzzleGame.Game.UI.GuiManager.GetUiRoot().gameObject, Resources.Load("Prefabs/UI/Loader") as GameObject);
				Advertise.AnalyticsManager.Send("image_library");
                this.NavigationController.Push(new PuzzleGame.Game.UI.StoreViewController(PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
			}
			else
			{
                this.NavigationController.PushPopUp(new PuzzleGame.Game.UI.InfoViewController(SmartLocalization.LanguageManager.Instance.GetTextValue("msgNoInternet"), PuzzleGame.Game.UI.GuiManager.GetUiRoot()));        
			}
		}

		private void OnCoinShopClick(GameObject sender)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				Advertise.AnalyticsManager.CoinsShop("my_collection");
                this.NavigationController.Push(new PuzzleGame.Game.UI.CoinShopViewController(PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
			}
			else
			{
                this.NavigationController.PushPopUp(new PuzzleGame.Game.UI.InfoViewController(SmartLocalization.LanguageManager.Instance.GetTextValue("msgNoInternet"), PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
			}
		}

		public override void BeforeHide ()
		{
            UIEventListener.Get(_view.ButtonShop).onClick = null;
		    UIEventListener.Get (_view.ButtonSettings).onClick = null;
            UIEventListener.Get(_view.ButtonCoins).onClick = null;
		}

		private void OnSettingsClick(GameObject sender)
		{
		    this.NavigationController.PushPopUp (new SettingsViewController (PuzzleGame.Game.UI.GuiManager.GetUiRoot ()));
		}
	}
}
