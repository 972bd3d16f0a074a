/*
 * Loading screen controller with no view object of its own. Showing it starts fetching content,
 * and back presses are ignored.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
	public class LoadingViewController : ViewControllerBase {
		public LoadingViewController( UIRoot uiRoot ) {
			Root = uiRoot;
		}




		public override void BeforeShow () {

			GameManager.FetchContent ();

		}
			
		public override void BeforeHide () {
		}

		public override void OnBack() {
		}
	}
}
