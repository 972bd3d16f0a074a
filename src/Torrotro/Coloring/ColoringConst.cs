using UnityEngine;

namespace Torrotro.Coloring {
	public static class ColoringConst {
		/// <summary>Whether the picture opens with its saved colours (Continue) or white (Clear).</summary>
		public static bool LoadSave;

		/// <summary>The colour outside every region; regions themselves start white.</summary>
		public static Color Empty = new Color(0f, 0f, 0f, 0f);
	}
}
