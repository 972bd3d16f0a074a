/*
 * A serializable record of a coloring set whose cover and mesh come from loaded asset bundles.
 * GetAsset extracts the set's ColoringAsset from the mesh bundle.
 */
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	[System.Serializable]
	public class ColoringResource {
		public string   asset;
		public string   collection;
		public string   sku;
		public int      price;
	    public int      previousPrice;
		public int[]    pictures;
		public Sprite      icon;
	    public bool     dlc;
		public AssetBundle   cover;
		public AssetBundle   mesh;
	    public string advertise = string.Empty;

        public ColoringAsset GetAsset() {
			var names = mesh.GetAllAssetNames();
			for (int i = 0, len = names.Length; i < len; i++) {
				Debug.Log(names[i]);
				// The first asset name in the bundle without an underscore is loaded as the
				// ColoringAsset. If every name contains an underscore, the method returns null.
				if (!names[i].Contains("_")) {
					return mesh.LoadAsset<ColoringAsset>(names[i]);
				}
			}
			return null;
		}
	}
}
