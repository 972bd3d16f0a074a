// Stand-in for the SmartLocalization library: one supported language (code and names), as read from Localization/languages.
using System;

namespace SmartLocalization {
	/// <summary>
	/// A language the game can show: its code ("en", "ru", ...), its name in English and its name
	/// in the language itself. The game reads the fields directly.
	/// </summary>
	public class SmartCultureInfo {
		public string languageCode;
		public string englishName;
		public string nativeName;

		public SmartCultureInfo() {
		}

		public SmartCultureInfo(string languageCode, string englishName, string nativeName) {
			this.languageCode = languageCode;
			this.englishName = englishName;
			this.nativeName = nativeName;
		}

		/// <summary>Two infos name the same language when their codes match, ignoring case.</summary>
		public bool IsSameLanguage(string code) {
			return languageCode != null && code != null && string.Equals(languageCode, code, StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString() {
			return languageCode + " (" + englishName + ")";
		}
	}
}
