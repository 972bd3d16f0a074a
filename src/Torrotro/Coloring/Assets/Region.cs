using System;
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	/// <summary>
	/// One colourable region: the indices of its vertices and its colour.
	/// </summary>
	[Serializable]
	public class Region {
		public int[] data;
		public Color color;
	}
}
