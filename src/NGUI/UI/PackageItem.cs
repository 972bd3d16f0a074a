/*
 * Shows one package tile in the main menu strip and forwards clicks on it to the package builder.
 * SetPackageInfo must run before Init, because Init reads the stored picture set for the cover
 * path and for the icon state. Init registers the click, requests the cover only when its file
 * already exists, and shows at most one of three status icons. A click closes the started-game
 * popup if it is present, passes the set to the builder's callback, and records owned sets for
 * later reselection. Dispose releases the texture and destroys the tile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Torrotro.Coloring.Assets;
using Torrotro.Coloring.Common;
using PuzzleGame.Game.UI;
using UnityEngine;

namespace NGUI.UI
{
    public class PackageItem : MonoBehaviour, ITextureRequested
    {
        public UIWidget packageHolder;
        public UISprite packageBorderSelected;
        public UISprite packageBorder;
        public UITexture packageTexture;
        public UILabel packageText;
        public UISprite packageIconDownloaded;
        public UISprite packageIconFree;
        public UISprite packageIconPaid;

        /// <summary>
        /// Copied from the set in SetPackageInfo; the builder uses it as the dictionary key and for
        /// selection matching.
        /// </summary>
        public string Alias { get; private set; }

        public bool IsSelected
        {
            get
            {
                // Selection has no field of its own: it is the active flag of the selected-border
                // sprite.
                return packageBorderSelected.gameObject.activeSelf;
            }
            set
            {
                packageBorderSelected.gameObject.SetActive(value);
            }
        }

        private DLC.PictureSet pictureSet;
        private string _name = string.Empty;
        [HideInInspector]
        public bool IsPromoted;

        private Action<DLC.PictureSet> _onPackagesClickCallback;

        public string PackageName
        {
            get
            {
                return this._name;
            }
            set
            {
                // The setter also writes the label, so the name and the displayed text stay in
                // step.
                this._name = value;
                this.packageText.text = _name;
            }
        }

        public string CoverPath
        {
            // Reads through the stored set, so it throws once Dispose has cleared that set.
            get { return pictureSet.CoverPath; }
        }

        public void Init(Action<DLC.PictureSet> onPackagesClickCallback)
        {
            _onPackagesClickCallback = onPackagesClickCallback;
            UIEventListener.Get(gameObject).onClick = OnPackageClick;

            InitCover();
            InitIcon();
        }

        public void InitIcon()
        {
            // Worked cases: an available set hides all three icons; an unavailable set that is not
            // promoted shows the downloaded icon. For an unavailable promoted set the purchase
            // check runs first and the IsPaid check then overrides it. For example,
            // CouldBePurchased true and IsPaid false first shows the paid icon, then ends with the
            // free icon.
            if (!pictureSet.IsAvailable)
            {
                if (pictureSet.IsPromoted)
                {
                    if (!pictureSet.CouldBePurchased)
                    {
                        packageIconDownloaded.gameObject.SetActive(true);
                        packageIconFree.gameObject.SetActive(false);
                        packageIconPaid.gameObject.SetActive(false);
                    }
                    else
                    {
                        packageIconDownloaded.gameObject.SetActive(false);
                        packageIconFree.gameObject.SetActive(false);
                        packageIconPaid.gameObject.SetActive(true);
                    }

                    if (!pictureSet.IsPaid)
                    {
                        packageIconDownloaded.gameObject.SetActive(false);
                        packageIconFree.gameObject.SetActive(true);
                        packageIconPaid.gameObject.SetActive(false);
                    }
                }
                else
                {
                    packageIconDownloaded.gameObject.SetActive(true);
                    packageIconFree.gameObject.SetActive(false);
                    packageIconPaid.gameObject.SetActive(false);
                }
            }
            else
            {
                packageIconDownloaded.gameObject.SetActive(false);
                packageIconFree.gameObject.SetActive(false);
                packageIconPaid.gameObject.SetActive(false);
            }
        }

        public void UpdateCover()
        {
            // Asks the shared local loader to fill packageTexture from the cover file; this tile's
            // TextureLoaded callback does nothing further.
            TextureLoader.LocalTextureLoader.RequestTexture(this, CoverPath, packageTexture);
        }

        public void SetPackageInfo(DLC.PictureSet set)
        {
            pictureSet = set;
            gameObject.name = "Package " + pictureSet.Alias;
            Alias = pictureSet.Alias;
            PackageName = pictureSet.Name;
        }

        /// <summary>
        /// This method is used just in packages builder
        /// </summary>
        public void Dispose()
        {
            // The click handler and the callback are cleared before destruction, so a late click
            // cannot reach the builder.
            UIEventListener.Get(gameObject).onClick = null;
            _onPackagesClickCallback = null;

            // The texture and material are cleared before the UITexture component is destroyed.
            packageTexture.mainTexture = null;
            packageTexture.material = null;

            UnityEngine.Object.Destroy(packageTexture);

            NGUITools.Destroy(gameObject);

            // The fields are nulled after destruction, so any later use of this item, CoverPath
            // included, throws.
            packageTexture = null;
            pictureSet = null;
        }
        
        private void InitCover()
        {
            // With no cover file yet, no request is made. The builder calls UpdateCover again when
            // the content loader reports that this cover is ready.
            if (!File.Exists(CoverPath))
            {
                return;
            }

            UpdateCover();
        }

        private void OnPackageClick(GameObject sender)
        {
            // When StartedGameSettingsViewController.Instance evaluates true, the top view is
            // popped before the callback runs.
            if (StartedGameSettingsViewController.Instance)
            {
                UiSystem.NavigationController.PopViewStatic();
            }

            if (_onPackagesClickCallback != null)
            {
                _onPackagesClickCallback(pictureSet);
                // Records an opened package so a rebuilt main menu reselects it; a set that is
                // not owned only goes to its preview.
                if (pictureSet.IsAvailable)
                    DLC.Content.MainMenuOpenPackage = pictureSet.Alias;
            }
        }

        public void TextureLoaded(List<UITexture> victims)
        {
        }
    }
}
