using System.Globalization;
using UnityEngine;

namespace Torrotro.Coloring.Utils
{
	/// <summary>
	/// Hex strings and colour comparison at the 8-bit precision colours are stored in.
	/// </summary>
	public static class ColorUtils
	{
		/// <summary>
		/// "RRGGBB" or "#RRGGBBAA"; without alpha the colour is opaque.
		/// </summary>
		public static Color FromHex(this string hex)
		{
			hex = hex.TrimStart('#');
			var alpha = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
			return new Color32(byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber), byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber),
				byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber), alpha);
		}

		public static string GetHex(this Color32 color)
		{
			return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		}

		public static bool Equals(Color a, Color b)
		{
			Color32 x = a, y = b;
			return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		}
	}
}
