/*
 * Fills the store grid from Content. Init runs once: it caches the banner and bundle dictionaries
 * and builds the grid. If a fetch of expired content is still running, it also subscribes so the
 * grid is rebuilt when the fetch ends. Each build destroys the old section children, adds one item
 * per non-null bundle and re-lays out the grid after the next fixed update.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using DLC;
using Prime31;
using Soomla.Store;
using UnityEngine;
using NGUI.UI;
using TextureLoader;

namespace PuzzleGame.Game.UI
{
		public class BundleBuilder : MonoBehaviour
	{
		public Action OnStoreBuilded;

		private UIGrid sectionsHolder;
		private UIScrollView sectionScroll;
		private bool isInit;

		private Dictionary<string, PackageItem> buildedPackages;

		private Dictionary<string, StoreBundle> bundles;
		private Dictionary<string, StoreBanner> banners;

		public void Init()
		{
			if (!isInit)
			{
				sectionsHolder = this.GetComponentInChildren<UIGrid>();
				sectionScroll = sectionsHolder.GetComponentInParent<UIScrollView>();

				banners = Content.Instance.StoreBanners;
				Debug.Log(banners.Count);
				bundles = Content.Instance.StoreBundles;
				Debug.Log(bundles.Count);

				// The rebuild hook is added only when both conditions hold; otherwise only the
				// build below runs.
				if (ContentLoader.IsFetching && ContentLoader.IsExpired)
					ContentLoader.OnFetchCompleted += this.onFetchCompleated;

				CreateSections();

				isInit = true;
			}
		}



		void CreateSections()
		{
			Debug.Log("Create Sections");
			Content.Instance.RemovePreCompiledContentFromInstance();

			// Object.Destroy is deferred to the end of the frame, so the old children are still in
			// the grid while CreatePackages adds new ones.
			foreach (Transform item in sectionsHolder.transform)
			{
				if (item.gameObject.GetComponent<SectionBehaviour>() != null)
					GameObject.Destroy(item.gameObject);

			}
			CreatePackages();
			Reposition();
		}

		void CheckEmptySections(SectionBehaviour section)
		{
			// A section is shown only while its item list has at least one child; an empty section
			// is hidden.
			if (section.itemsList.childCount > 0)
				section.gameObject.SetActive(true);
			else
				section.gameObject.SetActive(false);
		}

		void Reposition()
		{
			StartCoroutine(RepositionCoroutine());
		}

		IEnumerator RepositionCoroutine()
		{
			yield return new WaitForFixedUpdate();
			sectionsHolder.Reposition();
			sectionScroll.ResetPosition();
		}



		GameObject getSectionPrefabBySectionType(StoreSectionContentType type)
        {
            // PACKAGES sections use the set-section prefab, and any other type gets the
            // banner-section prefab.
            return PrefabsManager.LoadPrefab((type == StoreSectionContentType.PACKAGES) ? PrefabsManager.PREFABS_FEATURES.STORE_SET_SECTION : PrefabsManager.PREFABS_FEATURES.STORE_BANNER_SECTION);
        }

		public void CreatePackages()
		{
			Debug.Log("Create PACK");
			foreach (var set in bundles.Values)
			{
				Debug.Log("set");
				// Null entries in the bundle dictionary are skipped without creating an item.
				if (set != null)
				{
					Debug.Log("ADDSET");
					AddSetToRow(set);
				}
			}
		}

		PackageBehavior AddSetToRow(StoreBundle set)
		{
			GameObject itemObject = NGUITools.AddChild(sectionsHolder.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.STORE_BANNER_ITEM));

			PackageBehavior behavior = itemObject.GetComponent<PackageBehavior>();
            return behavior;
		}

		void onFetchCompleated(bool isCompleated)
		{
			CreateSections();
		}

		void updatePackageCover(string CoverPath) 
		{
			foreach (PackageItem item in this.buildedPackages.Values) 
			{
				if (item.CoverPath == CoverPath)
					item.UpdateCover();
			}
		}
	}
}
