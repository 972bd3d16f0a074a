/*
 * Same click behavior as StorePackageItem but tagged "page" in analytics; PagesBuilder adds it
 * after a set's picture pages. PagesBuilder.ClearBuilder calls Dispose, which clears the click
 * handler, before destroying the object.
 */
using UnityEngine;
using NGUI.UI;
using DLC;
using DLC.Downloader;
using PuzzleGame.Game.UI;

namespace PuzzleGame.Game.UI
{
	public class ToStorePage : MonoBehaviour 
	{

		void Awake()
		{
			// Assigned in Awake, so the click works as soon as the page is instantiated.
			UIEventListener.Get (this.gameObject).onClick = OnStorePageClick;
		}

		private void OnStorePageClick(GameObject sender)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				NGUITools.AddChild (GuiManager.GetUiRoot ().gameObject, Resources.Load ("Prefabs/UI/Loader") as GameObject);
				Advertise.AnalyticsManager.Send ("image_library", "page");
				Advertise.AnalyticsManager.Send ("more_images", "page");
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
