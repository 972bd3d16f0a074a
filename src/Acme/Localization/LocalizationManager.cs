/*
 * Public front for localization lookups. It splits "Domain.Key" strings and forwards the parts to
 * the internal provider, and it passes listener registration through to the provider's
 * language-change signal.
 */
using ModestTree;
using Zenject;

namespace Acme.Localization
{
	public class LocalizationManager : ILocalization
	{
		private readonly ILocalizationInternal localizationInternal;
		
		[Inject]
		public LocalizationManager(ILocalizationInternal localizationInternal)
		{
			this.localizationInternal = localizationInternal;
			// The same signal object as the provider's, so listeners added here and there are
			// notified together.
			OnLanguageChanged = localizationInternal.OnLanguageChanged;
		}
		
		/// <summary>
		/// The internal provider's signal.
		/// </summary>
		public LocalizationSignal.OnLanguageChanged OnLanguageChanged { get; private set; }
		
		public string Get(string domainKey)
		{
			Assert.That(domainKey.Contains("."), "Key need to contain a Domain and Key value name, like \"Domain.Key\"!");
			
			// "Menu.Title" becomes the domain "Menu" and the key "Title", so neither part passed
			// on contains a dot, which the provider asserts.
			string[] keys = domainKey.Split('.');
			return localizationInternal.Get(keys[0], keys[1]);
		}
		
		public void Listen(System.Action listener)
		{
			localizationInternal.OnLanguageChanged.Listen(listener);
		}
		
		public void Unlisten(System.Action listener)
		{
			localizationInternal.OnLanguageChanged.Unlisten(listener);
		}
	}
}
