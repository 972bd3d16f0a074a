using System.Collections.Generic;
using DLC;
using TextureLoader;
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	/// <summary>
	/// One cover tile in the preview; the cover is shown only once its file exists on disk.
	/// </summary>
	public class PreviewPackageItem : MonoBehaviour, ITextureRequested
	{
		public UITexture packageTexture;

		private Picture picture;

		public string CoverPath { get { return picture.CoverPath; } }

		public void Init(Picture picture)
		{
			this.picture = picture;
			initCover();
		}

		public void UpdateCover()
		{
			LocalTextureLoader.RequestTexture(this, picture.CoverPath, packageTexture);
		}

		//dispose resources, called when object are destroing on recreating page. Freeing up memory.
		public void Dispose()
		{
			this.picture = null;
			packageTexture.mainTexture = null;
			NGUITools.Destroy(gameObject);
			packageTexture = null;
		}

		/// <summary>
		/// A missing cover is shown later when PreviewBuilder reacts to OnCoverReady.
		/// </summary>
		private void initCover()
		{
			//если иконка не загружена, она не отобразится
			if (System.IO.File.Exists(picture.CoverPath))
			{
				UpdateCover();
			}
		}

		public void TextureLoaded (List<UITexture> victims)
		{
		}
	}
}
