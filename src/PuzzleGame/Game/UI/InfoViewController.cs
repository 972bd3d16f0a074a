/*
 * Shows a message popup created under the given root. Its text is fixed at construction, and OK
 * pops it.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
	public class InfoViewController : ViewControllerBase {
		private InfoView infoView;
		
		public InfoViewController( string message, UIRoot uiRoot ) : base() {
			
			Root = uiRoot;
			ViewObject = NGUITools.AddChild( Root.gameObject, PrefabsManager.LoadPrefab( PrefabsManager.PREFABS_FEATURES.INFO_VIEW ) );
			
			infoView = ViewObject.GetComponent<InfoView> ();
			infoView.labelMessage.text = message;
		}
		
		public override void OnBack() {
			NavigationController.Pop();
		}

		public override void BeforeShow() {
			// Only the OK button is wired.
			UIEventListener.Get( infoView.btnOk ).onClick = onBtnOkClick;
		}
		
		public override void BeforeHide() {
			UIEventListener.Get( infoView.btnOk ).onClick = null;
		}
		
		// BUTTON CLICK EVENTS
		
		private void onBtnOkClick( GameObject sender ) {
			OnBack();
		}
	}
}
