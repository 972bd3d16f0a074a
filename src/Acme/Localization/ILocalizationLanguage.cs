namespace Acme.Localization
{
	/// <summary>
	/// The current language and stepping through the available ones.
	/// </summary>
	public interface ILocalizationLanguage
	{
		Language CurrentLanguage { get; }

		void PreviousLanguage();
		void NextLanguage();
	}
}
