/*
 * Inspector references for the bundle popup's buttons, labels and cover, filled by its controller.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
public class BundleBuyView : MonoBehaviour {
		public GameObject btnBuyCoins;
		public GameObject btnBuyReal;
		public GameObject btnNo;
		public GameObject overlay;
		public UILabel labelText;
		public UILabel labelTitle;
			public UILabel labelCostCoins;
			public UILabel labelCostReal;
			
			public UITexture cover;
	}
}
