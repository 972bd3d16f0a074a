/*
 * Runs the store screen. The constructor instantiates the store prefab under the UI root and keeps
 * its StoreView. AddedToStack initialises the store builder once when the view is pushed.
 * BeforeShow wires the back, settings and coins buttons and refreshes the list, and BeforeHide
 * clears those handlers. Going back pops this view from the navigation stack.
 */
namespace PuzzleGame.Game.UI
{
    using Advertise;

    using NGUI.UI;

    using SmartLocalization;

    using UiSystem;

    using UnityEngine;

    public class StoreViewController : ViewControllerBase
    {
        private StoreView storeView;

        public StoreViewController(UIRoot uiRoot)
        {
            this.Root = uiRoot;
            this.ViewObject = NGUITools.AddChild(this.Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.STORE_VIEW));
            this.storeView = this.ViewObject.GetComponent<StoreView>();
        }

        public override void OnBack()
        {
            this.NavigationController.Pop();
        }

        public override void BeforeShow()
        {
            // The handlers are assigned, not added, so showing the view again replaces them
            // instead of stacking duplicates.
            UIEventListener.Get(this.storeView.btnBack).onClick = OnBackBtnClick;
            UIEventListener.Get(this.storeView.btnSettings).onClick = OnSettingsBtnClick;
            UIEventListener.Get(this.storeView.btnCoins).onClick = OnCoinsBtnClick;
            
            // The list is refreshed each time BeforeShow runs, while Init on the builder runs only
            // when the view is pushed.
            this.storeView.storeBuilder.UpdateList();
        }

        public override void BeforeHide()
        {
            // NavigationController.PushPopUp calls BeforeHide on the view below, so these buttons
            // stop responding while a popup such as settings is open over the store.
            UIEventListener.Get(this.storeView.btnBack).onClick = null;
            UIEventListener.Get(this.storeView.btnSettings).onClick = null;
            UIEventListener.Get(this.storeView.btnCoins).onClick = null;
        }

        public override void AddedToStack()
        {
            this.storeView.storeBuilder.Init();
        }

        private void OnSettingsBtnClick(GameObject sender)
        {
            NavigationController.PushPopUp(new SettingsViewController(GuiManager.GetUiRoot()));
        }

        private void OnCoinsBtnClick(GameObject sender)
        {
            // With no network the coin shop is not pushed, and a popup with the localised
            // "msgNoInternet" text appears over the store instead.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                AnalyticsManager.CoinsShop("image_library");
                this.NavigationController.Push(new CoinShopViewController(GuiManager.GetUiRoot()));
            }
            else
            {
                NavigationController.PushPopUp(new InfoViewController(LanguageManager.Instance.GetTextValue("msgNoInternet"), GuiManager.GetUiRoot()));
            }
        }

        private void OnBackBtnClick(GameObject sender)
        {
            // The analytics event is sent before popping, so it is recorded even though the view
            // is leaving.
            AnalyticsManager.Send("image_library_close");
            this.OnBack();
        }
    }
}
