/*
 * Turns a store shelf item into a click target. Online, a click adds the loader overlay, sends two
 * analytics events tagged "shelf" and pushes the store view; offline it shows the no-internet
 * pop-up. Dispose removes the handler set in Awake.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class StorePackageItem : MonoBehaviour
	{
		
		void Awake()
		{
			// Assigns rather than adds, replacing any earlier click handler on this object.
			UIEventListener.Get (gameObject).onClick = OnStorePackageClick;
		}

		private void OnStorePackageClick (GameObject sender)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				NGUITools.AddChild (GuiManager.GetUiRoot ().gameObject, Resources.Load ("Prefabs/UI/Loader") as GameObject);
				Advertise.AnalyticsManager.Send ("image_library", "shelf");
				Advertise.AnalyticsManager.Send ("more_images", "shelf");
				UiSystem.NavigationController.PushViewStatic (new StoreViewController (GuiManager.GetUiRoot()));
			}
			else
			{
				UiSystem.NavigationController.PushPopUpStatic (new InfoViewController (SmartLocalization.LanguageManager.Instance.GetTextValue ("msgNoInternet"), GuiManager.GetUiRoot ()));
			}
		}

		public void Dispose()
		{
			UIEventListener.Get (this.gameObject).onClick = null;
		}

	}
}
