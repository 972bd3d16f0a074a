/*
 * Holds the inspector references for the no-money pop-up's Yes, No and overlay objects.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class NoMoneyView : MonoBehaviour 
	{
		public GameObject btnYes;
		public GameObject btnNo;
		public GameObject overlay;
	}
}
