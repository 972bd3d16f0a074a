/*
 * Records color changes on a stack for undo. Use pushes the point, the new color and the color it
 * replaces, and Undo hands back the most recent entry first.
 */
using System.Collections.Generic;
using Torrotro.Coloring.Common;
using UnityEngine;
using Zenject;
using Torrotro.Coloring.Utils;

namespace Torrotro.Coloring.Playing.Tools
{
    public class History : ITool
    {
        private readonly CanvasController _canvas;
        private readonly Stack<HistoryItem> _history = new Stack<HistoryItem>();

        [Inject]
        public History(CanvasController canvas)
        {
            _canvas = canvas;
        }

        public bool Use(Vector2 pointer, Color color)
        {
            Color previous = _canvas.GetColor(pointer);
            // Applying the color already present records nothing and returns false.
            if (ColorUtils.Equals(previous, color))
                return false;

            _history.Push(new HistoryItem {Position = pointer, Color = color, Previous = previous});
            return true;
        }

        public bool HasHistory()
        {
            return false;
        }

        public HistoryItem Undo()
        {
            // Returns null instead of throwing when nothing is left to undo.
            return _history.Count > 0 ? _history.Pop() : null;
        }
    }
}
