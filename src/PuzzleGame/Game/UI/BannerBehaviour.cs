/*
 * Shows one store banner that sells a bundle through an in-game trading item. SetPackageInfo
 * caches the StoreBanner, shows the price, requests the cover and chooses between the price badge
 * and the owned marker before hooking the click. Clicking an unowned item opens a buy popup whose
 * coin button checks the money balance and starts the purchase. An owned item, or a completed
 * purchase, returns to the root and reloads the main menu behind a loader.
 */
using System.Collections.Generic;
using DLC;
using TextureLoader;
using UnityEngine;
using PuzzleGame.Game.UI;
using Soomla.Store;
using Prime31;
using UiSystem;
using NGUI.UI;
using Advertise;

namespace PuzzleGame.Game.UI
{
    public class BannerBehaviour : MonoBehaviour, ITextureRequested
    {
        private UIScrollView scroll;
        private UIGrid grid;
        private string _name = string.Empty;
        /// <summary>
        /// Kept so onPackagePurchased can hide the buy popup; each click on an unowned item
        /// replaces it with a new controller.
        /// </summary>
        private BundleBuyPopupViewController popup;

        [SerializeField]
        private UITexture bannerCoverImage;

        public GameObject isPaidObject;


        public UILabel cost;

        private string _texturePath;
        /// <summary>
        /// When true, cover requests by path are skipped and the image is expected through
        /// SetCoverImageTexture instead.
        /// </summary>
        [HideInInspector]
        public bool isPackageMyImages;

        public bool isPackageAvailable
        {
            get
            {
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
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        void Awake()
        {
            scroll = this.GetComponentInChildren<UIScrollView>();
            grid = this.GetComponentInChildren<UIGrid>();
        }

        private StoreBanner set;

        public void SetPackageInfo(StoreBanner set)
        {
            this.set = set;
            this.gameObject.name = "Banner " + set.BannerID;
            this.PackageName = set.Text;
            this._texturePath = set.FullImageURL;
            // The price text is the trading item's cost, the same number the coin button compares
            // with the balance.
            cost.text = set.TradingItem.Cost.ToString();
            UpdateCoverSprite();
            setPackageIcon();
            UIEventListener.Get(gameObject).onClick = OnStorePackageClick;
        }

        void setPackageIcon()
        {
            // The price shows only when both the store balance and the P31Prefs value for the item
            // id are zero; if either is nonzero, the owned marker shows instead.
            if (StoreInventory.GetItemBalance(set.TradingItem.ItemID) == 0 && P31Prefs.getInt(set.TradingItem.ItemID) == 0)
            {
                isPaidObject.SetActive(false);
                cost.transform.parent.gameObject.SetActive(true);
            }
            else
            {
               
                cost.transform.parent.gameObject.SetActive(false);
                isPaidObject.SetActive(true);
            }
        }

        void OnStorePackageClick(GameObject sender)
        {
            // Here ownership is judged by the store balance alone.
            if(StoreInventory.GetItemBalance(set.TradingItem.ItemID) == 0)
            {
                var bundle = Content.GetBundleByTradingItemId(set.ItemID);
                popup = new BundleBuyPopupViewController(bundle, _texturePath, GuiManager.GetUiRoot());
                NavigationController.PushPopUpStatic(popup);
                popup.OnCoinClick += () =>
                {
                    string id = set.TradingItem.ProductID;
                    // For example, a cost of 50 with a balance of 50 goes ahead with the purchase.
                    // With a balance of 49, it logs a no-money event and pushes the no-money
                    // popup.
                    if (set.TradingItem.Cost <= DLC.Purchases.GameStoreAssets.GetMoneyBalance())
                    {
						// The handler is subscribed before BuyItem, so a purchase event raised
						// during that call is still caught.
						DLC.Purchases.StoreEventHandler.OnItemPurchased += onPackagePurchased;
						StoreInventory.BuyItem(id);
						AnalyticsManager.BuyBundle(set.BannerID);
                    }
                    else {
                        AnalyticsManager.NoMoney("bundle");
                        NavigationController.PushPopUpStatic(new NoMoneyViewController(GuiManager.GetUiRoot()));
                    }
                };

                popup.OnRealClick += () =>
                {
                };

                popup.OnCloseClick += () =>
                {
                    NavigationController.PopViewStatic();
                };
            }
            else
            {
				NavigationController.ToRootStatic();
                NGUITools.AddChild(GuiManager.GetUiRoot().gameObject, (UnityEngine.Resources.Load("Prefabs/UI/Loader") as GameObject));
                NavigationController.PushViewStatic(new MainMenuViewController(GuiManager.GetUiRoot()));
            }
        }

		void onPackagePurchased(string id)
        {
			// Runs for the next purchase event that arrives, then unsubscribes itself, so each
			// coin-button purchase triggers one navigation.
			AnalyticsManager.Send("Buy_" + set.TradingItem.Name);
			DLC.Purchases.StoreEventHandler.OnItemPurchased -= onPackagePurchased;
			NavigationController.ToRootStatic ();
			NGUITools.AddChild(GuiManager.GetUiRoot().gameObject, UnityEngine.Resources.Load("Prefabs/UI/Loader") as GameObject);
			NavigationController.PushViewStatic(new MainMenuViewController(GuiManager.GetUiRoot()));

			if (popup !=null)
			popup.Hide();
        }

        public void UpdateCoverSprite()
        {
            UpdateCoverSprite(_texturePath);
        }

        public void UpdateCoverSprite(string texturePath)
        {
            // Skipped for my-images banners and for empty paths, which leaves the current texture
            // in place.
            if (!isPackageMyImages && !string.IsNullOrEmpty(texturePath))
                LocalTextureLoader.RequestTexture(this, texturePath, bannerCoverImage);
        }

        public void TextureLoaded(List<UITexture> victims)
        {

        }

        /// <summary>
        /// Used for my-images banners in place of UpdateCoverSprite; it assigns the texture
        /// directly without going through LocalTextureLoader.
        /// </summary>
        public void SetCoverImageTexture(Texture2D myImagesSprite, string borderSprite)
        {
            bannerCoverImage.mainTexture = myImagesSprite;
        }

        public void ArchiveProcessed(ContentLoaderEvent newEvent)
        {
            // Forwards the loader event's alias and status unchanged.
            SetPackageStatus(newEvent.Alias, newEvent.Status);
        }

        public void SetPackageStatus(string code, PictureSetStatus status)
        {
            PictureSet pictureSet = Content.GetPictureSet(code);
        }

        public void StartArchiveDownload(string code)
        {
            PictureSet pictureSet = Content.GetPictureSet(code);
        }

        void OnDestroy()
        {
            bannerCoverImage.material = null;
            bannerCoverImage.mainTexture = null;
            UIEventListener.Get(gameObject).onClick = null;
        }
    }
}
