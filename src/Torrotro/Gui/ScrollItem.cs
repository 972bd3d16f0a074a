using System;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui
{
	/// <summary>
	/// List entry that reports its identifier when clicked.
	/// </summary>
	public class ScrollItem : MonoBehaviour
	{
		private int identifier;
		private Action<int> callback;

		public void Constructor(int identifier)
		{
			this.identifier = identifier;

			// A drag-scroll component lets drags starting on the item scroll the list.
			if (GetComponent<UIDragScrollView>() == null)
			{
				gameObject.AddComponent<UIDragScrollView>();
			}
		}

		public void Listen(Action<int> action)
		{
			callback = action;
			gameObject.ListenClick(Listener);
		}

		private void Listener()
		{
			if (callback != null) callback.Invoke(identifier);
		}

		/// <summary>
		/// Only clears the callback; the click listener stays, and a click afterwards does nothing.
		/// </summary>
		public void Unlisten()
		{
			callback = null;
		}
	}
}
