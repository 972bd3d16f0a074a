// Stand-in for the SimpleJSON library: written from the game's calls, parsing over System.Text.Json.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace SimpleJSON {
	/// <summary>
	/// A read-only view of one value of a parsed document. A key or index that is not there, and a
	/// JSON null, give a node that compares equal to null and reads as 0, false, a null string or an
	/// empty array, so the callers can chain lookups without checking each step.
	/// </summary>
	public class JSONNode {
		static readonly JSONNode Missing = new JSONNode(default(JsonElement));

		internal readonly JsonElement Element;

		internal JSONNode(JsonElement element) {
			Element = element;
		}

		/// <summary>
		/// Returns null when the text is null or is not JSON (a truncated download): one caller
		/// parses before it checks for its completion marker, so this must not throw.
		/// </summary>
		public static JSONNode Parse(string text) {
			if (text == null)
				return null;
			try {
				using (JsonDocument document = JsonDocument.Parse(text)) {
					return Wrap(document.RootElement.Clone());
				}
			} catch (JsonException) {
				return null;
			}
		}

		internal static JSONNode Wrap(JsonElement element) {
			if (element.ValueKind == JsonValueKind.Array)
				return new JSONArray(element);
			return new JSONNode(element);
		}

		public JSONNode this[string key] {
			get {
				JsonElement child;
				if (key != null && Element.ValueKind == JsonValueKind.Object && Element.TryGetProperty(key, out child))
					return Wrap(child);
				return Missing;
			}
		}

		public JSONNode this[int index] {
			get {
				if (Element.ValueKind == JsonValueKind.Array && index >= 0 && index < Element.GetArrayLength())
					return Wrap(Element[index]);
				return Missing;
			}
		}

		/// <summary>The text of a string or number node, else null.</summary>
		string ScalarText {
			get {
				if (Element.ValueKind == JsonValueKind.String)
					return Element.GetString();
				if (Element.ValueKind == JsonValueKind.Number)
					return Element.GetRawText();
				return null;
			}
		}

		/// <summary>Numbers, and numbers given as strings (invariant culture); anything else is 0.</summary>
		public int AsInt {
			get {
				string text = ScalarText;
				if (text == null)
					return 0;
				int whole;
				if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
					return whole;
				double real;
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
					return (int)real;
				return 0;
			}
		}

		public float AsFloat {
			get {
				string text = ScalarText;
				float value;
				if (text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					return value;
				return 0f;
			}
		}

		/// <summary>true and false, also as the strings "true" and "false"; anything else is false.</summary>
		public bool AsBool {
			get {
				if (Element.ValueKind == JsonValueKind.True)
					return true;
				bool value;
				if (Element.ValueKind == JsonValueKind.String && bool.TryParse(Element.GetString(), out value))
					return value;
				return false;
			}
		}

		/// <summary>This node when it is an array, else a new empty array.</summary>
		public JSONArray AsArray {
			get {
				JSONArray array = this as JSONArray;
				return array ?? new JSONArray(default(JsonElement));
			}
		}

		/// <summary>
		/// A string node gives its value, a number or bool node its text, an object or array its
		/// JSON text, a missing or null node null.
		/// </summary>
		public static implicit operator string(JSONNode node) {
			if (IsNull(node))
				return null;
			if (node.Element.ValueKind == JsonValueKind.String)
				return node.Element.GetString();
			return node.ToString();
		}

		static bool IsNull(JSONNode node) {
			if (ReferenceEquals(node, null))
				return true;
			if (node is JSONArray)
				return false;
			return node.Element.ValueKind == JsonValueKind.Undefined || node.Element.ValueKind == JsonValueKind.Null;
		}

		/// <summary>Missing and null nodes equal null and each other; other nodes only themselves.</summary>
		public static bool operator ==(JSONNode a, JSONNode b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, JSONNode b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			JSONNode other = obj as JSONNode;
			if (!ReferenceEquals(obj, null) && ReferenceEquals(other, null))
				return false;
			return this == other;
		}

		public override int GetHashCode() {
			return IsNull(this) ? 0 : RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>The node as JSON text, as it was written in the parsed document.</summary>
		public override string ToString() {
			if (Element.ValueKind == JsonValueKind.Undefined)
				return this is JSONArray ? "[]" : "null";
			return Element.GetRawText();
		}
	}
}
