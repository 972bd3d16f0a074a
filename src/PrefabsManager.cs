/*
 * Maps each UI feature in PREFABS_FEATURES to a path under a Resources folder and loads the
 * GameObject prefab found there. LoadPrefab first calls AddPrefabToDictionary, which fills the
 * PrefabsStorage cache through GetPrefabPath only the first time a feature is asked for, then
 * reads the path back from the cache and calls Resources.Load. Later requests for the same feature
 * skip the switch. Any failure along this path ends in LoadPrefab returning null rather than
 * throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrefabsManager
{
	/// <summary>
	/// Each member here needs a matching case in GetPrefabPath; without one no path is cached and
	/// LoadPrefab returns null for it.
	/// </summary>
	public enum PREFABS_FEATURES
    {
        BACKGROUND_VIEW,
        BACKGROUND_ELEMENT,
        GAME_VIEW,
        SETTINGS_VIEW,
        SETTINGS_LANGUAGE_ELEMENT,
        QUIT_VIEW,
        PROGRESS_VIEW,
        CONGRATULATION_VIEW,
        TUTORIAL_VIEW,
        LOADING_VIEW,
        STORE_VIEW,
        MAIN_MENU_VIEW,
        PACKAGE_ITEM,
        PAGE_ITEM,
        TO_STORE_PACKAGE,
        STORE_SET_SECTION,
        STORE_BANNER_SECTION,
        STORE_PACKAGE_ITEM,
        STARTED_GAME_SETTINGS_VIEW,
        RESTART_VIEW,
        INFO_VIEW,
        YES_NO_POPUP_VIEW,
        PREVIEW_PACKAGE_VIEW,
        PREVIEW_PACKAGE_ITEM,
        UPDATE_VIEW,
        RATEUS_VIEW,
        TO_STORE_PAGE,
        STORE_BANNER_ITEM,
        BNDLE_BUY_POPUP_VIEW,
        OWN_PUZZLE_VIEW,
        COIN_SHOP_VIEW,
        NO_MONEY_VIEW,
        GO_NEXT_VIEW,
        OWN_PUZZLE_BUY_VIEW,
        DAILY_REWARD_PACKAGe_ICON
    }

    /// <summary>
    /// Lazy cache from feature to Resources path, filled one entry at a time and never cleared; it
    /// holds paths only, so Resources.Load still runs on every call.
    /// </summary>
    static private Dictionary<PREFABS_FEATURES, string> PrefabsStorage = new Dictionary<PREFABS_FEATURES, string>();

    /// <summary>
    /// Returns null when no path is known, when nothing exists at the path, or when the asset there
    /// is not a GameObject, since the as cast yields null.
    /// </summary>
    public static GameObject LoadPrefab(PREFABS_FEATURES feature)
    {
       
		try
		{
			AddPrefabToDictionary(feature);
			string prefabPath = PrefabsStorage[feature];
			return Resources.Load(prefabPath) as GameObject;
		}
		catch (System.Exception)
		{
            // A value with no path never enters the cache, so the indexer above throws
            // KeyNotFoundException and this catch turns it into null, like any other exception.
            return null;
		}
    }


    /// <summary>
    /// The key check keeps Dictionary.Add in GetPrefabPath from throwing on a feature that is
    /// already cached.
    /// </summary>
    private static void AddPrefabToDictionary(PREFABS_FEATURES feature)
    {
        if(!PrefabsStorage.ContainsKey(feature))
        {
            GetPrefabPath(feature);
        }
    }

    /// <summary>
    /// Despite its name this returns nothing: it picks the path for the feature and stores it in
    /// PrefabsStorage. Paths omit the file extension, as Resources.Load expects.
    /// </summary>
    private static void GetPrefabPath(PREFABS_FEATURES feature)
    {
        string path = string.Empty;
        // An integer cast to the enum that matches no case leaves path empty.
        switch(feature)
        {
            case PREFABS_FEATURES.GAME_VIEW  :
				path = "Prefabs/UI/Game/GameView";
                break;
            case PREFABS_FEATURES.BACKGROUND_VIEW  :
				path = "Prefabs/UI/Background/BackgroundView";
                break;
			case PREFABS_FEATURES.BACKGROUND_ELEMENT  :
				path = "Prefabs/UI/Background/BackgroundElement";
                break;
			case PREFABS_FEATURES.SETTINGS_VIEW  :
				path = "Prefabs/UI/SettingsView";
                break;
			case PREFABS_FEATURES.SETTINGS_LANGUAGE_ELEMENT  :
				path = "Prefabs/UI/Settings/LanguageScrollItem";
                break;
			case PREFABS_FEATURES.PROGRESS_VIEW  :
				path = "Prefabs/UI/Game/ProgressView";
                break;
			case PREFABS_FEATURES.QUIT_VIEW  :
				path = "Prefabs/UI/Quit";
                break;
			case PREFABS_FEATURES.CONGRATULATION_VIEW  :
				path = "Prefabs/UI/Game/CongratulationView";
                break;
			case PREFABS_FEATURES.TUTORIAL_VIEW  :
				path = "Prefabs/UI/Game/TutorialView";
                break;
            case PREFABS_FEATURES.MAIN_MENU_VIEW:
                path = "Prefabs/UI/MainMenu/MainMenuView";
                break;
			case PREFABS_FEATURES.LOADING_VIEW  :
				path = "Prefabs/UI/LoadingView";
                break;
			case PREFABS_FEATURES.PACKAGE_ITEM:
				path = "Prefabs/UI/MainMenu/PackageItem";
                break;
			case PREFABS_FEATURES.PAGE_ITEM:
				path = "Prefabs/UI/MainMenu/PageItem";
                break;
			case PREFABS_FEATURES.TO_STORE_PACKAGE:
				path = "Prefabs/UI/MainMenu/ToStorePackage";
                break;
			case PREFABS_FEATURES.STORE_PACKAGE_ITEM:
                path = "Prefabs/UI/Store/StorePackageItem";
                break;
			case PREFABS_FEATURES.STORE_BANNER_SECTION :
				path = "Prefabs/UI/Store/StoreBannerSection";
                break;
			case PREFABS_FEATURES.STORE_SET_SECTION :
				path = "Prefabs/UI/Store/StoreSetSection";
                break;             
			case PREFABS_FEATURES.STORE_VIEW  :
				path = "Prefabs/UI/Store/StoreView";
                break;
			case PREFABS_FEATURES.STARTED_GAME_SETTINGS_VIEW  :
				path = "Prefabs/UI/StartedGameSettingsView";
                break;
			case PREFABS_FEATURES.RESTART_VIEW  :
				path = "Prefabs/UI/RestartView";
                break;
			case PREFABS_FEATURES.INFO_VIEW  :
				path = "Prefabs/UI/InfoView";
                break;
            case PREFABS_FEATURES.YES_NO_POPUP_VIEW:
                path = "Prefabs/UI/YesNoPopupView";
                break;
			case PREFABS_FEATURES.PREVIEW_PACKAGE_VIEW  :
				path = "Prefabs/UI/Preview/PreviewPackageView";
                break;
			case PREFABS_FEATURES.PREVIEW_PACKAGE_ITEM  :
				path = "Prefabs/UI/Preview/PreviewPackageItem";
                break;
			case PREFABS_FEATURES.UPDATE_VIEW  :
				path = "Prefabs/UI/UpdateView";
                break;
			case PREFABS_FEATURES.RATEUS_VIEW  :
				path = "Prefabs/UI/RateUsView";
                break;
			case PREFABS_FEATURES.TO_STORE_PAGE:
				path = "Prefabs/UI/MainMenu/ToStorePage";
                break;
			case PREFABS_FEATURES.STORE_BANNER_ITEM:
				path = "Prefabs/UI/Store/StoreBannerItem";
                break;
			case PREFABS_FEATURES.BNDLE_BUY_POPUP_VIEW:
				path = "Prefabs/UI/Store/BundleBuyPopup";
                break;
			case PREFABS_FEATURES.OWN_PUZZLE_VIEW:
                path = "Prefabs/UI/Store/OwnPuzzleView";
                break;
			case PREFABS_FEATURES.COIN_SHOP_VIEW:
				path = "Prefabs/UI/Store/CoinShopView";
                break;
			case PREFABS_FEATURES.NO_MONEY_VIEW:
				path = "Prefabs/UI/NoMoneyPopup";
                break;
			case PREFABS_FEATURES.GO_NEXT_VIEW:
				path = "Prefabs/UI/GoNextView";
                break;
			case PREFABS_FEATURES.OWN_PUZZLE_BUY_VIEW:
                path = "Prefabs/UI/Store/OwnPuzzleBuyDialogView";
                break;
            case PREFABS_FEATURES.DAILY_REWARD_PACKAGe_ICON:
                path = "Prefabs/UI/MainMenu/PackageDailyReward";
                break;
        }

        // Only a non-empty path is cached, so an unknown feature is looked up again on each call
        // and fails each time.
        if(!string.IsNullOrEmpty(path))
        {
            PrefabsStorage.Add(feature, path);
        }
    }
}
