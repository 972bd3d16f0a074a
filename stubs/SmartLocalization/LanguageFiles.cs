// Stand-in for the SmartLocalization library: reads the language list and the per-language texts from Resources/Localization.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization {
	/// <summary>
	/// The shipped data, read through Resources.Load&lt;TextAsset&gt;:
	/// <list type="bullet">
	/// <item>Localization/languages: a JSON array of { "languageCode", "englishName", "nativeName" }.</item>
	/// <item>Localization/CODE (e.g. Localization/en): a JSON object of key → text.</item>
	/// </list>
	/// Missing or broken files log a warning and read as empty.
	/// </summary>
	internal static class LanguageFiles {
		public const string Folder = "Localization/";
		public const string LanguagesFile = Folder + "languages";

		public static List<SmartCultureInfo> ReadLanguages() {
			var result = new List<SmartCultureInfo>();
			string text = ReadText(LanguagesFile);
			if (text == null) {
				return result;
			}
			try {
				using (JsonDocument document = JsonDocument.Parse(text, Options())) {
					if (document.RootElement.ValueKind != JsonValueKind.Array) {
						Debug.LogWarning("SmartLocalization: " + LanguagesFile + " is not a JSON array");
						return result;
					}
					foreach (JsonElement item in document.RootElement.EnumerateArray()) {
						if (item.ValueKind != JsonValueKind.Object) {
							continue;
						}
						string code = ReadString(item, "languageCode");
						if (string.IsNullOrEmpty(code)) {
							continue;
						}
						string englishName = ReadString(item, "englishName") ?? code;
						string nativeName = ReadString(item, "nativeName") ?? englishName;
						result.Add(new SmartCultureInfo(code, englishName, nativeName));
					}
				}
			} catch (JsonException e) {
				Debug.LogWarning("SmartLocalization: cannot read " + LanguagesFile + ": " + e.Message);
			}
			return result;
		}

		/// <summary>The texts of one language, or null when its file is missing or unreadable.</summary>
		public static Dictionary<string, string> ReadTexts(string languageCode) {
			string path = Folder + languageCode;
			string text = ReadText(path);
			if (text == null) {
				return null;
			}
			try {
				using (JsonDocument document = JsonDocument.Parse(text, Options())) {
					if (document.RootElement.ValueKind != JsonValueKind.Object) {
						Debug.LogWarning("SmartLocalization: " + path + " is not a JSON object");
						return null;
					}
					var texts = new Dictionary<string, string>(StringComparer.Ordinal);
					foreach (JsonProperty property in document.RootElement.EnumerateObject()) {
						if (property.Value.ValueKind == JsonValueKind.String) {
							texts[property.Name] = property.Value.GetString();
						} else {
							texts[property.Name] = property.Value.GetRawText();
						}
					}
					return texts;
				}
			} catch (JsonException e) {
				Debug.LogWarning("SmartLocalization: cannot read " + path + ": " + e.Message);
				return null;
			}
		}

		static string ReadText(string path) {
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (asset == null) {
				Debug.LogWarning("SmartLocalization: no resource " + path);
				return null;
			}
			string text = asset.text;
			// A UTF-8 byte order mark would stop the JSON reader.
			if (text.Length > 0 && text[0] == '\uFEFF') {
				text = text.Substring(1);
			}
			return text;
		}

		static string ReadString(JsonElement item, string name) {
			JsonElement value;
			if (item.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String) {
				return value.GetString();
			}
			return null;
		}

		static JsonDocumentOptions Options() {
			return new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		}
	}
}
