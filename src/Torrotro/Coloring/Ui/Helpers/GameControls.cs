/*
 * Manages the coloring session. On start it applies the current language, loads the saved canvas
 * when ColoringConst.LoadSave is set, and starts a loop that saves every 7.5 seconds. It also
 * saves when the app pauses once that loop has begun, and before leaving for the menu scene.
 */
using System.Collections;
using Advertise;
using Torrotro.Coloring.Playing;
using DG.Tweening;
using PuzzleGame.Game.UI;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Torrotro.Coloring.Ui.Helpers
{
    public class GameControls : MonoBehaviour
    {
        [Inject]
        private CanvasSave _save;
        private bool _gameIsWorking;

        private void Start()
        {
            StartCoroutine(OpenLoadWindow());
            AdvertiseStatic.PlayGameEvent();
        }

        private IEnumerator OpenLoadWindow()
        {
            Open();
            yield return new WaitForSeconds(0.075f);
            StartCoroutine(AutoSave());
            yield return new WaitForSeconds(0.1f);
        }

        private void Open()
        {
            LanguageManager.Instance.ChangeLanguage(GuiManager.CurrentLanguage);
            if (ColoringConst.LoadSave)
                Load();
        }

        private IEnumerator AutoSave()
        {
            // Set as the loop starts, which lets OnApplicationPause save from then on.
            _gameIsWorking = true;
            while (true)
            {
                yield return new WaitForSeconds(7.5f);
                // The periodic save passes true, while the pause and exit saves pass false.
                _save.Save(true);
            }
        }

        /// <summary>
        /// Unity passes true when pausing, so this save runs on pause; it is skipped until autosave
        /// has started.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (_gameIsWorking && pauseStatus)
                _save.Save(false);
        }

        public void Load()
        {
            _save.Load();
            StartCoroutine(AutoSave());
        }

        public void GoToMenu()
        {
            AnalyticsManager.GameClickMenu();
            AdvertiseStatic.HideBanner(BannerType.Side);
            // The save is called before the scene change, which DOTween delays by 0.05 seconds.
            _save.Save(false);
            DOVirtual.DelayedCall(0.05f, ExitToMenu);
        }

        private static void ExitToMenu()
        {
            SceneManager.LoadScene("MenuLoading");
        }
    }
}
