/*
 * Builds the preview screen's list: one PreviewPackageItem per picture under a UITable, keyed by
 * picture filename. Init creates the dictionary and subscribes to ContentLoader.OnCoverReady, so
 * it must run before BuildPictureSet or ClearBuilder. A build replaces any earlier set and asks
 * ContentLoader for all covers when a cover file is missing. It then raises the static
 * OnPreviewBuilded and repositions the grid at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DLC;
using NGUI.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PuzzleGame.Game.UI
{
	public class PreviewBuilder : MonoBehaviour
	{

		#region Delegates
		/// <summary>
		/// Set to null in OnDestroy.
		/// </summary>
		public static Action OnPreviewBuilded;
		#endregion

		#region Fields & Properties

		public UITable previewPagesHolder;


		[SerializeField]
		private UIScrollView scroll;
		private PictureSet currentSet;


		//cloned objecrts
		private Dictionary<string, PreviewPackageItem> buildedPages;
		private int timeShowArrow;

		private bool isInit;

		#endregion

		public string CurrentBuildedSet
		{
			// Throws NullReferenceException when no set is built.
			get { return currentSet.Alias; }
		}

		private bool IsAnyPageBuilded
		{
			get { return currentSet != null; }
		}

		public void Init ()
		{
			if (!isInit)
			{
				buildedPages = new Dictionary<string, PreviewPackageItem>();

				ContentLoader.OnCoverReady += updatePagesCover;
				isInit = true;
			}


		}



		//Инициализация страниц набором Content
		public void BuildPictureSet (PictureSet pictureSet)
		{
			// Re-requesting the shown set, matched by alias, keeps the current items.
			if (currentSet != null && currentSet.Alias == pictureSet.Alias)
			{
				return;
			}

			//clear old builds
			if (IsAnyPageBuilded)
			{
				ClearBuilder ();
			}

			currentSet = pictureSet;

			var isAnyIconsNotDownloaded = false;

			foreach (var picture in pictureSet.Pictures)
			{
				var pageObject = NGUITools.AddChild (previewPagesHolder.gameObject, PrefabsManager.LoadPrefab (PrefabsManager.PREFABS_FEATURES.PREVIEW_PACKAGE_ITEM));
				var page = pageObject.GetComponent<PreviewPackageItem> ();
				page.Init (picture);
				// Add throws ArgumentException on a repeated filename.
				buildedPages.Add (picture.Filename, page);

				//creping after cold start and background moving
				if (!isAnyIconsNotDownloaded && !System.IO.File.Exists (picture.CoverPath))
				{
					// The flag limits the request to one per build, made at the first picture
					// whose cover file is missing; those items get their covers later through
					// updatePagesCover.
					isAnyIconsNotDownloaded = true;
					ContentLoader.RequestAllCovers(pictureSet);

				}
			}
			Reposition ();
			// Listeners run before the deferred reposition has happened.
			OnBuildFinish ();
		}

		private void Reposition ()
		{
			StartCoroutine (RepositionCoroutine ());
		}

		private IEnumerator RepositionCoroutine()
		{
			// Waits until the end of the frame, then lays out the items this build added and
			// resets the scroll to its start.
			yield return new WaitForEndOfFrame();
			var grid = previewPagesHolder.GetComponent <UIGrid>();
			grid.Reposition ();
			scroll.ResetPosition ();
		}

		private void OnBuildFinish ()
		{
			if (OnPreviewBuilded != null)
			{
				OnPreviewBuilded ();
			}
		}

		/// <summary>
		/// Handler for ContentLoader.OnCoverReady; reloads every item whose cover path equals the
		/// finished one.
		/// </summary>
		private void updatePagesCover (string CoverPath)
		{
			foreach (var page in buildedPages.Values)
			{
				if (page.CoverPath == CoverPath)
					page.UpdateCover ();
			}
		}

		/// <summary>
		/// Keeps the cover subscription and the build listeners for the next build.
		/// </summary>
		public void ClearBuilder ()
		{

			currentSet = null;

			while (previewPagesHolder.transform.childCount > 0)
			{
				var child = previewPagesHolder.transform.GetChild (0);
				var page = child.GetComponent<PreviewPackageItem> ();
				// The item's Dispose clears its texture and destroys its own object before the
				// child is destroyed here.
				page.Dispose ();
				NGUITools.Destroy (child);
				page = null;
			}

			// Emptied so filenames can be keys again on the next build.
			buildedPages.Clear ();
		}

		private void OnDestroy ()
		{
			// Drops every OnPreviewBuilded subscriber, since the event is static.
			OnPreviewBuilded = null;
			ContentLoader.OnCoverReady -= updatePagesCover;
		}
	}
}
