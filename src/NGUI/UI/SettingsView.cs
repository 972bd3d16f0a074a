/*
 * Holds the settings panel's inspector-assigned widgets and no logic; SettingsViewController finds
 * it on the instantiated prefab and wires all behaviour to these references.
 */
using UnityEngine;

namespace NGUI.UI
{
	public class SettingsView : MonoBehaviour 
	{
		public GameObject overlay;

		[Header("Settings")]
		public GameObject settingsHolder;
		public GameObject buttonClose;
		public UILabel labelLanguage;
		public GameObject buttonLanguageNext;
		public GameObject buttonLanguagePrevious;
		public GameObject buttonRateUs;
		public UISlider sliderSound;
		public UISlider sliderMusic;
		public GameObject buttonRestorePurchases;
	}
}
