/*
 * Coloring tool that fades the region under the pointer from its current color to the chosen one.
 * Use rejects points whose color matches ColoringConst.Empty. Otherwise an Animate object tweens
 * the region's color over 0.2 seconds with an OutSine ease, writing each step through
 * CanvasController.SetColor.
 */
using UnityEngine;
using Zenject;
using Torrotro.Coloring.Utils;
using DG.Tweening;

namespace Torrotro.Coloring.Playing.Tools
{
    public class FloodFill : ITool
    {
        private const float Duration = 0.2f;
        private const Ease Ease = DG.Tweening.Ease.OutSine;

        private readonly CanvasController _canvas;

        [Inject]
        public FloodFill(CanvasController canvas)
        {
            _canvas = canvas;
        }

        public bool Use(Vector2 pointer, Color color)
        {
            Color previous = _canvas.GetColor(pointer);
            if (ColorUtils.Equals(previous, ColoringConst.Empty))
                return false;

            Colorize(pointer, previous, color);
            // True is returned even when Colorize finds no region index and starts no animation.
            return true;
        }

        private void Colorize(Vector2 pointer, Color previous, Color next)
        {
            if (_canvas.GetIndex(pointer) != -1)
                new Animate(_canvas, pointer, previous, next, Duration, Ease);
        }

        public bool HasHistory()
        {
            return true;
        }

        /// <summary>
        /// Nothing else keeps a reference to Animate; the tween's callback holds it until the tween
        /// completes and SetAutoKill removes it.
        /// </summary>
        public class Animate
        {
            private readonly CanvasController _canvas;
            private readonly int _index;
            private readonly Color _from;
            private readonly Color _to;

            public Animate(CanvasController canvas, Vector2 pointer, Color from, Color to,
                float duration, Ease ease)
            {
                _canvas = canvas;
                _index = canvas.GetIndex(pointer);
                _from = from;
                _to = to;
                DOVirtual.Float(0, 1, duration, Do).SetEase(ease).SetAutoKill();
            }

            private void Do(float progress)
            {
                if (_index == -1)
                {
                    DOTween.Kill(this);
                    return;
                }
                // Each step blends the stored start and end colors, so at progress 0.5 the region
                // shows their midpoint.
                _canvas.SetColor(_index, Color.Lerp(_from, _to, progress));
            }
        }
    }
}
