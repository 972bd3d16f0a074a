/*
 * Eyedropper tool that takes the color under the pointer and announces it through the ChangeColor
 * and Pipette signals. It also tracks the current color, red by default, which every ChangeColor
 * signal updates through the listener added in the constructor.
 */
using UnityEngine;
using Zenject;
using Torrotro.Coloring.Utils;
using Torrotro.Gui;

namespace Torrotro.Coloring.Playing.Tools
{
    public class Pipette : ITool
    {
        private CanvasController _canvas;
        private GameSignal.ChangeColor _changeColor;
        private GameSignal.Pipette _pipette;
        private Color _color = Color.red;

        [Inject]
        public Pipette(CanvasController canvas, GameSignal.ChangeColor changeColor, GameSignal.Pipette pipette)
        {
            _canvas = canvas;
            _changeColor = changeColor;
            _pipette = pipette;
            _changeColor.Listen(Set);
        }

        public Color Get()
        {
            return _color;
        }

        public void Set(Color color)
        {
            _color = color;
        }

        public bool Use(Vector2 pointer, Color color)
        {
            // The color argument is overwritten by the canvas color, and empty areas or the color
            // already held are ignored with false.
            color = _canvas.GetColor(pointer);
            if (ColorUtils.Equals(color, ColoringConst.Empty))
                return false;

            if (ColorUtils.Equals(color, _color))
                return false;

            Set(color);
            _changeColor.Fire(color);
            _pipette.Fire(color);
            return true;
        }

        public bool HasHistory()
        {
            return false;
        }
    }
}
