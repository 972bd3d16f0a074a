namespace Acme.Localization
{
	/// <summary>
	/// Languages a game can ship. Stored as int (LanguageDetector reads the saved choice with -1
	/// for none), so every member is 0 or above and English, the fallback, is 0.
	/// </summary>
	public enum Language
	{
		English = 0,
		Belarusian,
		Bulgarian,
		Catalan,
		Czech,
		Danish,
		Dutch,
		Estonian,
		Finnish,
		French,
		German,
		Greek,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Norwegian,
		Polish,
		Portuguese,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		ChineseSimplified,
		ChineseTraditional
	}
}
