/*
 * Instantiates the quit-view prefab under the given UI root and keeps its StoreView component,
 * which is null if the prefab has none; no handlers are wired.
 */
using UnityEngine;
using Advertise;

namespace PuzzleGame.Game.UI
{
	using NGUI.UI;

	public class PatternViewController : ViewControllerBase
	{
		StoreView patternView;

		public PatternViewController (UIRoot uiRoot)
		{
			Root = uiRoot;
			ViewObject = NGUITools.AddChild (Root.gameObject, PrefabsManager.LoadPrefab (PrefabsManager.PREFABS_FEATURES.QUIT_VIEW));
			patternView = ViewObject.GetComponent<StoreView> ();
		}
	}
}
