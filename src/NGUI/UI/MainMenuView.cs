/*
 * Rebuilds the saved packages and re-initialises every package icon each time the menu is enabled
 * again after being disabled; the first enable does nothing.
 */
using UnityEngine;

namespace NGUI.UI
{
	public class MainMenuView : MonoBehaviour
	{
		public PackagesBuilder PackageBuilder;
		public PagesBuilder PageBuilder;

		public GameObject ButtonShop;
		public GameObject ButtonSettings;
		public GameObject ButtonCoins;

		bool _reenabled;


		void OnEnable()
		{
			if (!_reenabled)
				return;
			
			PackageBuilder.BuildSavedPackages();
			_reenabled = false;
			foreach (var package in PackageBuilder.buildedPackages.Values)
			{
				package.InitIcon ();
			}

		}

		void OnDisable()
		{
			_reenabled = true;
		}
	}
}
