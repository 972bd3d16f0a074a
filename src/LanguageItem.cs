/*
 * Shows one selectable language entry. On Awake it sets the flag sprite, shows the culture's
 * native name, and turns its toggle on if the code matches GuiManager.CurrentLanguage. A click
 * switches LanguageManager to that culture and records the code in GuiManager.
 */
using UnityEngine;
using SmartLocalization;
using PuzzleGame.Game.UI;

public class LanguageItem : MonoBehaviour
{
	public string spriteName;
	public string languageCultureName = "en";
	public UISprite spriteFlag;

	private SmartCultureInfo currentCultureInfo;
	private UIToggle toggle;
	private UILabel labelLanguageName;

	private void Awake()
	{

		spriteFlag.spriteName = spriteName;

		labelLanguageName = this.GetComponentInChildren<UILabel>();
		currentCultureInfo = LanguageManager.Instance.GetCultureInfo(languageCultureName);
		labelLanguageName.text = currentCultureInfo.nativeName;

		toggle = this.GetComponentInChildren<UIToggle>();
		if (GuiManager.CurrentLanguage == languageCultureName)
		{
			toggle.value = true;
		}
	}

	void OnEnable()
	{
		// The click handler is attached only while the item is enabled; OnDisable detaches it, so
		// a disabled item does not react to clicks.
		UIEventListener.Get(this.gameObject).onClick = OnLanguageItemClick;
	}

	void OnDisable()
	{
		UIEventListener.Get(this.gameObject).onClick = null;
	}

	void OnLanguageItemClick(GameObject sender)
	{
		LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.GetCultureInfo(languageCultureName));
		GuiManager.CurrentLanguage = languageCultureName;
		toggle.value = true;
	}
}
