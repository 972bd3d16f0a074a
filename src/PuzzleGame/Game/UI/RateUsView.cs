/*
 * Holds the inspector references for the rate-us pop-up's Yes, No and overlay objects.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class RateUsView : MonoBehaviour 
	{
		public GameObject btnYes;
		public GameObject btnNo;
		public GameObject overlay;
	}
}
