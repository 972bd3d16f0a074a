/*
 * Builds the package strip on the main menu: a daily reward icon, an optional "my images" tile,
 * one tile per qualifying picture set, and a trailing store tile, then selects one package and
 * raises OnPackagesBuilded. Init builds only while IsInit is false; ClearBuilder and OnDestroy
 * reset the flag. The builder listens for cover-ready events. When content is both fetching and
 * expired, it also waits for the fetch to finish, then adds newly promoted sets and removes
 * promoted tiles that are no longer promoted. A click on a set that is not owned opens its
 * preview; an owned set is selected and handed to PagesBuilder. buildedPackages, keyed by alias,
 * is the single registry used for deduplication, selection and cover updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Acme.Utils;
using DLC;
using Torrotro.Coloring.Assets;
using Torrotro.Gui;
using Torrotro.Gui.Views;
using PuzzleGame.Game.UI;
using SmartLocalization;
using UnityEngine;

namespace NGUI.UI
{
    public class PackagesBuilder : MonoBehaviour
    {
        /// <summary>
        /// Assigned on every Init call, including an early return, and cleared in OnDestroy.
        /// </summary>
        public static PackagesBuilder Instance;

        public PagesBuilder pagesBuilder;
        public UIGrid packagesHolder;

        /// <summary>
        /// Keyed by set alias. AddSetToRow ignores an alias that is already present, so a set that
        /// meets several rules gets exactly one tile.
        /// </summary>
        public Dictionary<string, PackageItem> buildedPackages;
        public bool IsInit = false;

        private StorePackageItem _morePackages;
        private UIScrollView _packagesScroll;

        public Action OnPackagesBuilded;
        private Torrotro.Gui.Views.MyImagesView _specialPackage;

        public void Init()
        {
            Instance = this;

            if (IsInit)
            {
                return;
            }

            // The scroll view is looked up among the grid's parents; RepositionCoroutine resets it
            // after the grid is laid out.
            _packagesScroll = packagesHolder.GetComponentInParent<UIScrollView>();
            buildedPackages = new Dictionary<string, PackageItem>();

            BuildSavedPackages();

            DLC.ContentLoader.OnCoverReady += UpdatePackageCover;
            // The fetch-completed handler is attached only when a fetch is running and the content
            // is expired; otherwise the strip stays as first built.
            if (ContentLoader.IsFetching && ContentLoader.IsExpired)
            {
                ContentLoader.OnFetchCompleted += OnFetchCompleted;
            }

            IsInit = true;
        }

        public void BuildSavedPackages()
        {
            try
            {
                // Removes a store tile left over from a previous build. If none exists, the null
                // result throws and the empty catch swallows the exception.
                StorePackageItem morePackages = packagesHolder.transform.GetComponentInChildren<StorePackageItem>();
                morePackages.Dispose();
                NGUITools.Destroy(morePackages.gameObject);
            }
            catch
            {

            }
            // Children are appended to the grid in this order, so the store tile is added last.
            CreateDailyReward();
            CreateSpecialPackages();
            CreatePackagesFromContent();
            CreateStorePackage();

            BuildFinish();
        }

        private void OnPackagesClick(DLC.PictureSet pictureSet)
        {
            // A set that is not owned opens its preview only when the network is reachable;
            // otherwise an info popup appears.
            if (!pictureSet.IsAvailable)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    UiSystem.NavigationController.PushViewStatic(new PreviewPackageViewController(pictureSet, PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
                }
                else
                {
                    UiSystem.NavigationController.PushPopUpStatic(new InfoViewController(LanguageManager.Instance.GetTextValue("msgNoInternet"), PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
                }
            }
            else
            {
                // An owned set becomes the selected tile, and its pictures are built into the
                // pages.
                SetPackageSelected(pictureSet.Alias);
                pagesBuilder.BuildPictureSet(pictureSet);
            }
        }

        private void OnFetchCompleted(bool isCompleted)
        {
            // One-shot handler: it unsubscribes itself on the first completion.
            ContentLoader.OnFetchCompleted -= OnFetchCompleted;

            // Promoted, non-obsolete sets from the refreshed content are appended; aliases that
            // already have a tile are skipped by AddSetToRow.
            foreach (PictureSet set in Content.Regular.Values)
            {
                if (set.IsPromoted && set.Status != PictureSetStatus.Obsolete)
                {
                    AddSetToRow(set, packagesHolder.gameObject);
                }
            }

            List<PackageItem> obsoletePackages = new List<PackageItem>();

            foreach (PackageItem item in buildedPackages.Values)
            {
                if (item.IsPromoted)
                {
                    bool isContains = Content.Regular.ContainsKey(item.Alias);
                    bool promotedStatus = isContains && Content.Regular[item.Alias].IsPromoted;

                    // True when the alias is gone from the content or its set is no longer
                    // promoted.
                    if (!isContains || isContains && !promotedStatus)
                    {
                        // If the removed tile is the set shown in the pages, the pages switch to
                        // the default package first.
                        if (item.Alias == pagesBuilder.CurrentSetAlias)
                        {
                            pagesBuilder.BuildPictureSet(Content.DefaultOpenedPackage);
                        }

                        obsoletePackages.Add(item);
                    }
                }
            }

            // Removal happens after the scan because removing from the dictionary while
            // enumerating its Values would throw InvalidOperationException.
            foreach (PackageItem item in obsoletePackages)
            {
                item.Dispose();

                buildedPackages.Remove(item.Alias);
            }

            // The store tile is moved back to the end, after any tiles appended by the fetch.
            _morePackages.transform.SetAsLastSibling();
            Reposition();
        }

        private void CreateSpecialPackages()
        {
            // The "my images" tile is created at most once per builder, and only when at least one
            // picture is in progress.
            if (_specialPackage != null)
            {
                return;
            }

            PicturesInProgress picturesInProgress = PicturesInProgress.Load();
            if (picturesInProgress.Identifiers.Count <= 0)
            {
                return;
            }

            _specialPackage = WorkAround.Instance.MyImages();
            _specialPackage.transform.SetParent(packagesHolder.gameObject.transform, false);
            _specialPackage.gameObject.ListenClick(OnMyPackageClick);
        }

        private void OnMyPackageClick()
        {
            // A temporary set aliased "My" is built from the in-progress list. An identifier is
            // skipped when its set is unknown or its picture is unavailable; for example, three
            // identifiers with one unknown alias give a set of two pictures.
            PictureSet set = new PictureSet();
            set.Alias = "My";
            set.Name = "My";

            List<Picture> pictures = new List<Picture>();

            PicturesInProgress picturesInProgress = PicturesInProgress.Load();
            for (int i = 0, count = picturesInProgress.Identifiers.Count; i < count; i++)
            {
                PicturesInProgress.PictureIdentifier identifier = picturesInProgress.Identifiers[i];
                PictureSet sourceSet = Content.GetPictureSet(identifier.Alias);
                if (sourceSet == null)
                {
                    continue;
                }

                Picture picture = sourceSet.GetAvailablePicture(identifier.Index);
                if (picture != null)
                {
                    pictures.Add(picture);
                }
            }

            // SetPackageSelected first clears the special tile, so the special tile is marked
            // selected again afterwards.
            SetPackageSelected(set.Alias);
            _specialPackage.IsSelected = true;

            set.Pictures = pictures.ToArray();

            pagesBuilder.BuildPictureSet(set);
        }

        private void CreatePackagesFromContent()
        {
            List<PictureSet> packagesWithPromotedStatus = new List<PictureSet>();

            // A set can be collected as promoted and also added directly; the duplicate is dropped
            // by AddSetToRow. Paid sets that can no longer be purchased are added even when
            // obsolete; available sets are added only when not obsolete.
            foreach (PictureSet set in Content.Regular.Values)
            {
                if (set.IsPromoted && set.Status != PictureSetStatus.Obsolete)
                {
                    packagesWithPromotedStatus.Add(set);
                }

                if (!set.CouldBePurchased && set.IsPaid)
                {
                    AddSetToRow(set, packagesHolder.gameObject);
                    continue;
                }

                if (set.IsAvailable && set.Status != PictureSetStatus.Obsolete)
                {
                    AddSetToRow(set, packagesHolder.gameObject);
                    continue;
                }
            }

            // Promoted sets are added after the regular ones, so any new promoted tiles follow
            // them in the grid.
            CreatePromotedPackages(packagesWithPromotedStatus);
        }

        private void CreatePromotedPackages(List<PictureSet> sets)
        {
            foreach (PictureSet pictureSet in sets)
            {
                AddSetToRow(pictureSet, packagesHolder.gameObject);
            }
        }

        private void AddSetToRow(PictureSet set, GameObject row)
        {
            if (buildedPackages.ContainsKey(set.Alias))
            {
                buildedPackages[set.Alias].GetComponent<PackageItem>();
                return;
            }

            // The tile is instantiated from its prefab. SetPackageInfo runs before Init because
            // Init reads the set for the cover and the icons.
            GameObject packageItem = NGUITools.AddChild(row, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PACKAGE_ITEM));
            PackageItem package = packageItem.GetComponent<PackageItem>();

            package.SetPackageInfo(set);
            package.Init(OnPackagesClick);
            package.IsPromoted = set.IsPromoted;

            buildedPackages.Add(set.Alias, package);
            set.UpdateStatus();
        }

        private void CreateDailyReward()
        {
            DailyRewardIconController dailyRewardButton = WorkAround.Instance.DailyRewardIconController;
            // The daily reward icon is attached under the same grid holder as the package tiles.
            dailyRewardButton.Initialize(packagesHolder.gameObject.transform);
        }

        private void CreateStorePackage()
        {
            _morePackages = NGUITools.AddChild(packagesHolder.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.TO_STORE_PACKAGE)).GetComponent<StorePackageItem>();
        }

        private void BuildFinish()
        {
            Reposition();
            
            // Reselects the package recorded by a previous click when there is one; otherwise the
            // content's default package is selected.
            if (string.IsNullOrEmpty(DLC.Content.MainMenuOpenPackage))
            {
                SetPackageSelected(Content.DefaultOpenedPackage.Alias);
            }
            else
            {
                SetPackageSelected(DLC.Content.MainMenuOpenPackage);
            }
            
            if (OnPackagesBuilded != null)
            {
                // Raised synchronously at the end of the build; MainMenuViewController waits on it
                // before initializing the page builder.
                OnPackagesBuilded();
            }
        }

        private void Reposition()
        {
            // Coroutines cannot start on an inactive object, so no reposition happens while the
            // strip is hidden.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(RepositionCoroutine());
            }
        }

        private IEnumerator RepositionCoroutine()
        {
            // Waiting until the end of the frame lets the children added or destroyed in this
            // frame settle before the grid is laid out and the scroll position is reset.
            yield return new WaitForEndOfFrame();

            packagesHolder.Reposition();

            _packagesScroll.ResetPosition();
        }

        private void UpdatePackageCover(string CoverPath)
        {
            // Raised by the content loader when a cover is ready. Every tile whose cover path
            // matches requests its texture again.
            foreach (PackageItem item in buildedPackages.Values)
            {
                if (item.CoverPath == CoverPath)
                {
                    item.UpdateCover();
                }
            }
        }

        public void ClearBuilder()
        {
            try
            {
                StorePackageItem morePackages = packagesHolder.transform.GetComponentInChildren<StorePackageItem>();
                morePackages.Dispose();
                NGUITools.Destroy(morePackages.gameObject);
            }
            catch
            {

            }
            
            // This loop removes the first child each time and runs until the holder is empty. Only
            // a child that carries a PackageItem is disposed.
            while (packagesHolder.transform.childCount > 0)
            {
                PackageItem package = packagesHolder.transform.GetChild(0).GetComponent<PackageItem>();

                if (package != null) package.Dispose();

                // The loop relies on NGUITools.Destroy detaching a Transform's object from its
                // parent immediately, which makes childCount drop on each pass.
                NGUITools.Destroy(packagesHolder.transform.GetChild(0));
            }
            
            // Called directly to unsubscribe the static events and reset IsInit, so that the next
            // Init rebuilds the strip.
            OnDestroy();
        }

        private void SetPackageSelected(string packageAlias)
        {
            if (_specialPackage != null)
            {
                // The special tile is always deselected here; OnMyPackageClick selects it again
                // afterwards.
                _specialPackage.IsSelected = false;
            }

            foreach (PackageItem item in buildedPackages.Values)
            {
                // Exact alias match; an alias with no tile leaves every tile unselected.
                item.IsSelected = item.Alias == packageAlias;
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();

            _morePackages.Dispose();
            Instance = null;
            OnPackagesBuilded = null;
            IsInit = false;

            // The static loader events are unsubscribed so that they no longer call into this
            // destroyed builder.
            DLC.ContentLoader.OnCoverReady -= UpdatePackageCover;
            ContentLoader.OnFetchCompleted -= OnFetchCompleted;
        }
    }
}
