/*
 * Inspector references for the info popup's message, OK button and overlay.
 */
using UnityEngine;
namespace PuzzleGame.Game.UI {
public class InfoView : MonoBehaviour {
	public UILabel labelMessage;
		public GameObject btnOk;
		public GameObject overlay;
	}
}
