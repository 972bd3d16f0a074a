/*
 * Both helpers tween a virtual float from 0 to 1 with DOTween and push each step into a UISprite.
 * AnimateAlpha fades the sprite in over 0.3 seconds. AnimateColor lerps its color between two
 * values over a given duration.
 */
using DG.Tweening;
using UnityEngine;

namespace Acme.NguiDOTween
{
    public class AnimateAlpha
    {
        private UISprite sprite;
    
        public AnimateAlpha(UISprite sprite)
        {
            this.sprite = sprite;
            // The tween starts at construction and its handle is not kept, so it cannot be stopped
            // through this class.
            DOVirtual.Float(0, 1, 0.3f, Set);
        }
    
        private void Set(float value)
        {
            sprite.alpha = value;
        }
    }

    public class AnimateColor
    {
        private Color from;
        private Color to;
        private UISprite sprite;

        public AnimateColor(UISprite sprite, Color from, Color to, float duration, AnimationCurve curve = null)
        {
            this.sprite = sprite;
            // Applying from immediately keeps the sprite from showing its old color before the
            // first tween update.
            sprite.color = from;
            this.from = from;
            this.to = to;
            Tweener = DOVirtual.Float(0, 1, duration, Set);
            if (curve != null)
            {
                // A curve, when given, remaps the 0-to-1 progress before it reaches Color.Lerp.
                Tweener.SetEase(curve);
            }
        }

        public Tweener Tweener { get; private set; }

        private void Set(float value)
        {
            sprite.color = Color.Lerp(from, to, value);
        }
    }
}
