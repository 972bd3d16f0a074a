/*
 * Keeps a toggle in step with its slider: the toggle is off while the slider is at zero and on
 * otherwise.
 */
using UnityEngine;

public class SettingsSliderBehavior : MonoBehaviour
{
	public UIToggle toggledSprite;

	UISlider slider;

	void Awake()
	{
		slider = GetComponent<UISlider>();
	}

	void Start()
	{
		slider.onChange.Add(new EventDelegate(OnSliderChange));
	}

	void OnSliderChange()
	{
		if (slider.value == 0)
		{
			toggledSprite.value = false;
		}
		else
		{
			toggledSprite.value = true;
		}
	}
}
