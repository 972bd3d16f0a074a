/*
 * Rate-us pop-up: both answers send an analytics event tagged with a bucket of the stored play
 * count and pop the view, and Yes also resets that count to 0. A tap on the overlay counts as No.
 */
using NGUI.UI;
using UnityEngine;
using Advertise;

namespace PuzzleGame.Game.UI
{
	public class RateUsViewController : ViewControllerBase
	{
		private RateUsView rateUsView;


		public RateUsViewController(UIRoot uiRoot)
		{
			Root = uiRoot;
			ViewObject = NGUITools.AddChild(Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.RATEUS_VIEW));
			rateUsView = ViewObject.GetComponent<RateUsView>();
		}

		public override void OnBack()
		{
			NavigationController.Pop();
		}

		public override void BeforeShow()
		{
			UIEventListener.Get(rateUsView.btnYes).onClick = onBtnYesClick;
			UIEventListener.Get(rateUsView.btnNo).onClick = onBtnNoClick;
			UIEventListener.Get(rateUsView.overlay).onClick = onBtnNoClick;
		}

		public override void BeforeHide()
		{
			UIEventListener.Get(rateUsView.btnYes).onClick = null;
			UIEventListener.Get(rateUsView.btnNo).onClick = null;
			UIEventListener.Get(rateUsView.overlay).onClick = null;
		}

		#region Click Handlers
		private void onBtnYesClick(GameObject sender)
		{
			// The "rateUsGame" count defaults to 1 when unset.
			var numberOfPlays = PlayerPrefs.GetInt("rateUsGame", 1);
			// Integer division buckets the count in fours: 1 to 4 give 0, 5 to 8 give 1, 9 gives
			// 2; a count of 0 gives (0-1)/4 = 0, since C# truncates toward zero.
			AnalyticsManager.Send("RATEUS_BUTTON_YES_" + ((numberOfPlays - 1)/4));
			PlayerPrefs.SetInt("rateUsGame", 0);
			OnBack();
		}

		private void onBtnNoClick(GameObject sender)
		{
			var numberOfPlays = PlayerPrefs.GetInt ("rateUsGame", 1);
			AnalyticsManager.Send("RATEUS_BUTTON_NO_" + ((numberOfPlays-1)/4));
			OnBack();
		}
		#endregion
	}
}
