/*
 * Holds scroll items as children of a UIGrid inside a UIScrollView. Set clears the grid, adds
 * every item without laying it out, then repositions once. Repositioning waits until the end of
 * the frame, then lays out the grid and resets the scroll. Detach destroys all children.
 */
using System.Collections;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui
{
	public class HorizontalScrollView : ViewComponent
	{
		[SerializeField]
		private UIGrid _container;

		[SerializeField]
		private UIScrollView _scroll;

		public override void Detach()
		{
			Clear();
		}

		public void Add(GameObject child, bool reposition = true)
		{
			_container.gameObject.Add(child);

			if (reposition)
			{
				Reposition();
			}
		}

		public void Remove(GameObject gameObject)
		{
		}

		public void Set(ScrollItem[] items)
		{
			Clear();

			for (int i = 0, n = items.Length; i < n; i++)
			{
				Add(items[i].gameObject, false);
			}

			Reposition();
		}

		public void Clear()
		{
			var container = _container.transform;

			// DestroyImmediate removes the child at once, so childCount drops on each pass and the
			// loop ends.
			while (container.childCount > 0)
			{
				DestroyImmediate(container.GetChild(0).gameObject);
			}
		}

		public void Reposition()
		{
			// StartCoroutine needs an active object, so an inactive view skips the layout pass.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(RepositionOnEndOfFrame());
			}
		}

		private IEnumerator RepositionOnEndOfFrame()
		{
			// Layout and scroll reset run after the frame's updates, once all added children sit
			// under the grid.
			yield return new WaitForEndOfFrame();

			_container.Reposition();
			_scroll.ResetPosition();
		}
	}
}
