/*
 * Sets up the UI at startup by hiding the Android navigation UI and then adding and initialising a
 * GuiManager on the same object. When the app regains focus it hides the navigation UI again and
 * refetches downloadable content if it has expired. TriggerMenu sends the shared navigation stack
 * back to its root view.
 */
using Advertise;
using PuzzleGame.Game.UI;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region Variables

    private GuiManager uiManager;

    #endregion

    #region Methodes

    private void Start()
    {
        HideAndroidSystemUI.DisableNavUI();
        InitUIManager();
    }

    public static void TriggerMenu()
    {
        // Goes through the static instance set by the most recently built NavigationController, so
        // it only works after GuiManager.Init has run.
        UiSystem.NavigationController.ToRootStatic();
    }

    //---------------------------------------------------------------------
    public static void FetchContent()
    {
        // Fetches only when the loaded content is expired, so an ordinary focus change does not
        // trigger a download.
        if (DLC.ContentLoader.IsExpired)
        {
            DLC.ContentLoader.Fetch();
        }
    }
	//---------------------------------------------------------------------
    private void InitUIManager()
    {
        uiManager = gameObject.AddComponent<GuiManager>();
        // Init runs right here, before the new component's own Start, which depends on the
        // navigation controller that Init creates.
        uiManager.Init();
    }
	//---------------------------------------------------------------------
    private void OnApplicationFocus(bool focus)
	{
        if(focus)
		{
           HideAndroidSystemUI.DisableNavUI();
           FetchContent();
		}
	}
	//---------------------------------------------------------------------

    #endregion
}
