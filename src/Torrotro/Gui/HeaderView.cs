/*
 * A header bar with settings, coins and back buttons. Listen wires the callbacks, and Unlisten
 * removes the listeners from all three buttons. Detach only unparents the header; it does not
 * destroy it.
 */
using System;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui
{
	public sealed class HeaderView : ViewComponent
	{
		[SerializeField]
		private GameObject _buttonSettings;

		[SerializeField]
		private GameObject _buttonCoins;

		[SerializeField]
		private GameObject _buttonBack;

		public void Listen(Action settingsClick, Action coinsClick, Action backClick = null)
		{
			UIEventListenerHelper.ListenClick(_buttonSettings, settingsClick);
			UIEventListenerHelper.ListenClick(_buttonCoins, coinsClick);

			// With no back callback, the back button is hidden instead of being given a listener.
			if (backClick == null)
			{
				_buttonBack.SetActive(false);
			}
			else
			{
				_buttonBack.SetActive(true);
				UIEventListenerHelper.ListenClick(_buttonBack, backClick);
			}
		}

		public void Unlisten()
		{
			UIEventListenerHelper.UnlistenClick(_buttonBack);
			UIEventListenerHelper.UnlistenClick(_buttonCoins);
			UIEventListenerHelper.UnlistenClick(_buttonSettings);
		}

		public override void Detach()
		{
			// Clearing the parent leaves the object alive and outside the hierarchy it was
			// attached to.
			transform.parent = null;
		}
	}
}
