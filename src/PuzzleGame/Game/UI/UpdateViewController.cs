/*
 * A prompt view offering an update. The constructor instantiates the update prefab, BeforeShow
 * binds Yes, No and the background overlay, and BeforeHide unbinds them. Yes opens a fixed market
 * URL and leaves the view on the stack, while No or a tap on the overlay pops it just like the
 * back button.
 */
namespace PuzzleGame.Game.UI
{
    using UiSystem;

    using UnityEngine;

    public class UpdateViewController : ViewControllerBase
    {
        private UpdateView updateView;

        public UpdateViewController(UIRoot uiRoot)
        {
            this.Root = uiRoot;
            this.ViewObject = NGUITools.AddChild(this.Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.UPDATE_VIEW));
            this.updateView = this.ViewObject.GetComponent<UpdateView>();
        }

        public override void OnBack()
        {
            this.NavigationController.Pop();
        }

        public override void BeforeShow()
        {
            UIEventListener.Get(this.updateView.btnYes).onClick = OnYesClick;
            UIEventListener.Get(this.updateView.btnNo).onClick = OnNoClick;
            // The overlay shares the No handler, so tapping outside the dialog dismisses it.
            UIEventListener.Get(this.updateView.overlay).onClick = OnNoClick;
        }

        public override void BeforeHide()
        {
            UIEventListener.Get(this.updateView.btnYes).onClick = null;
            UIEventListener.Get(this.updateView.btnNo).onClick = null;
            UIEventListener.Get(this.updateView.overlay).onClick = null;
        }

        private void OnYesClick(GameObject sender)
        {
            // The prompt stays on the stack after this call, and only No, the overlay or back
            // navigation removes it.
            Application.OpenURL("market://details?id=com.jigsaw.puzzles.world");
        }

        private void OnNoClick(GameObject sender)
        {
            this.OnBack();
        }
    }
}
