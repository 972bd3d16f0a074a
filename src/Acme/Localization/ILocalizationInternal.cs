namespace Acme.Localization
{
	/// <summary>
	/// Text lookup in the current language by key id or by domain and key.
	/// </summary>
	public interface ILocalizationInternal
	{
		LocalizationSignal.OnLanguageChanged OnLanguageChanged { get; }

		string GetById(string id);
		string Get(string domain, string key);
	}
}
