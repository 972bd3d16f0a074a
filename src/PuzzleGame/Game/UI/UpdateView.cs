/*
 * Holds yes, no and overlay object references for other scripts to use.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI {
    public class UpdateView : MonoBehaviour {
        public GameObject btnYes, btnNo, overlay;
    }
}
