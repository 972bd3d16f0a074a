/*
 * Controls the main menu window. The constructor builds two scroll controllers from the serialized
 * settings and providers, then registers itself as the navigation root. Show displays the view,
 * rebuilds the package scroll, subscribes the header, packages and view buttons, and attaches the
 * header and packages to the view. Hide unsubscribes before hiding, and Unload detaches the header
 * and packages. A package click is only logged.
 */
using System;
using Acme.Gui;
using Torrotro.Downloadable;
using Torrotro.Downloadable.Models;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class MenuController : IWindowController
	{
		private readonly Transitions transitions;
		private readonly Providers providers;
		private readonly MenuView view;
		private readonly HeaderController header;
		private readonly HorizontalScrollController packages;
		private readonly HorizontalScrollController pages;
		private readonly NavigationSignal.OnBack onBack;

		[Inject]
		public MenuController(Settings settings, Transitions transitions, Providers providers, MenuView view, HeaderController header, 
		                      NavigationSignal.SetRoot setRoot, NavigationSignal.OnBack onBack){
			this.transitions = transitions;
			this.view = view;
			this.header = header;
			this.providers = providers;
			this.packages = new HorizontalScrollController(settings.Packages, providers.Packages);
			this.pages = new HorizontalScrollController(settings.Pages, providers.Pages);
			this.onBack = onBack;

			// Firing from the constructor makes the menu the navigation root as soon as the
			// container creates it.
			setRoot.Fire(this);
		}

		public void Show(){
			view.Show ();
			// Rebuild must come before Listen, because package listening walks the items the
			// rebuild creates.
			packages.Rebuild ();
			Listen ();
			view.AttachHeader (header);
			view.AttachPackages (packages);
		}

		public void Hide(){
			Unlisten ();
			view.Hide ();
		}

		public void Listen(){
			header.Listen ();
			packages.Listen (OnPackage);
		    // The view's two actions open the settings pop-up and fire the back navigation signal.
		    view.Listen(
		        transitions.Settings.Fire,
                onBack.Fire
		    );
		}

		public void Unlisten(){
			header.Unlisten ();
			packages.Unlisten ();
            view.Unlisten();
		}

        public void Unload()
        {
            header.Detach();
            packages.Detach();
        }

		public void OnPackage(int index){
			D.Log ("Package", index, "clicked!");
		}

		public class Transitions
		{
			public readonly OpenSignal<SettingsController> Settings;

			[Inject]
			public Transitions(WindowManager window) {
				this.Settings = window.PopUp<SettingsController>();
			}
		}

		[Serializable]
		public class Settings{
			public HorizontalScrollView Packages;
			public HorizontalScrollView Pages;
		}

		[Serializable]
		public class Providers{
			public IGameObjectProvider Packages;
			public IGameObjectProvider Pages;
		}
	}
}
