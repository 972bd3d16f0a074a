/*
 * Asset holding a filter's display name, preview sprite and texture, created from the
 * ColoringBook/FilterData menu.
 */
using UnityEngine;

namespace Torrotro.Coloring.Playing.Tools
{
    [CreateAssetMenu(menuName = "ColoringBook/FilterData", fileName = "FilterData.asset")]
    public class FilterData : ScriptableObject
    {
        public string name;
        public Sprite preview;
        public Texture2D texture;
    }
}
