/*
 * Shows a quit-confirmation pop-up from its prefab under the UI root, wiring its buttons in
 * BeforeShow and clearing them in BeforeHide. Yes calls Application.Quit; No and a tap on the
 * overlay both just pop this view.
 */
using NGUI.UI;
using UnityEngine;
using Advertise;

namespace PuzzleGame.Game.UI
{
	public class QuitViewController : ViewControllerBase
	{
		private QuitView quitView;

		#region Constructors

		public QuitViewController(UIRoot uiRoot)
		{
			Root = uiRoot;
			ViewObject = NGUITools.AddChild(Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.QUIT_VIEW));
			quitView = ViewObject.GetComponent<QuitView>();
		}
		#endregion

		public override void OnBack()
		{
			NavigationController.Pop();
		}

		public override void BeforeShow()
		{
			UIEventListener.Get(quitView.btnYes).onClick = onBtnYesClick;
			UIEventListener.Get(quitView.btnNo).onClick = onBtnNoClick;
			UIEventListener.Get(quitView.overlay).onClick = onBtnNoClick;
		}

		public override void BeforeHide()
		{
			UIEventListener.Get(quitView.btnYes).onClick = null;
			UIEventListener.Get(quitView.btnNo).onClick = null;
			UIEventListener.Get(quitView.overlay).onClick = null;
		}

		#region Click Handlers
		private void onBtnYesClick(GameObject sender)
		{
			// Has no effect in the Unity Editor, only in a built player.
			Application.Quit();
		}

		private void onBtnNoClick(GameObject sender)
		{
			OnBack();
		}
		#endregion
	}
}
