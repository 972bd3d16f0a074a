/*
 * A generic confirmation popup. The constructor instantiates the yes/no prefab and sets its label,
 * and callers then assign OnYesClick and OnNoClick. BeforeShow binds Yes to OnYesClick and both No
 * and the overlay to OnNoClick, and BeforeHide clears those bindings. Neither button pops the
 * popup itself, so a callback must call Pop if the answer should close it; back navigation does
 * pop it.
 */
namespace PuzzleGame.Game.UI
{
    using System;

    using UiSystem;

    using UnityEngine;

    public class YesNoPopupViewController : ViewControllerBase
    {
        public Action OnYesClick;

        public Action OnNoClick;

        private YesNoPopupView yesNoView;

        public YesNoPopupViewController(string text, UIRoot uiRoot)
        {
            this.Root = uiRoot;
            this.ViewObject = NGUITools.AddChild(this.Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.YES_NO_POPUP_VIEW));
            this.yesNoView = this.ViewObject.GetComponent<YesNoPopupView>();
            this.yesNoView.labelText.text = text;
        }

        public override void OnBack()
        {
            this.NavigationController.Pop();
        }

        public override void BeforeShow()
        {
            UIEventListener.Get(this.yesNoView.btnYes).onClick = onBtnYesClick;
            UIEventListener.Get(this.yesNoView.btnNo).onClick = onBtnNoClick;
            // Tapping the overlay counts as answering No.
            UIEventListener.Get(this.yesNoView.overlay).onClick = onBtnNoClick;
        }

        public override void BeforeHide()
        {
            UIEventListener.Get(this.yesNoView.btnYes).onClick = null;
            UIEventListener.Get(this.yesNoView.btnNo).onClick = null;
            UIEventListener.Get(this.yesNoView.overlay).onClick = null;
        }

        public override void Unload()
        {
            // Callbacks are dropped when the popup is unloaded; a hide keeps them for the next show.
            this.OnYesClick = null;
            this.OnNoClick = null;
            base.Unload();
        }

        private void onBtnYesClick(GameObject sender)
        {
            // A button with no callback assigned does nothing when clicked, and the popup stays
            // open.
            if (this.OnYesClick != null)
            {
                this.OnYesClick();
            }
        }

        private void onBtnNoClick(GameObject sender)
        {
            if (this.OnNoClick != null)
            {
                this.OnNoClick();
            }
        }
    }
}
