/*
 * A store tile for one picture set in the library. SetPackageInfo stores the set and its alias,
 * requests the cover, sets the icons and the cost, and registers the click. Clicking an owned set
 * goes back to the navigation root, shows a loader, records the alias as the main menu package and
 * pushes a new main menu, whose package builder then selects it. Clicking a set that is not owned
 * opens its preview. Icon state finally comes from UpdateSelfCost, which looks the set up again in
 * content by alias and sets four icons and the cost label.
 */
using System;
using System.Collections.Generic;
using PuzzleGame.Game.UI;
using UnityEngine;

namespace PuzzleGame.Game.UI
{
    public class PackageBehavior : MonoBehaviour, ITextureRequested
    {
        [HideInInspector]
        public bool isPackageMyimages = false;
        
        private string _name = string.Empty;
        private string _alias;
        private UIScrollView scroll;
        private UIGrid grid;

        private DLC.PictureSet set;

        [SerializeField]
        private UILabel text;

        [SerializeField]
        private UITexture packageCoverImage;

        public UILabel labelCost;
        public UISprite packageIconDownloaded;
        public UISprite packageIconFree;
        public UISprite packageIconPaid;
        public UISprite packageIconReady;

        private string _texturePath;

        public bool isPackageAvailable
        {
            get
            {
                // Always true, whatever the set's state.
                return true;
            }
        }

        public string getTexturePath()
        {
            return _texturePath;
        }

