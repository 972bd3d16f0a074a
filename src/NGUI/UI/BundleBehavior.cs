/*
 * Shows one picture set as a store tile. SetPackageInfo caches the set and its alias, then fills
 * the name, requests the cover, shows the price and picks a status icon before hooking the click.
 * Clicking an available set opens it in the main menu; clicking any other set pushes a preview
 * screen. PictureSetInfoUpdated later refreshes the name and price, but only for the matching
 * alias.
 */
using DLC;
using Prime31;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Serialization;
using TextureLoader;
using PuzzleGame.Game.UI;
using NGUI.UI;


namespace NGUI.UI
{
	public class BundleBehavior : MonoBehaviour, ITextureRequested
	{
		/// <summary>
		/// Only the PackageName setter writes this field, and the setter also copies the value into
		/// the label.
		/// </summary>
		private string _name = string.Empty;
		private string _alias;

		[SerializeField, FormerlySerializedAs("text")]
		private UILabel _text;

        [SerializeField, FormerlySerializedAs("packageCoverImage")]
		private UITexture _packageCoverImage;

        [FormerlySerializedAs("labelCost")]
        public UILabel LabelCost;

        [FormerlySerializedAs("packageIconDownloaded")]
        public UISprite PackageIconDownloaded;

        [FormerlySerializedAs("packageIconFree")]
        public UISprite PackageIconFree;

        [FormerlySerializedAs("packageIconPaid")]
        public UISprite PackageIconPaid;

		private string _texturePath;

		private PictureSet _set;

		private string PackageName
		{
			set
			{
				_name = value;
				_text.text = _name;
			}
		}

		void Awake()
		{
			var ss = this.GetComponentInChildren<UIScrollView>();
			var gr = this.GetComponentInChildren<UIGrid>();
		}

		/// <summary>
		/// Must run before any click or update, since the click handler, SetPackageIcon and
		/// UpdateSelfCost all read _set or _alias assigned here.
		/// </summary>
		public void SetPackageInfo(PictureSet set)
		{
			_set = set;
			_alias = set.Alias;
			_texturePath = set.CoverPath;
			PackageName = set.Name;
            this.gameObject.name = "Package " + set.Alias;
			UpdateCoverSprite();
            UpdateSelfCost();
            SetPackageIcon();
			UIEventListener.Get(gameObject).onClick = OnStorePackageClick;
		}

        /// <summary>
        /// The icons are exclusive and checked in priority order. An available set shows Downloaded
        /// even if it is also paid. Only unavailable paid sets show Paid, and all others show Free.
        /// </summary>
        private void SetPackageIcon()
        {
            if (_set.IsAvailable)
            {
                PackageIconDownloaded.cachedGameObject.SetActive(true);
                PackageIconFree.cachedGameObject.SetActive(false);
                PackageIconPaid.cachedGameObject.SetActive(false);
                return;
            }

            if (_set.IsPaid)
            {
                PackageIconDownloaded.cachedGameObject.SetActive(false);
                PackageIconFree.cachedGameObject.SetActive(false);
                PackageIconPaid.cachedGameObject.SetActive(true);
                return;
            }

            PackageIconDownloaded.cachedGameObject.SetActive(false);
            PackageIconFree.cachedGameObject.SetActive(true);
            PackageIconPaid.cachedGameObject.SetActive(false);
        }

        void OnStorePackageClick(GameObject sender)
		{
			if (_set.IsAvailable)
			{
                // For an available set, it records the set as the downloaded package and unwinds
                // navigation to the root. It then adds the loader prefab under the UI root and
                // pushes a fresh main menu.
                Content.DownloadedPackage = _set;
                UiSystem.NavigationController.ToRootStatic();
				NGUITools.AddChild(PuzzleGame.Game.UI.GuiManager.GetUiRoot().gameObject,(UnityEngine.Resources.Load("Prefabs/UI/Loader") as GameObject));
				UiSystem.NavigationController.PushViewStatic(new MainMenuViewController(PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
			}
			else
			{
				UiSystem.NavigationController.PushViewStatic(new PreviewPackageViewController(_set, PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
			}
		}

		public void PictureSetInfoUpdated(PictureSet set)
		{
			// Notifications about other sets are ignored by comparing aliases.
			if (set.Alias == _alias)
			{
				PackageName = set.Name;
                UpdateSelfCost();
			}
		}

		public void UpdateCoverSprite()
		{
			if (!string.IsNullOrEmpty(_texturePath))
				LocalTextureLoader.RequestTexture(this, _texturePath, _packageCoverImage);
		}

		public void TextureLoaded(System.Collections.Generic.List<UITexture> victims)
		{
		}

        public void UpdateSelfCost()
        {
            // Looks the set up again in Content by alias rather than using the cached _set, so the
            // price follows current data. If no set is found, the price is hidden.
            var pset = Content.GetPictureSet(_alias);
            if (pset != null && pset.CouldBePurchased && !pset.IsAvailable)
            {
                // The label's parent is toggled, so the whole price badge shows or hides, not just
                // the text.
                LabelCost.transform.parent.gameObject.SetActive(true);
                LabelCost.text = pset.Cost;
            }
            else
            {
                LabelCost.transform.parent.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
	}
}
