/*
 * Drives the settings window: Show subscribes the view's callbacks and displays it, and Hide
 * unsubscribes and hides it. Volume changes from the view are written straight to the volume
 * settings, and the language arrows step the current language back or forward. Closing fires the
 * OnBack signal rather than hiding the view itself.
 */
using Acme;
using Acme.Gui;
using Acme.Localization;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class SettingsController : IWindowController
    {
        private readonly SettingsView view;
        private readonly ILocalization localization;
        private readonly ILocalizationLanguage language;
        private readonly NavigationSignal.OnBack onBack;
        private readonly IVolumeSettings volume;

        [Inject]
        public SettingsController(SettingsView view, ILocalization localization, ILocalizationLanguage language, NavigationSignal.OnBack onBack, IVolumeSettings volume)
        {
            this.view = view;
            this.localization = localization;
            this.language = language;
            this.onBack = onBack;
            this.volume = volume;
        }

        private void MusicVolume(float volume)
        {
            this.volume.Music = volume;
        }

        private void SoundVolume(float volume)
        {
            this.volume.Sound = volume;
        }

        private void LanguagePrevious()
        {
            language.PreviousLanguage();
        }

        private void LanguageNext()
        {
            language.NextLanguage();
        }

        private void RestorePurchase()
        {
            D.Log("Restore Purchase Click");
        }

        private void RateUs()
        {
            D.Log("Rate Us Click");
        }

        private void CloseClick()
        {
            onBack.Fire();
        }

        public void Show()
        {
            Listen();
            view.Show();
        }

        public void Hide()
        {
            Unlisten();
            view.Hide();
        }

        public void Listen()
        {
            // The view is seeded with the stored volumes before callbacks are attached, so its
            // initial values match the settings.
            view.MusicVolume = volume.Music;
            view.SoundVolume = volume.Sound;
            // Callbacks are positional and several share a signature, so swapping two of them
            // still compiles but wires the wrong controls.
            view.Listen(CloseClick, LanguageNext, LanguagePrevious, RateUs, RestorePurchase, MusicVolume, SoundVolume);
        }

        public void Unlisten()
        {
            view.Unlisten();
        }

        public void Unload()
        {
            D.Stub("Unload SettingsController");
        }
    }
}
