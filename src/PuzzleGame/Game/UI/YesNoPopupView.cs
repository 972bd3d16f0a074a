/*
 * Holds yes, no and overlay object references plus a text label.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
    public class YesNoPopupView : MonoBehaviour {
        public GameObject btnYes, btnNo, overlay;
        public UILabel labelText ;
    }
}
