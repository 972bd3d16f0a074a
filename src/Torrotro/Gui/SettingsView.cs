/*
 * Settings window view. The controller passes its callbacks to Listen, which binds the close,
 * language, rate and restore buttons and the two volume sliders. Unlisten and Unload remove them.
 * The volume properties read and write the slider values directly, and Show and Hide toggle the
 * window's active state.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui {
	public class SettingsView : MonoBehaviour, IWindowView {
		[SerializeField] GameObject overlay;

		[Header("Settings")]
		[SerializeField] GameObject buttonClose;

		[Header("Language")]
		[SerializeField] GameObject buttonLanguageNext;
		[SerializeField] GameObject buttonLanguagePrevious;

		[Header("Volume")]
		[SerializeField] UISlider sliderSound;
		[SerializeField] UISlider sliderMusic;

		[Header("Other")]
		[SerializeField] GameObject buttonRateUs;
		[SerializeField] GameObject buttonRestorePurchases;

		/// <summary>
		/// Music comes before sound in the parameters, and each is bound to its own slider.
		/// </summary>
		public void Listen(Action CloseClick, Action LanguageNextClick, Action LanguagePreviousClick, Action RateUsClick, Action RestorePurchaseClick, Action<float> MusicVolume, Action<float> SoundVolume) {
			UIEventListenerHelper.ListenClick(buttonClose, CloseClick);

			UIEventListenerHelper.ListenClick(buttonLanguageNext, LanguageNextClick);
			UIEventListenerHelper.ListenClick(buttonLanguagePrevious, LanguagePreviousClick);

			UIEventListenerHelper.ListenClick(buttonRateUs, RateUsClick);
			UIEventListenerHelper.ListenClick(buttonRestorePurchases, RestorePurchaseClick);

			UIEventListenerHelper.ListenChange(sliderSound, SoundVolume);
			UIEventListenerHelper.ListenChange(sliderMusic, MusicVolume);
		}

		public void Unlisten() {
			UIEventListenerHelper.UnlistenClick(buttonClose);

			UIEventListenerHelper.UnlistenClick(buttonLanguageNext);
			UIEventListenerHelper.UnlistenClick(buttonLanguagePrevious);

			UIEventListenerHelper.UnlistenClick(buttonRateUs);
			UIEventListenerHelper.UnlistenClick(buttonRestorePurchases);

			UIEventListenerHelper.UnlistenChange(sliderSound);
			UIEventListenerHelper.UnlistenChange(sliderMusic);
		}

		/// <summary>
		/// Mirrors the sound slider's value.
		/// </summary>
		public float SoundVolume {
			get { return sliderSound.value; }
			set { sliderSound.value = value; }
		}

		public float MusicVolume {
			get { return sliderMusic.value; }
			set { sliderMusic.value = value; }
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Drops all bindings so no callback fires after the window is unloaded.
		/// </summary>
		public void Unload() {
			Unlisten();
		}
	}
}
