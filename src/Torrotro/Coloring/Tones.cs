/*
 * Defines named color palettes. Each ColorTone turns a list of hex strings into Colors, and
 * ColorTones holds a fixed table of fourteen tones. Every tone has twelve shades and cover 6.
 */
using UnityEngine;


namespace Torrotro.Coloring {
	public class ColorTone {
		public readonly string Name;
		public readonly int Cover;
		/// <summary>
		/// readonly fixes only the array reference; callers can still change individual colors.
		/// </summary>
		public readonly Color[] Colors;

		public ColorTone(string name, int cover, string[] hex) {
			this.Name = name;
			this.Cover = cover;
			// Colors keeps the order of hex, one entry per string, parsed by
			// Utils.ColorUtils.FromHex from hex digits without a leading #.
			this.Colors = new Color[hex.Length];

			for (int i = 0, len = hex.Length; i < len; i++) 
				Colors[i] = Utils.ColorUtils.FromHex(hex[i]);
		}
	}

	public class ColorTones {
		
		/// <summary>
		/// As an instance field initializer, this builds a new array with freshly parsed colors for
		/// each ColorTones object. In each tone, index 0 is a dark shade and index 11 is close to
		/// white.
		/// </summary>
		public ColorTone[] Tones = new ColorTone[] {
			new ColorTone("gray", cover:06, hex: new string[] {"000000", "212121", "303030", "3e3e3e", "575757", "676767", "676767", "8e8e8e", "b1b1b1", "cdcdcd", "e5e5e5", "f5f5f5"}),
			new ColorTone("brown", cover:06, hex: new string[] {"55250d", "672d10", "7c3b1a", "954a24", "a85a33", "be6f48", "d28f5d", "dda476", "eab57c", "efceaa", "f1dfcb", "faf0e5"}),
			new ColorTone("red", cover:06, hex: new string[] {"650000", "7a0000", "980000", "ad0000", "c50000", "ff0000", "fe3e3e", "ff6060", "fe8b8b", "ffaaaa", "fec5c5", "ffe1e1"}),
			new ColorTone("orange", cover:06, hex: new string[] {"843200", "9d3c01", "b54603", "c45502", "dd650c", "fe7713", "ff892a", "fe9b26", "ffb853", "ffd37d", "fee8a6", "fff4d5"}),
			new ColorTone("yellow", cover:06, hex: new string[] {"b09100", "c5a201", "dcb501", "fac800", "f8d801", "f9e502", "fff32d", "fefc5c", "fefc7e", "fffea3", "fffec7", "fffee0"}),
			new ColorTone("lime", cover:06, hex: new string[] {"475600", "5b6c00", "778901", "91a600", "a9c701", "bcd800", "cdeb00", "d7f700", "e3fd6b", "ebfd96", "effdb7", "f3fed2"}),
			new ColorTone("jade_green", cover:06, hex: new string[] {"005424", "00682d", "007b35", "009b43", "00bd52", "00e162", "00fa6d", "2cff76", "81ff99", "b2ffc6", "ccffd9", "e8ffee"}),
			new ColorTone("green", cover:06, hex: new string[] {"15510e", "206816", "23881d", "2aa723", "33c32c", "3bd834", "3eee35", "60ff58", "a2ff7e", "bbffa1", "d7ffc8", "e7ffde"}),
			new ColorTone("turquoise", cover:06, hex: new string[] {"016b60", "007b6e", "008c7d", "019e8d", "00bba7", "00dcc4", "00f2d8", "3dfee9", "9afef3", "b7fffb", "d7fdfb", "ebfffe"}),
			new ColorTone("blue", cover:06, hex: new string[] {"014568", "005480", "0168a6", "017bc4", "008fe5", "19a8f6", "30b6ff", "66c4ff", "8fd7ff", "b5e3fd", "d1edfd", "e6f5fe"}),
			new ColorTone("indigo", cover:06, hex: new string[] {"012260", "002878", "013398", "003db7", "0049dc", "0155ff", "3074ff", "5a90ff", "7faefd", "adcbfe", "ccdfff", "e7f0ff"}),
			new ColorTone("lilac", cover:06, hex: new string[] {"260f50", "2f1363", "361572", "461d90", "5323a9", "642ec5", "7a3be3", "955df2", "aa81f6", "c7a8ff", "e4ceff", "f1e6fe"}),
			new ColorTone("purple", cover:06, hex: new string[] {"3e0e4d", "4b185b", "5d1d71", "73248c", "8a2aa8", "a12ec5", "b739de", "cf5df2", "db81f6", "eaa8ff", "f4cfff", "f8e6fe"}),
			new ColorTone("fuchsia", cover:06, hex: new string[] {"52082c", "640d37", "850d45", "a40f54", "c31063", "e11976", "fe4c93", "fe6eaa", "fd86b8", "ffb1d2", "fed1e4", "fde9f2"}),
		};
		
	}
}
