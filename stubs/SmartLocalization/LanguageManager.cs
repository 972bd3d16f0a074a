// Stand-in for the SmartLocalization library: the language manager the game asks for texts and language changes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization {
	/// <summary>Raised after ChangeLanguage has loaded a language.</summary>
	public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

	/// <summary>
	/// One manager for the run. The supported languages come from Localization/languages; the
	/// texts of a language from Localization/CODE. Until a language is changed to, the default
	/// language ("en") is loaded the first time a text or the current culture is asked for.
	/// </summary>
	public class LanguageManager {
		public const string DefaultLanguageCode = "en";

		static LanguageManager instance;

		List<SmartCultureInfo> supportedLanguages;
		readonly Dictionary<string, Dictionary<string, string>> textsByCode = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		readonly HashSet<string> warnedMissing = new HashSet<string>(StringComparer.Ordinal);
		SmartCultureInfo currentCulture;
		Dictionary<string, string> currentTexts;

		/// <summary>Raised after every successful ChangeLanguage, with this manager.</summary>
		public event ChangeLanguageEventHandler OnChangeLanguage;

		LanguageManager() {
		}

		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new LanguageManager();
				}
				return instance;
			}
		}

		/// <summary>The loaded language; loads the default language first if none is loaded.</summary>
		public SmartCultureInfo CurrentlyLoadedCulture {
			get {
				EnsureLoaded();
				return currentCulture;
			}
		}

		/// <summary>The supported language with this code (case ignored), or null.</summary>
		public SmartCultureInfo GetCultureInfo(string languageCode) {
			if (string.IsNullOrEmpty(languageCode)) {
				return null;
			}
			foreach (SmartCultureInfo info in SupportedLanguages()) {
				if (info.IsSameLanguage(languageCode)) {
					return info;
				}
			}
			return null;
		}

		public bool IsCultureSupported(string languageCode) {
			return GetCultureInfo(languageCode) != null;
		}

		public bool IsCultureSupported(SmartCultureInfo cultureInfo) {
			return cultureInfo != null && IsCultureSupported(cultureInfo.languageCode);
		}

		/// <summary>
		/// The device's language (Application.systemLanguage mapped to a code) when it is
		/// supported, else null.
		/// </summary>
		public SmartCultureInfo GetDeviceCultureIfSupported() {
			return GetCultureInfo(CodeOf(Application.systemLanguage));
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo) {
			if (cultureInfo == null) {
				Debug.LogWarning("SmartLocalization: ChangeLanguage called with no culture");
				return;
			}
			ChangeLanguage(cultureInfo.languageCode);
		}

		/// <summary>
		/// Loads the texts of a supported language and raises OnChangeLanguage. An unsupported
		/// code, or a language whose file cannot be read, logs a warning and keeps the current
		/// language.
		/// </summary>
		public void ChangeLanguage(string languageCode) {
			if (!Load(languageCode)) {
				return;
			}
			ChangeLanguageEventHandler handler = OnChangeLanguage;
			if (handler != null) {
				handler(this);
			}
		}

		/// <summary>
		/// The text of a key in the loaded language. A key the language lacks gives the key itself
		/// and a warning (once per language and key).
		/// </summary>
		public string GetTextValue(string key) {
			EnsureLoaded();
			if (key == null) {
				return null;
			}
			string value;
			if (currentTexts.TryGetValue(key, out value)) {
				return value;
			}
			if (warnedMissing.Add(currentCulture.languageCode + "\n" + key)) {
				Debug.LogWarning("SmartLocalization: no text for key \"" + key + "\" in language \"" + currentCulture.languageCode + "\"");
			}
			return key;
		}

		/// <summary>The language code of a device language ("en" for English), or null if it has none here.</summary>
		public static string CodeOf(SystemLanguage language) {
			switch (language) {
				case SystemLanguage.Afrikaans: return "af";
				case SystemLanguage.Arabic: return "ar";
				case SystemLanguage.Basque: return "eu";
				case SystemLanguage.Belarusian: return "be";
				case SystemLanguage.Bulgarian: return "bg";
				case SystemLanguage.Catalan: return "ca";
				case SystemLanguage.Chinese: return "zh";
				case SystemLanguage.ChineseSimplified: return "zh-Hans";
				case SystemLanguage.ChineseTraditional: return "zh-Hant";
				case SystemLanguage.Czech: return "cs";
				case SystemLanguage.Danish: return "da";
				case SystemLanguage.Dutch: return "nl";
				case SystemLanguage.English: return "en";
				case SystemLanguage.Estonian: return "et";
				case SystemLanguage.Faroese: return "fo";
				case SystemLanguage.Finnish: return "fi";
				case SystemLanguage.French: return "fr";
				case SystemLanguage.German: return "de";
				case SystemLanguage.Greek: return "el";
				case SystemLanguage.Hebrew: return "he";
				// Hugarian and Hungarian are the same value.
				case SystemLanguage.Hugarian: return "hu";
				case SystemLanguage.Icelandic: return "is";
				case SystemLanguage.Indonesian: return "id";
				case SystemLanguage.Italian: return "it";
				case SystemLanguage.Japanese: return "ja";
				case SystemLanguage.Korean: return "ko";
				case SystemLanguage.Latvian: return "lv";
				case SystemLanguage.Lithuanian: return "lt";
				case SystemLanguage.Norwegian: return "no";
				case SystemLanguage.Polish: return "pl";
				case SystemLanguage.Portuguese: return "pt";
				case SystemLanguage.Romanian: return "ro";
				case SystemLanguage.Russian: return "ru";
				case SystemLanguage.SerboCroatian: return "sh";
				case SystemLanguage.Slovak: return "sk";
				case SystemLanguage.Slovenian: return "sl";
				case SystemLanguage.Spanish: return "es";
				case SystemLanguage.Swedish: return "sv";
				case SystemLanguage.Thai: return "th";
				case SystemLanguage.Turkish: return "tr";
				case SystemLanguage.Ukrainian: return "uk";
				case SystemLanguage.Vietnamese: return "vi";
				default: return null;
			}
		}

		List<SmartCultureInfo> SupportedLanguages() {
			if (supportedLanguages == null) {
				supportedLanguages = LanguageFiles.ReadLanguages();
			}
			return supportedLanguages;
		}

		/// <summary>Makes a supported language the loaded one; false (with a warning) if it cannot.</summary>
		bool Load(string languageCode) {
			SmartCultureInfo info = GetCultureInfo(languageCode);
			if (info == null) {
				Debug.LogWarning("SmartLocalization: language \"" + languageCode + "\" is not supported");
				return false;
			}
			Dictionary<string, string> texts = TextsOf(info.languageCode);
			if (texts == null) {
				Debug.LogWarning("SmartLocalization: no texts for language \"" + info.languageCode + "\"");
				return false;
			}
			currentCulture = info;
			currentTexts = texts;
			return true;
		}

		Dictionary<string, string> TextsOf(string languageCode) {
			Dictionary<string, string> texts;
			if (!textsByCode.TryGetValue(languageCode, out texts)) {
				texts = LanguageFiles.ReadTexts(languageCode);
				if (texts != null) {
					textsByCode[languageCode] = texts;
				}
			}
			return texts;
		}

		/// <summary>
		/// Loads the default language when none is loaded (this is not a change, so no event is
		/// raised). Without its data the manager still
		/// works: the culture is a plain English entry and every key reads as itself.
		/// </summary>
		void EnsureLoaded() {
			if (currentCulture != null) {
				return;
			}
			if (!Load(DefaultLanguageCode)) {
				currentCulture = GetCultureInfo(DefaultLanguageCode) ?? new SmartCultureInfo(DefaultLanguageCode, "English", "English");
				currentTexts = new Dictionary<string, string>(StringComparer.Ordinal);
			}
		}
	}
}
