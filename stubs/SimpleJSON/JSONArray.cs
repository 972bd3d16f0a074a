// Stand-in for the SimpleJSON library: written from the game's calls, parsing over System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON {
	/// <summary>
	/// An array node. Parsed arrays are always of this type, so `node["key"] as JSONArray` is null
	/// unless the key holds an array. AsArray on anything else gives an empty one.
	/// </summary>
	public class JSONArray : JSONNode {
		internal JSONArray(JsonElement element) : base(element) {
		}

		public int Count {
			get {
				return Element.ValueKind == JsonValueKind.Array ? Element.GetArrayLength() : 0;
			}
		}

		public IEnumerator<JSONNode> GetEnumerator() {
			if (Element.ValueKind != JsonValueKind.Array)
				yield break;
			foreach (JsonElement item in Element.EnumerateArray()) {
				yield return Wrap(item);
			}
		}
	}
}
