/*
 * Returns text in the current language from the LocalizationCache, looked up either by key Id or
 * by key name. It re-exposes the injected language-change signal so callers can refresh their
 * text.
 */
using ModestTree;
using Zenject;

namespace Acme.Localization
{
	public class LocalizationProvider : ILocalizationInternal
	{
		private readonly LocalizationCache data;
		private readonly ILocalizationLanguage language;
		
		[Inject]
		public LocalizationProvider(LocalizationCache data, ILocalizationLanguage language, LocalizationSignal.OnLanguageChanged onLanguageChanged)
		{
			this.data = data;
			this.language = language;
			this.OnLanguageChanged = onLanguageChanged;
		}

		public LocalizationSignal.OnLanguageChanged OnLanguageChanged { get; private set; }
		
		public string GetById(string id)
		{
			return data.FindById(id).Get(language.CurrentLanguage);
		}

		public string Get(string domain, string key)
		{
			Assert.That(!(domain.Contains(".") || key.Contains(".")), "Invalid \"domain.key\" format! For " + domain + "." + key);
			
			// Only the key name is used for the lookup; the domain is checked for dots and used in
			// error messages.
			Key value = data.Find(key);
			Assert.IsNotNull(value, "Key \"" + domain + "." + key + "\" not found!");
			
			return value.Get(language.CurrentLanguage);
		}
	}
}
