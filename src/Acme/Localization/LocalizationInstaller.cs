/*
 * Registers the localization services with Zenject as single instances, starting with the
 * language-change signal that the detector and the provider both inject.
 */
using UnityEngine;
using Zenject;

namespace Acme.Localization
{
	public class LocalizationInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{		
			InstallSignals();

			// Both bindings use AsSingle on LanguageDetector, so one instance serves as the
			// initializable and as ILocalizationLanguage.
			Container.Bind<IInitializable>().To<LanguageDetector>().AsSingle();
			Container.Bind<ILocalizationLanguage>().To<LanguageDetector>().AsSingle();

			Container.Bind<LocalizationCache>().To<LocalizationCache>().AsSingle();
			Container.Bind<LocalizationProvider>().To<LocalizationProvider>().AsSingle();

			// Zenject's AsSingle shares one LocalizationProvider between the concrete binding and
			// ILocalizationInternal.
			Container.Bind<ILocalizationInternal>().To<LocalizationProvider>().AsSingle();
			Container.Bind<ILocalization>().To<LocalizationManager>().AsSingle();
		}

		private void InstallSignals()
		{			
			Container.BindSignal<LocalizationSignal.OnLanguageChanged>();
		}
	}
}
