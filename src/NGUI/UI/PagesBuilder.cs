/*
 * Builds one page object per picture of a picture set under a UIGrid, followed by a store-link
 * page, and keeps the picture pages keyed by picture filename. Init picks the first set to show: a
 * package saved after a finished download, then the main-menu package, then the default one, then
 * the first regular set. Init also subscribes to cover-ready events. BuildPictureSet clears any
 * earlier set through ClearBuilder, builds the new one, raises the static OnPagesBuilded and
 * centers the scroll. OnDestroy resets the init flag, drops all build listeners and unsubscribes
 * from cover events.
 */
using System;
using System.Collections.Generic;
using DLC;
using DLC.Downloader;
using NGUI.UI;
using PuzzleGame.Game.UI;
using UnityEngine;
using UnityEngine.Serialization;
using System.Linq;

namespace NGUI.UI
{
	//Билдит объекты страниц(картинок).
	public class PagesBuilder : MonoBehaviour
	{
		#region Delegates

		/// <summary>
		/// Static, so each subscriber hears every builder's builds; OnDestroy sets it to null,
		/// dropping all subscribers at once.
		/// </summary>
		public static Action OnPagesBuilded;

		#endregion

		#region Fields & Properties

		[FormerlySerializedAs("pagesHolder")] public UIGrid PagesHolder;
		private UIScrollView _pagesScroll;
		private PictureSet _currentSet;

		//cloned objecrts
		private Dictionary<string, PageItem> _buildedPages;

		/// <summary>
		/// Guards Init so the dictionary is created and the cover handler is added once per
		/// component.
		/// </summary>
		private bool _isInit;

		#endregion


		/// <summary>
		/// We need only AliasName of current builded set.
		/// </summary>
		public string CurrentSetAlias
		{
			// Throws NullReferenceException until a set has been built, and again right after
			// ClearBuilder.
			get { return _currentSet.Alias; }
		}

		public void Init()
		{
			if (!_isInit)
			{
				_buildedPages = new Dictionary<string, PageItem>();
				//если телефон был перезагружон во время скачивания
				if (Content.DownloadedPackage != null)
				{
					BuildPictureSet(Content.DownloadedPackage);
					// Cleared after use, so a later Init on a new builder falls through to the
					// menu or default set.
					Content.DownloadedPackage = null;
				}
				//во время игры
				else
				{
					if (Content.DefaultOpenedPackage != null)
					{
						//тематика для открытия при открытии главного меню
						if (string.IsNullOrEmpty(Content.MainMenuOpenPackage) ||
						    !Content.Regular.ContainsKey(Content.MainMenuOpenPackage))
						{
							// The stored menu alias is used only when it is non-empty and still a
							// key of Content.Regular; otherwise the default set is built.
							BuildPictureSet(Content.DefaultOpenedPackage);
						}
						else
						{
							BuildPictureSet(Content.Regular[Content.MainMenuOpenPackage]);
						}
					}
					//открытия первой из конентов
					else
					{
						// First() throws InvalidOperationException when Content.Regular is empty.
						BuildPictureSet(Content.Regular.Values.First());
					}
				}
				// Kept until OnDestroy; ClearBuilder leaves this subscription in place.
				ContentLoader.OnCoverReady += UpdatePagesCover;
				_isInit = true;
			}
		}

		//Инициализация страниц набором Content.
		public void BuildPictureSet(PictureSet pictureSet)
		{
			if (_currentSet != null)
			{
				// Asking for the set already shown, matched by alias, is a no-op, so the existing
				// pages and scroll position stay.
				if (_currentSet.Alias == pictureSet.Alias)
				{
					return;
				}
				ClearBuilder();
			}
			_currentSet = pictureSet;

			//load page template
			var pageTemplate = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PAGE_ITEM);
			foreach (var picture in pictureSet.Pictures)
			{
				var pageObject = NGUITools.AddChild(PagesHolder.gameObject, pageTemplate);
				var page = pageObject.GetComponent<PageItem>();
				page.Init(picture);
				// Add throws ArgumentException on a repeated filename, so filenames must be unique
				// within a set.
				_buildedPages.Add(picture.Filename, page);
			}
			//add to store page
			var pageToStoreTemplate = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.TO_STORE_PAGE);
			// The store page is not put into _buildedPages, so cover updates and centering skip
			// it; ClearBuilder finds it by its ToStorePage component.
			var toStorePageObject = NGUITools.AddChild(PagesHolder.gameObject, pageToStoreTemplate);
			var pageToStorePage = toStorePageObject.GetComponent<PageItem>();

			// Listeners run before the grid is repositioned and the scroll centered.
			OnBuildFinish();
			PagesHolder.Reposition();
			try
			{
				// Centers on the entry at index 1 of the page dictionary; with fewer than two
				// pages ElementAt throws and the catch recenters instead, so a one-picture set
				// goes straight to Recenter.
				GetComponentInChildren<UICenterOnChild>().CenterOn(_buildedPages.Values.ElementAt(1).transform);
			}
			catch
			{
				GetComponentInChildren<UICenterOnChild>().Recenter();
			}
		}

		private static void OnBuildFinish()
		{
			if (OnPagesBuilded != null)
			{
				OnPagesBuilded();
			}
		}

		private void UpdatePagesCover(string CoverPath)
		{
			// Called by ContentLoader.OnCoverReady with a finished cover path; every page showing
			// that path reloads its cover.
			foreach (PageItem page in _buildedPages.Values)
			{
				if (page.CoverPath == CoverPath)
					page.UpdateCover();
			}
		}

		public void ClearBuilder()
		{
			try
			{
				// With no ToStorePage child this yields null, the Dispose call throws and the
				// empty catch swallows it, so clearing goes on.
				var toStorePage = PagesHolder.transform.GetComponentInChildren<ToStorePage>();
				toStorePage.Dispose();
				NGUITools.Destroy(toStorePage.gameObject);
			}
			catch //if ToStorePage is not inited
			{
			}

			_currentSet = null;

			while (PagesHolder.transform.childCount > 0)
			{
				var page = PagesHolder.transform.GetChild(0).GetComponent<PageItem>();
				page.Dispose();
				NGUITools.Destroy(PagesHolder.transform.GetChild(0));
			}
			// Emptied so the next build can use the same filenames as keys.
			_buildedPages.Clear();
		}

		private void OnDestroy()
		{
			_isInit = false;
			OnPagesBuilded = null;
			// Removes the handler added in Init so the loader no longer calls into this destroyed
			// builder.
			ContentLoader.OnCoverReady -= UpdatePagesCover;
		}
	}
}
