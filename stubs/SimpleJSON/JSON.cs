// Stand-in for the SimpleJSON library: written from the game's calls, parsing over System.Text.Json.
using System;

namespace SimpleJSON {
	public static class JSON {
		/// <summary>Same as JSONNode.Parse: null when the text is not JSON.</summary>
		public static JSONNode Parse(string text) {
			return JSONNode.Parse(text);
		}
	}
}
