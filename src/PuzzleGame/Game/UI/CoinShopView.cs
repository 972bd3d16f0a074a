/*
 * Inspector references to the coin shop's back and settings buttons and its six pack buttons.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
	public class CoinShopView : MonoBehaviour {
		public GameObject btnBack;
		public GameObject btnSettings;
		public GameObject btnShop1;
		public GameObject btnShop2;
		public GameObject btnShop3;
		public GameObject btnShop4;
		public GameObject btnShop5;
		public GameObject btnShop6;
	}
}
