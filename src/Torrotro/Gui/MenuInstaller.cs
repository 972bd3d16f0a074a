/*
 * Configures the menu scene's container: navigation and language signals, the scene UIRoot, the
 * navigation stack and window manager, localization services, the settings, menu and header
 * windows built from prefabs, and their controllers. The prefab set comes from the injected
 * windows field, which Zenject fills before InstallBindings runs, so a WindowPrefabs binding must
 * already exist when this installer is injected.
 */
using Acme;
using Acme.Gui;
using Acme.Localization;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class MenuInstaller : MonoInstaller
	{
		[Inject] private WindowPrefabs windows;

		public override void InstallBindings()
		{
			InstallSignals();
			InstallHelpers();
			InstallLocalization();
			InstallViews();
			InstallControllers();
		}

		private void InstallSignals()
		{
			Container.BindSignal<LocalizationSignal.OnLanguageChanged>();
			Container.BindSignal<NavigationSignal.OnBack>();
			Container.BindSignal<NavigationSignal.SetRoot>();
		}

		private void InstallHelpers()
        {
            Container.Bind<UIRoot>().FromMethod(GetObject<UIRoot>);
            Container.Bind<PrefabsFactory>().To<PrefabsFactory>().AsSingle();
            // NavigationStack alone receives MenuController when it asks for an IWindowController;
            // other classes that request that interface do not get it from this binding.
            Container.Bind<IWindowController>().To<MenuController>().AsSingle().WhenInjectedInto<NavigationStack>();
            Container.BindAllInterfacesAndSelf<NavigationStack>().To<NavigationStack>().AsSingle();
            Container.Bind<WindowManager>().To<WindowManager>().AsSingle();
		}

		private void InstallLocalization()
		{
			Container.Bind<IInitializable>().To<LanguageDetector>().AsSingle();
			Container.Bind<ILocalizationLanguage>().To<LanguageDetector>().AsSingle();
			Container.Bind<LocalizationCache>().To<LocalizationCache>().AsSingle();
			Container.Bind<LocalizationProvider>().To<LocalizationProvider>().AsSingle();
			Container.Bind<ILocalizationInternal>().To<LocalizationProvider>().AsSingle();
			Container.Bind<ILocalization>().To<LocalizationManager>().AsSingle();
		}

		private void InstallViews()
		{
			BindWindow(windows.SettingsWindow);
			BindWindow(windows.Menu);
			BindWindow(windows.Header);
		}

		private void InstallControllers()
		{
			Container.BindAllInterfacesAndSelf<HeaderController.Transitions>().AsSingle();
			Container.BindAllInterfacesAndSelf<HeaderController>().To<HeaderController>().AsSingle();
			// The scroll item prefab is handed only to PrefabsProvider, which clones it for each
			// item it supplies.
			Container.Bind<GameObject>().FromInstance(windows.ScrollItemPrefab).WhenInjectedInto<PrefabsProvider>();
			// One HorizontalScrollView is instantiated from its prefab and given only to
			// HorizontalScrollController.
			Container.Bind<HorizontalScrollView>().FromPrefab(windows.HorizontalScroll).AsSingle().WhenInjectedInto<HorizontalScrollController>();
			Container.Bind<IGameObjectProvider>().To<PrefabsProvider>().AsSingle().WhenInjectedInto<HorizontalScrollController>();
			Container.Bind<HorizontalScrollController>().To<HorizontalScrollController>().AsSingle();
			Container.BindAllInterfacesAndSelf<MenuController.Transitions>().AsSingle();
			Container.BindAllInterfacesAndSelf<MenuController>().To<MenuController>().AsSingle().NonLazy();
			Container.BindAllInterfacesAndSelf<SettingsController>().To<SettingsController>().AsSingle();
			// Bound as ITickable and IDisposable so the controller is ticked every frame and
			// disposed with the scene.
			Container.Bind<ITickable>().To<DailyRewardIconController>().AsSingle();
			Container.Bind<System.IDisposable>().To<DailyRewardIconController>().AsSingle();
			Container.Bind<DailyRewardIconController>().To<DailyRewardIconController>().AsSingle();
		}

		private T From<T>(InjectContext context) where T : Object
		{
			return FindObjectOfType<T>();
		}

		/// <summary>
		/// Two bindings per window: the raw prefab is visible only to WindowsViewFactory&lt;T&gt;,
		/// and every other consumer gets the single view that factory builds from it.
		/// </summary>
		private void BindWindow<T>(T prefab) where T : Object
		{
			Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<WindowsViewFactory<T>>();
			Container.Bind<T>().FromFactory<WindowsViewFactory<T>>().AsSingle();
        }

		private T GetObject<T>(InjectContext context) where T : Object
		{
			return FindObjectOfType<T>();
		}

		private void GetPrefab()
		{
			
		}
	}
}
