/*
 * Stacks the UISprite children of a UIWidget into equal full-width strips that fill its height,
 * and moves a selected child to three quarters of the width.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Torrotro.Coloring.Helpers
{
	public class PencilsArrange : MonoBehaviour
	{
		private float _height;
		private float _width = 1;

		private void OnEnable()
		{
			Refresh();
		}

		[UsedImplicitly]
		private IEnumerator Start()
		{
			yield return new WaitForSeconds(0.01f);
			Refresh();
			for (var i = 0; i < 3; i++)
			{
				yield return new WaitForSeconds(0.025f);
				Refresh();
				yield return new WaitForSeconds(0.1f);
			}
		}

		public void Refresh()
		{
			var root = transform;
			var mul = 1f / transform.childCount;

			var rect = GetComponent<UIWidget>();
			_width = rect.width;
			_height = rect.height * mul;

			for (int i = 0, count = transform.childCount; i < count; i++)
			{
				var tile = root.GetChild(i).GetComponent<UISprite>();

				if (tile != null)
				{
					// Rows are centred on the parent: with height 400 and 4 children, each strip
					// is 100 tall and the strips start at y -200, -100, 0 and 100.
					tile.SetRect(0, i * _height - _height * count * 0.5f, _width, _height);
					tile.ResizeCollider();
				}
			}
		}

		public void Select(Transform target)
		{
			var position = target.localPosition;
			// With width 200, the selected child sits at x 150, and Deselect puts it back at 200.
			position.x = _width * 0.75f;
			target.localPosition = position;
		}

		public void Deselect(Transform target)
		{
			var position = target.localPosition;
			position.x = _width;
			target.localPosition = position;
		}
	}
}
