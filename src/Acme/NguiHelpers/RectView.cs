/*
 * Each time the component is enabled, shows the sprite's current width as text in the label.
 */
using UnityEngine;

namespace Acme.NguiHelpers
{
    public class RectView : MonoBehaviour
    {
        [SerializeField]
        private UISprite rect;
        
        [SerializeField]
        private UILabel label;

        private void OnEnable()
        {
            label.text = rect.width.ToString();
        }
    }
}
