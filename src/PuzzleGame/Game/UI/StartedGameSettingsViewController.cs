/*
 * Controls the screen shown before a picture is played. It instantiates the view under the UI root
 * and loads the picture's cover. BeforeShow wires five button actions and BeforeHide releases
 * them. Play and Clear both store the picture in GameState and load the GameLoading scene, but
 * they set the save flag differently.
 */
using DLC;
using TextureLoader;
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;
using Advertise;
using NGUI.UI;

namespace PuzzleGame.Game.UI
{
	public class StartedGameSettingsViewController : ViewControllerBase
	{
		/// <summary>
		/// StartedGameSettingsView sets this true in Start and false in OnDestroy, so it reports
		/// whether that view currently exists.
		/// </summary>
		public static bool Instance;

		private readonly StartedGameSettingsView _view;
		private readonly Picture _picture;

		public StartedGameSettingsViewController(Picture picture, UIRoot uiRoot)
		{
			Root = uiRoot;
			_picture = picture;
			ViewObject = NGUITools.AddChild(Root.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.STARTED_GAME_SETTINGS_VIEW));
			_view = ViewObject.GetComponent<StartedGameSettingsView>();
			_view.LoadTexture(picture.CoverPath);
		}


		public override void OnBack()
		{
            NavigationController.Pop();
		}

		public override void BeforeShow()
		{
			_view.Listen(this.OnPlayClick, this.OnClearClick, this.OnBackClick, this.OnCoinsClick, this.OnSettingsClick);
		}

		public override void BeforeHide()
		{
            _view.Unlisten();
		}

		void OnBackClick()
		{
			AnalyticsManager.CategoryCancel(_picture.PictureSetAlias, _picture.IndexInPictureSet);
			OnBack();
		}


		void OnSettingsClick()
		{
			NavigationController.PushPopUp(new SettingsViewController(GuiManager.GetUiRoot()));
		}

		void OnCoinsClick()
		{
			// With no network, the coin shop is not opened and a localised no-internet popup is
			// shown instead.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				NavigationController.Push(new CoinShopViewController(GuiManager.GetUiRoot()));
			}
			else
				NavigationController.PushPopUp(new InfoViewController(LanguageManager.Instance.GetTextValue("msgNoInternet"), GuiManager.GetUiRoot()));
		}

		void OnClearClick()
		{
			// Clear sets LoadSave to false where Play sets it true; the flag has to be set before
			// LoadScene runs.
			Torrotro.Coloring.ColoringConst.LoadSave = false;
			GameState.Picture = _picture;

			AnalyticsManager.CategoryClear(_picture.PictureSetAlias, _picture.ImageFileIndex);
            Torrotro.Gui.ProgressReward.PeglegedClearIsRewarded(_picture.File);

			SceneManager.LoadScene("GameLoading");
		}

		void OnPlayClick()          
		{
			Torrotro.Coloring.ColoringConst.LoadSave = true;
			GameState.Picture = _picture;

			AnalyticsManager.CategoryContinue(_picture.PictureSetAlias, _picture.ImageFileIndex);

			SceneManager.LoadScene("GameLoading");
		}
	}
}