        public string PackageName
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.text.text = _name;
            }
        }

        private void Awake()
        {
            scroll = GetComponentInChildren<UIScrollView>();
            grid = GetComponentInChildren<UIGrid>();
        }

        public void SetPackageInfo(DLC.PictureSet set)
        {
            this.set = set;
            gameObject.name = "Package " + set.Alias;
		    _alias = set.Alias;
            this.PackageName = set.Name;
            _texturePath = set.CoverPath;
            UpdateCoverSprite();

            UpdateSelfCost();
            SetPackageStatus(set.Alias, set.Status);

            setPackageIcon();

            UIEventListener.Get (this.gameObject).onClick = this.OnStorePackageClick;
        }

        public void setPackageIcon()
        {
            // Every branch of UpdateSelfCost, called at the end, sets these three icons again, so
            // the final icons are the ones UpdateSelfCost chooses.
            if (set.IsAvailable)
            {
                packageIconDownloaded.cachedGameObject.SetActive(true);
                packageIconFree.cachedGameObject.SetActive(false);
                packageIconPaid.cachedGameObject.SetActive(false);
            }
            else if (set.IsPaid)
            {
                packageIconDownloaded.cachedGameObject.SetActive(false);
                packageIconFree.cachedGameObject.SetActive(false);
                packageIconPaid.cachedGameObject.SetActive(true);
            }
            else
            {
                packageIconDownloaded.cachedGameObject.SetActive(false);
                packageIconFree.cachedGameObject.SetActive(true);
                packageIconPaid.cachedGameObject.SetActive(false);
            }

            UpdateSelfCost();
        }

        private void OnStorePackageClick(GameObject sender)
        {
            if (set.IsAvailable)
            {
                // The root is reached before the main menu is pushed, and MainMenuOpenPackage is
                // set before the push, so the new menu's build selects this package.
                DLC.Content.DownloadedPackage = set;
                Advertise.AnalyticsManager.CategoryClick("library", set.Alias);
                    UiSystem.NavigationController.ToRootStatic();
                NGUITools.AddChild(PuzzleGame.Game.UI.GuiManager.GetUiRoot().gameObject, Resources.Load("Prefabs/UI/Loader") as GameObject);
                DLC.Content.MainMenuOpenPackage = set.Alias;
                UiSystem.NavigationController.PushViewStatic(new NGUI.UI.MainMenuViewController(PuzzleGame.Game.UI.GuiManager.GetUiRoot()));

            }
            else
            {
                Advertise.AnalyticsManager.CategoryClick("preview_library", set.Alias);
                UiSystem.NavigationController.PushViewStatic(new PuzzleGame.Game.UI.PreviewPackageViewController(set, PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
            }
        }

        public void PictureSetInfoUpdated(DLC.PictureSet set)
        {
            // Updates meant for other sets are ignored.
            if (set.Alias == _alias)
            {
                this.PackageName = set.Name;
                UpdateSelfCost();
            }
        }

        public void UpdateCoverSprite()
        {
            UpdateCoverSprite(_texturePath);
        }

        public void UpdateCoverSprite(string texturePath)
        {
            // Nothing is requested for "my images" tiles or for an empty path.
            if (!isPackageMyimages && !string.IsNullOrEmpty(texturePath))
            {
                TextureLoader.LocalTextureLoader.RequestTexture(this, texturePath, packageCoverImage);
            }
        }

        public void TextureLoaded(List<UITexture> victims)
        {
        }

        public void SetCoverImageTexture(Texture2D myImagesSprite, String borderSprite)
        {
            // Assigns the texture directly, bypassing the texture loader.
            packageCoverImage.mainTexture = myImagesSprite;
        }

        public void ArchiveProcessed(DLC.ContentLoaderEvent newEvent)
        {
            SetPackageStatus(newEvent.Alias, newEvent.Status);
        }

        public void SetPackageStatus(string code, DLC.PictureSetStatus status)
        {
            var set = DLC.Content.GetPictureSet(code);
        }

        public void StartArchiveDownload(string code)
        {
            var set = DLC.Content.GetPictureSet(code);
        }

        public void UpdateSelfCost()
        {
            var set = DLC.Content.GetPictureSet(_alias);
            // Worked cases: an available set shows only the downloaded icon. An unavailable free
            // set shows the free icon. A paid set that can be purchased shows the paid icon and
            // the cost label. A paid set that cannot be purchased shows the ready icon when it can
            // be downloaded, and the downloaded icon when it cannot. Only the purchasable case
            // shows the cost.
            if (!set.IsAvailable)
            {
                if (!set.IsPaid)
                {
                    packageIconDownloaded.cachedGameObject.SetActive(false);
                    packageIconFree.cachedGameObject.SetActive(true);
                    packageIconPaid.cachedGameObject.SetActive(false);
                    packageIconReady.cachedGameObject.SetActive(false);

                    // The label's parent is toggled, so the label is hidden together with its
                    // container.
                    labelCost.cachedTransform.parent.gameObject.SetActive(false);
                }
                else
                {
                    if (!set.CouldBePurchased)
                    {
                        if (set.CouldBeDownloaded)
                        {
                            packageIconFree.cachedGameObject.SetActive(false);
                            packageIconPaid.cachedGameObject.SetActive(false);
                            packageIconReady.cachedGameObject.SetActive(true);
                            packageIconDownloaded.cachedGameObject.SetActive(false);

                            labelCost.cachedTransform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            packageIconFree.cachedGameObject.SetActive(false);
                            packageIconPaid.cachedGameObject.SetActive(false);
                            packageIconReady.cachedGameObject.SetActive(false);
                            packageIconDownloaded.cachedGameObject.SetActive(true);

                            labelCost.cachedTransform.parent.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        packageIconFree.cachedGameObject.SetActive(false);
                        packageIconPaid.cachedGameObject.SetActive(true);
                        packageIconReady.cachedGameObject.SetActive(false);
                        packageIconDownloaded.cachedGameObject.SetActive(false);

                        labelCost.cachedTransform.parent.gameObject.SetActive(true);
                        UpdateCost(set.ProductId);
                    }
                }
            }
            else
            {
                packageIconFree.cachedGameObject.SetActive(false);
                packageIconPaid.cachedGameObject.SetActive(false);
                packageIconReady.cachedGameObject.SetActive(false);
                packageIconDownloaded.cachedGameObject.SetActive(true);

                labelCost.cachedTransform.parent.gameObject.SetActive(false);
            }
        }

        public void UpdatePackageStatus(DLC.PictureSet set)
	    {
            
	    }

	    public void UpdateCost(string productID)
        {
            // Looked up by product id. UpdateCostBySet writes the cost only when the found set has
            // this tile's alias and can be purchased, so an unknown id or another tile's id leaves
            // the label unchanged.
            DLC.PictureSet set = DLC.Content.GetPictureSetByProductId(productID);
            
            UpdateCostBySet(set);
        }

        private void UpdateCostBySet(DLC.PictureSet set)
        {
            if (set != null && set.Alias == _alias && set.CouldBePurchased)
            {
                labelCost.text = set.TradingItem.Cost.ToString();
            }
        }
        
        void OnDestroy()
        {
            // The click handler is cleared before the cover's texture and material are released.
            if (gameObject != null)
            {
                UIEventListener.Get(this.gameObject).onClick = null;
            }
            
            packageCoverImage.mainTexture = null;
            packageCoverImage.material = null;

            // The UITexture component is destroyed at once, not at the end of the frame.
            DestroyImmediate(packageCoverImage);
        }
    }
}
