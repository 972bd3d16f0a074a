/*
 * Connects the shared header view to navigation. Listen gives the view callbacks that fire the
 * Settings and Coins open signals, plus an optional back action. Attach, Detach and Unlisten
 * forward straight to the view.
 */
using System.Security;
using Acme.Gui;
using UnityEngine;
using Zenject;


using System;

namespace Torrotro.Gui
{
	public class HeaderController: IViewComponent
	{
		private readonly Transitions transitions;
		private readonly HeaderView view;
			
		public HeaderController (Transitions transitions, HeaderView view)
		{
			this.transitions = transitions;
			this.view = view;
		}

		public void Attach (GameObject gameObject)
		{
			view.Attach (gameObject);
		}

		public void Detach ()
		{
			view.Detach ();
		}

		public void Listen (Action clickBack = null)
		{
            view.Listen(transitions.Settings.Fire, transitions.Coins.Fire, clickBack);
        }

		public void Unlisten ()
		{
			view.Unlisten ();
		}

		public class Transitions
		{
			/// <summary>
			/// Settings opens as a pop-up and Coins as a full window, and both target
			/// SettingsController.
			/// </summary>
			public readonly OpenSignal<SettingsController> Settings;
			public readonly OpenSignal<SettingsController> Coins;

			[Inject]
			public Transitions(WindowManager window) {
				this.Settings = window.PopUp<SettingsController>();
				this.Coins = window.Window<SettingsController>();
			}
		}
	}
}
