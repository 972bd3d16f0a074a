/*
 * Sets the event system's drag threshold from a physical distance, so a drag needs about the same
 * finger travel on any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour {

	const float inchToCm = 2.54f;
	[SerializeField]
	private UnityEngine.EventSystems.EventSystem eventSystem;
	[ SerializeField ]
	private float dragThresholdCM = 0.5f;

	// Use this for initialization
	void Start () {

		if (eventSystem == null) {
			eventSystem = GetComponent<UnityEngine.EventSystems.EventSystem>();
		}
		SetDragThreshold();
	}

	private void SetDragThreshold()
	{
		if (eventSystem != null)
		{
			// Centimetres to pixels: 0.5 cm at 326 dpi gives 0.5 × 326 / 2.54 ≈ 64 px. If the DPI
			// is reported as 0, the threshold becomes 0.
			eventSystem.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm );
		}
	}
}
