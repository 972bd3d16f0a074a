/*
 * Holds the overlay object used by the loading screen.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour {
	public GameObject Overlay;

}
