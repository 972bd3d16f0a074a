/*
 * Builds and manages a horizontal scroll list from game objects supplied by an
 * IGameObjectProvider. Rebuild refills the view only when the provider is dirty, giving each new
 * object a ScrollItem that knows its position, and always repositions the view. Listen and
 * Unlisten then forward click subscriptions to those items. Rebuild must therefore run before
 * Listen, Unlisten or Detach, since they walk the items array.
 */
using System;
using System.Collections.Generic;
using Acme.Gui;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class HorizontalScrollController : IViewComponent
	{		
		private ScrollItem[] items;
		private HorizontalScrollView view;
		private IGameObjectProvider provider;

		public HorizontalScrollController(HorizontalScrollView prefab, IGameObjectProvider provider)
		{
			this.view = UnityEngine.Object.Instantiate(prefab);
			this.provider = provider;
		}

		public void Listen(Action<int> onClick){
            if (onClick != null)
                for (int i = 0, max = items.Length; i < max; i++)
                    items[i].Listen(onClick);
		}

		public void Unlisten(){
			for(int i = 0, max = items.Length; i < max; i++)
				items[i].Unlisten();
		}

		public void Rebuild(){
			if(provider.IsDirty){
				view.Clear ();
				var list = new List<ScrollItem>();

				while (provider.HasNext()) {
					var item = provider.Next ();
					var component = item.AddComponent<ScrollItem> ();
					// The index is the item's position within this rebuild, starting at 0.
					component.Constructor (list.Count);
					list.Add (component);
					view.Add (item, false);
				}

				items = list.ToArray ();
			}

			view.Reposition ();
		}

		public void Attach(GameObject parent)
		{
			view.Attach (parent);
		}

		public void Detach ()
		{
			// Detaching also drops every item's click subscription.
			Unlisten ();
			view.Detach ();
		}
	}
}
