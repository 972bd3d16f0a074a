/*
 * Drives the settings popup. The constructor instantiates the prefab under the given root, syncs
 * both volume sliders with MusicPlayer, seeds default preferences and finds the loaded language in
 * a fixed five-code list. BeforeShow attaches the click and slider handlers and BeforeHide removes
 * them, so the two must be called in pairs. The language buttons cycle through the list, switching
 * LanguageManager and GuiManager.CurrentLanguage together.
 */
using System;
using SmartLocalization;
using UnityEngine;
using Advertise;
using PuzzleGame.Game.UI;

namespace NGUI.UI
{
	public class SettingsViewController : ViewControllerBase
	{
		readonly SettingsView _view;
		/// <summary>
		/// Order matters here: the language buttons walk this array by index, and the literal 4 in
		/// their handlers is its last index.
		/// </summary>
		private readonly string[] _langList = new[] { "en", "ru", "es", "pt", "fr" };

		private int _currentLang;

		public SettingsViewController(UIRoot uiRoot)
		{
			Root = uiRoot;
            D.Log(new object[] { "Root", Root.gameObject });
            var view = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SETTINGS_VIEW);
            D.Log(new object[] { "Prefab", view });
            ViewObject = NGUITools.AddChild(Root.gameObject, view);
			_view = ViewObject.GetComponent<SettingsView>();

			// The step count is set before the values, so each slider snaps to one of
			// MusicPlayer's volume levels.
			_view.sliderSound.numberOfSteps = MusicPlayer.VolumeModsCount;
			_view.sliderMusic.numberOfSteps = MusicPlayer.VolumeModsCount;
			_view.sliderMusic.value = MusicPlayer.MusicVolume;
			_view.sliderSound.value = MusicPlayer.SoundVolume;

			// The timer display and sticking default to on the first time settings open; a value
			// already stored is left as is.
			if (!SettingsManager.HasKey(SettingsManager.IsTimerShowing))
				SettingsManager.SetBoolean(SettingsManager.IsTimerShowing, true);

			if (!SettingsManager.HasKey(SettingsManager.IsStickingEnabled))
				SettingsManager.SetBoolean(SettingsManager.IsStickingEnabled, true);

			SmartCultureInfo currentInfo = LanguageManager.Instance.CurrentlyLoadedCulture;
			_view.labelLanguage.text = currentInfo.nativeName.ToUpper();
			// IndexOf gives -1 for a code missing from the list; from -1, Next moves to 4 and
			// Previous moves to 0.
			_currentLang = Array.IndexOf(_langList, currentInfo.languageCode);
		}

		public override void OnBack()
		{
			NavigationController.Pop();
		}

		public override void BeforeShow()
		{
			UIEventListener.Get(_view.buttonClose).onClick = this.OnCloseClick;
			UIEventListener.Get(_view.buttonLanguageNext).onClick = OnLanguageClickNext;
			UIEventListener.Get(_view.buttonLanguagePrevious).onClick = OnLanguageClickPrevious;
			UIEventListener.Get(_view.overlay).onClick = OnCloseClick;
			UIEventListener.Get(_view.buttonRateUs).onClick = OnRateUsClick;

			// Each BeforeShow adds new delegates, so BeforeHide must clear them or a reopened
			// popup would run each handler more than once.
			_view.sliderSound.onChange.Add(new EventDelegate(OnSoundChange));
			_view.sliderMusic.onChange.Add(new EventDelegate(OnMusicChange));
		}

		public override void BeforeHide()
		{
			UIEventListener.Get(_view.buttonClose).onClick = null;
			UIEventListener.Get(_view.buttonLanguageNext).onClick = null;
			UIEventListener.Get(_view.buttonLanguagePrevious).onClick = null;
			UIEventListener.Get(_view.overlay).onClick = null;
			UIEventListener.Get(_view.buttonRateUs).onClick = null;

			// Clear drops every delegate on the slider's list, including any registered by other
			// components.
			_view.sliderSound.onChange.Clear();
			_view.sliderMusic.onChange.Clear();
		}

		void OnRateUsClick(GameObject sender)
		{
			int rateLevel = PlayerPrefs.GetInt("rateUsGame", 1);
			AnalyticsManager.SettingsRateUs();

			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
		}

		void OnMusicChange()
		{
			MusicPlayer.MusicVolume = _view.sliderMusic.value;
			// The enabled flag is true for any nonzero slider value, so dragging the slider to
			// zero turns the channel off rather than just lowering it.
			MusicPlayer.isMusicEnabled = Math.Abs(_view.sliderMusic.value) > 0.0f;
		}

		void OnSoundChange()
		{
			MusicPlayer.SoundVolume = _view.sliderSound.value;
			MusicPlayer.isSoundEnabled = Math.Abs(_view.sliderSound.value) > 0.0f;
		}

		void OnLanguageClickNext(GameObject sender)
		{
			// _currentLang starts at the loaded language. Next walks down and wraps from 0 to 4,
			// the last of five entries.
			if (_currentLang >= 1)
				_currentLang = _currentLang - 1;
			else
				_currentLang = 4;

			LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.GetCultureInfo(_langList[_currentLang]));
			GuiManager.CurrentLanguage = _langList[_currentLang];
			// The label is looked up after the switch, so it appears in the new language. Its key
			// is built from the code; for example, es gives langES.
			_view.labelLanguage.text = LanguageManager.Instance.GetTextValue("lang" + _langList[_currentLang].ToUpper());
		}

		void OnLanguageClickPrevious(GameObject sender)
		{
			// Previous walks up the list and wraps from 4 back to 0, the opposite direction to
			// Next.
			if (_currentLang < 4)
				_currentLang = _currentLang + 1;
			else
				_currentLang = 0;

			LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.GetCultureInfo(_langList[_currentLang]));
			GuiManager.CurrentLanguage = _langList[_currentLang];
			_view.labelLanguage.text = LanguageManager.Instance.GetTextValue("lang" + _langList[_currentLang].ToUpper());
		}

		void OnCloseClick(GameObject sender)
		{
			OnBack();
		}
	}
}
