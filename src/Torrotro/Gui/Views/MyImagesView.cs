/*
 * When enabled, shows the cover of a random picture in progress on the child UITexture. IsSelected
 * is stored only as the border object's active state.
 */
using System.Collections.Generic;
using Torrotro.Coloring.Assets;
using UnityEngine;

namespace Torrotro.Gui.Views
{
	public class MyImagesView : MonoBehaviour, ITextureRequested
	{
		private UITexture _texture;

		[SerializeField]
		private GameObject _border;

		public bool IsSelected
		{
			get
			{
				return _border.activeSelf;
			}

			set
			{
				_border.SetActive(value);
			}
		}

		public void OnEnable()
		{
			// The texture widget is looked up again on each enable.
			_texture = GetComponentInChildren<UITexture>();
			var pipStorage = PicturesInProgress.Load();

			int range = pipStorage.Identifiers.Count;
			if (range > 0)
			{
				// The int overload of Random.Range excludes its maximum, so the index always falls
				// in 0..range-1.
				var identifier = pipStorage.Identifiers[Random.Range(0, range) % range];
				var set = DLC.Content.GetPictureSet(identifier.Alias);

				// An unknown set or an unavailable picture leaves the texture unchanged.
				if (set == null)
				{
					return;
				}

				var picture = set.GetAvailablePicture(identifier.Index);

				if (picture != null)
				{
					// This view is passed as the requester along with the target texture.
					TextureLoader.LocalTextureLoader.RequestTexture(this, picture.CoverPath, _texture);
				}
			}
		}

		public void TextureLoaded(List<UITexture> textures)
		{
		}
	}
}
