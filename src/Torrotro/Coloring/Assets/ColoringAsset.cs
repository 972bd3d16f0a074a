/*
 * A ScriptableObject with a coloring set's store data: sku, collection, prices, dlc flag, sprites,
 * picture indices, advertise text and mesh assets.
 */
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	public class ColoringAsset : ScriptableObject {
		public string   sku;
		public string   collection;
	    public int      price;
        /// <summary>
        /// Still serialized, but not shown in the Inspector.
        /// </summary>
        [HideInInspector]
		public int      previousPrice;
	    public bool     dlc;
		public Sprite      icon;
		public Sprite      cover;
		public int[]    pictures;
	    public string advertise = string.Empty;

        [SerializeField] public MeshAsset[] meshes;
	}
}
