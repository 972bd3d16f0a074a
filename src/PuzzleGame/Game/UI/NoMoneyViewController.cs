/*
 * Pop-up shown when the coin balance is below a set's cost. The constructor creates its view from
 * the prefab under the UI root; BeforeShow wires Yes, No and the overlay, and BeforeHide clears
 * them. Yes pops the pop-up, logs analytics and pushes the coin shop. No and an overlay tap log a
 * cancel and pop.
 */
using NGUI.UI;
using UnityEngine;
using Advertise;
using System.Collections.Generic;

namespace PuzzleGame.Game.UI
{
	public class NoMoneyViewController : ViewControllerBase
	{
		private NoMoneyView yesNoView;

		#region Constructors

		public NoMoneyViewController(UIRoot uiRoot)
		{
			Root = uiRoot;
			ViewObject = NGUITools.AddChild(Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.NO_MONEY_VIEW));
			yesNoView = ViewObject.GetComponent<NoMoneyView>();
		}
		#endregion

		public void LocalTextureLoaded(List<UITexture> victims)
		{

		}

		public override void OnBack()
		{
			NavigationController.Pop();
		}

		public override void BeforeShow()
		{
			UIEventListener.Get(yesNoView.btnYes).onClick = onBtnYesClick;
			UIEventListener.Get(yesNoView.btnNo).onClick = onBtnNoClick;
			UIEventListener.Get(yesNoView.overlay).onClick = onBtnNoClick;
		}

		public override void BeforeHide()
		{
			UIEventListener.Get(yesNoView.btnYes).onClick = null;
			UIEventListener.Get(yesNoView.btnNo).onClick = null;
			UIEventListener.Get(yesNoView.overlay).onClick = null;
		}

		#region Click Handlers
		private void onBtnYesClick(GameObject sender)
		{
			// Popped first, so this pop-up is off the stack when the coin shop is pushed.
			NavigationController.Pop();
			AnalyticsManager.CoinsShop("no_money");
			AnalyticsManager.NoMoney("click_coinshop");
			NavigationController.Push(new CoinShopViewController(GuiManager.GetUiRoot()));
		}

		private void onBtnNoClick(GameObject sender)
		{
			AnalyticsManager.NoMoney("click_cancel");
			NavigationController.Pop();
		}
		#endregion
	}
}
