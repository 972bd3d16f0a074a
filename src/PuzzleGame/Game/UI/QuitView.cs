/*
 * Holds the inspector references for the quit pop-up's Yes, No and overlay objects, plus a scene
 * name.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class QuitView : MonoBehaviour
	{
		[SerializeField]
		public string Scene;
		public GameObject btnYes;
		public GameObject btnNo;
		public GameObject overlay;
	}
}
