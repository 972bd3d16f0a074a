/*
 * Owns the UI navigation. Init finds the scene's UIRoot, applies the stored or detected language,
 * and builds a NavigationController whose root is a loading view. Start then clears the stack and
 * pushes the main menu, and each frame Escape or Q is passed to the controller's Back. The UIRoot
 * is exposed statically through the last instance that ran Init, so Init must come before Start or
 * GetUiRoot.
 */
using UnityEngine;
using UiSystem;
using NGUI.UI;
using SmartLocalization;

namespace PuzzleGame.Game.UI
{
    public class GuiManager : MonoBehaviour
    {
        #region Variables

        private static GuiManager _instance;

        private UIRoot _uiRoot;
        private NavigationController _navigationController;

        private bool _isInit;
        #endregion

        #region Methodes
        private void Start()
        {
            GameManager.TriggerMenu();
            _navigationController.ToRoot();
            _navigationController.Push(new MainMenuViewController(GetUiRoot()));
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q))
            {
                _navigationController.Back();
            }
        }

        public void Init()
        {
            // The guard makes repeated Init calls do nothing, so the root view and controller are
            // created only once per component.
            if (!_isInit)
            {
                _instance = this;
                // Needs a UIRoot in the loaded scene, and the first one found is used.
                _uiRoot = FindObjectOfType<UIRoot>().GetComponent<UIRoot>();
                
                LanguageManager.Instance.ChangeLanguage(CurrentLanguage);
                
                LoadingViewController loadingViewController = new LoadingViewController(_uiRoot);
                // The loading view becomes the permanent root, so popping everything returns to
                // it.
                _navigationController = new NavigationController(loadingViewController);
                
                _isInit = true;
            }
        }

        public static UIRoot GetUiRoot()
        {
            // Reads the static instance, so calling this before any Init fails with a null
            // reference.
            return _instance._uiRoot;
        }
        #endregion

        #region Public Methods
        public static string CurrentLanguage
        {
            get
            {
                // The language is chosen in this order: the stored setting, then the device
                // culture if it is supported, otherwise "en". The choice is written back, so later
                // reads return the stored value. For example, a supported device culture "de"
                // stores and returns "de", while an unsupported or null culture stores "en".
                if (SettingsManager.HasKey(SettingsManager.CurrentLanguage))
                {
                    return SettingsManager.GetString(SettingsManager.CurrentLanguage);
                }
                SmartCultureInfo deviceCulture = LanguageManager.Instance.GetDeviceCultureIfSupported();
                if (deviceCulture == null || !LanguageManager.Instance.IsCultureSupported(deviceCulture))
                {
                    SettingsManager.SetString(SettingsManager.CurrentLanguage, "en");
                }
                else
                {
                    SettingsManager.SetString(SettingsManager.CurrentLanguage, deviceCulture.languageCode);
                }
                return SettingsManager.GetString(SettingsManager.CurrentLanguage);
            }
            set
            {
                // Only saves the setting and does not call ChangeLanguage itself.
                SettingsManager.SetString(SettingsManager.CurrentLanguage, value);
            }
        }
        #endregion
    }
}
