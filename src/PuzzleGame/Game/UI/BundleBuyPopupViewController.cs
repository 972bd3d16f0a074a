/*
 * Popup controller offering to buy a bundle for coins or real money. The constructor creates the
 * view, composes the message from the bundle's picture set names, fills the title and coin cost,
 * and requests the cover texture. Button handlers are attached in BeforeShow and detached in
 * BeforeHide. Clicks are forwarded to the public actions, which the caller must assign.
 */
using PuzzleGame.Game.UI;
using UnityEngine;
using System.Collections.Generic;
using DLC;
using SmartLocalization;

namespace PuzzleGame.Game.UI {
	public class BundleBuyPopupViewController : ViewControllerBase, ITextureRequested {

		public System.Action OnRealClick;
		public System.Action OnCoinClick;
		public System.Action OnCloseClick;

		private BundleBuyView yesNoView;

		public BundleBuyPopupViewController( StoreBundle item, string coverpath, UIRoot uiRoot ) : base() {

			Root = uiRoot;
			ViewObject = NGUITools.AddChild( Root.gameObject, PrefabsManager.LoadPrefab( PrefabsManager.PREFABS_FEATURES.BNDLE_BUY_POPUP_VIEW ) );
			// The localized text is followed by the set names, each with ", ". For "A" and "B"
			// this gives "…A, B, ", then the trailing two characters are cut and a full stop
			// added, giving "…A, B.".
			string msg=LanguageManager.Instance.GetTextValue("msgBuyBundle");
			foreach (TradingItem tradingItem in item.TradingItems)
			{
				msg=msg+tradingItem.SinglePictureSet.Name+", ";
			}
			msg=msg.Remove(msg.Length-2);
			msg=msg+".";//add "points" to end of sentencethe
			yesNoView = ViewObject.GetComponent<BundleBuyView> ();

			yesNoView.labelText.text = msg;
			yesNoView.labelTitle.text = item.TradingItem.Name;
			yesNoView.labelCostCoins.text = item.TradingItem.Cost.ToString();

			// The cover is loaded into the view's texture with this controller as the requester.
			TextureLoader.LocalTextureLoader.RequestTexture (this, coverpath, yesNoView.cover);
		}

		public void TextureLoaded (List<UITexture> victims)
		{
		}

		public override void OnBack() {
			NavigationController.Pop();
		}

		public override void BeforeShow() {
			UIEventListener.Get( yesNoView.btnBuyReal ).onClick = onBtnRealClick;
			UIEventListener.Get( yesNoView.btnBuyCoins ).onClick = onBtnCoinClick;
			// Both the No button and the overlay close the popup through OnCloseClick.
			UIEventListener.Get( yesNoView.btnNo ).onClick = onBtnCloseClick;
			UIEventListener.Get( yesNoView.overlay ).onClick = onBtnCloseClick;
		}

		public override void BeforeHide() {
			UIEventListener.Get( yesNoView.btnBuyReal ).onClick = null;
			UIEventListener.Get( yesNoView.btnBuyCoins ).onClick = null;
			UIEventListener.Get( yesNoView.btnNo ).onClick = null;
			UIEventListener.Get( yesNoView.overlay ).onClick = null;
		}

		private void onBtnRealClick( GameObject sender ) {
			// A null action makes the click do nothing.
			if( OnRealClick != null ) {
				OnRealClick();
			}
		}
		private void onBtnCoinClick( GameObject sender ) {
			if( OnCoinClick != null ) {
				OnCoinClick();
			}
		}
		private void onBtnCloseClick( GameObject sender ) {
			if( OnCloseClick != null ) {
				OnCloseClick();
			}
		}
	}


}
