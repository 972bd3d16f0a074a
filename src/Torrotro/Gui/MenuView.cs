/*
 * The main menu window. Listen and Unlisten manage the shop and settings click handlers. The
 * Attach methods give sub-views the header and package slot objects, and each sub-view attaches
 * itself. Show and Hide only toggle the object, and Unload only removes the listeners.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui
{
	public class MenuView : MonoBehaviour, IWindowView
	{
		[SerializeField]
		private GameObject _header;

		[SerializeField]
		private GameObject _packages;

		[SerializeField]
		private GameObject _buttonShop;

		[SerializeField]
		private GameObject _buttonSettings;

		public void Listen(Action settingsClick, Action shopClick)
		{
			UIEventListenerHelper.ListenClick(_buttonShop, shopClick);
			UIEventListenerHelper.ListenClick(_buttonSettings, settingsClick);
		}

		public void Unlisten()
		{
			UIEventListenerHelper.UnlistenClick(_buttonShop);
			UIEventListenerHelper.UnlistenClick(_buttonSettings);
		}

		public void AttachHeader(IViewComponent view)
		{
			// The component decides how to place itself under the slot object.
			view.Attach(_header);
		}

		public void AttachPackages(IViewComponent view)
		{
			view.Attach(_packages);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Unload()
		{
			Unlisten();
		}
	}
}
