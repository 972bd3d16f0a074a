/*
 * Fades the store's arrow sprite as the scroll view moves. After a short delay it records the
 * scroll's starting local Y, then each frame turns the distance scrolled into the sprite's alpha.
 */
namespace PuzzleGame.Game.UI
{
    using System.Collections;

    using UnityEngine;

    public class StoreView : MonoBehaviour
    {
        public GameObject btnBack;

        public GameObject btnSettings;

        public GameObject btnCoins;

        public StoreBuilder storeBuilder;

        public UIScrollView scroll;

        public UISprite arrowSprite;

        private float y;

        IEnumerator Start()
        {
            // Update already runs during this delay with y still 0, so the alpha is measured
            // against zero until the baseline is recorded.
            yield return new WaitForSeconds(0.1f);
            this.y = this.scroll.transform.localPosition.y;
        }

        private void Update()
        {
            Color col = Color.white;
            float newy = this.scroll.transform.localPosition.y;

            // For example, scrolling up 100 units gives 1 - 100/200 = 0.5. Scrolling 200 or more
            // gives 0, and moving below the baseline exceeds 1 and is clamped.
            newy = 1 - ((newy - this.y) / 200);
            if (newy > 1)
            {
                newy = 1;
            }

            if (newy < 0)
            {
                newy = 0;
            }

            col.a = newy;
            this.arrowSprite.color = col;
        }
    }
}
