using UnityEngine;

namespace Torrotro.Coloring.Playing.Tools
{
    public interface ITool
    {
        /// <summary>
        /// Applies the tool at the pointer; true when it changed something.
        /// </summary>
        bool Use(Vector2 pointer, Color color);

        bool HasHistory();
    }

    public class HistoryItem
    {
        public Vector2 Position;
        public Color Color;
        public Color Previous;
    }
}
