using UnityEngine;

/// <summary>
/// This holds the back-key state for the whole app in statics and reacts to Escape or Q every
/// frame.
/// </summary>
public class BackButtonHelper : MonoBehaviour 
{
	
	
	/// <summary>
	/// ClOSE_DIALOGBOX, CLOSE_UI_BOX and CLOSE_INTERCEPTOR_PANEL are the dialog states that
	/// SetCurrentState treats as blocking.
	/// </summary>
	public enum BACK_BUTTON_STATE
	{
		NONE,				// no back button event`
		EXIT,				// exit from the game
		LOAD_PREVIOUS_SCENE,// load the previous scene`
		EXIT_FROM_PACKAGE,	// exit from the package screen
		ClOSE_DIALOGBOX,	// close the dialog box
		CLOSE_UI_BOX,		// close the ui popup box
		OPEN_QUIT_DIALOG,	// open the quit dialog 
		CLOSE_QUIT_DIALOG,	// close the dialog box
		CLOSE_INTERCEPTOR_PANEL	// close the interceptor panel
	};
	
	#region public members.
	
	static BackButtonHelper Instance;
	
	// to indicate that the back scene load has been called or not.
	public static bool isBackSceneLoaded = false;
	
	// to store the current state of the back button.
	public static BACK_BUTTON_STATE CurrentState;
	
	// to store the reserve state of the back button.
	public static BACK_BUTTON_STATE ReserveState;
	
	#endregion public members.
	
	#region unity functions.
	
	/*************************************************************************
	 * Function Name 	: Awake
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: unity function called to introduce the object in the life cycle of the game.
	 * ***********************************************************************/
	void Awake()
	{	
		#region singleton
		
		// The first instance survives scene loads. A copy created by loading its scene again is
		// destroyed before it registers.
		if(Instance != null && Instance != this) 
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		Instance = this;
		
		#endregion singleton
	}
	
	/*************************************************************************
	 * Function Name 	: Start
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: unity function called before the first tick.
	 * ***********************************************************************/
	void Start () 
	{
		// Both states start at EXIT, so the back key quits until some screen sets another state.
		isBackSceneLoaded = false;
		CurrentState = BACK_BUTTON_STATE.EXIT;
		ReserveState = BACK_BUTTON_STATE.EXIT;
	}
	
	/*************************************************************************
	 * Function Name 	: Update
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: unity function called every update cycle of the game.
	 * ***********************************************************************/
	void Update () 
	{
		// This uses the same Escape and Q keys as GuiManager.Update, so one press reaches both
		// handlers in the same frame.
		computeBackButtonEvent();
	}
	
	/**************************************************************************
	 * Function Name 	: OnLevelWasLoaded
	 * Parameters 		: level : int
	 * Return Type 		: void
	 * Descriptions		: a unity function called whenever a level is loaded.
	 * ***********************************************************************/
	void OnLevelWasLoaded(int level)
	{
		// Scene index 1 resets to EXIT and clears the flag, and index 2 switches to
		// OPEN_QUIT_DIALOG. Any other index keeps the current state.
		switch(level)
		{
		case 1:
			{	
				isBackSceneLoaded = false;
				CurrentState = BACK_BUTTON_STATE.EXIT;
			}
		break;
			
		case 2: 
		{
			CurrentState = BACK_BUTTON_STATE.OPEN_QUIT_DIALOG;	
		}
		break;
			
		}
	}
	
	#endregion unity functions.
	
	#region moethods
	
	/*************************************************************************
	 * Function Name 	: SetCurrentState
	 * Parameters 		: State : BACK_BUTTON_STATE
	 * Return Type 		: void
	 * Descriptions		: This function is used to set the state of the back button manualy.
	 * ***********************************************************************/
	public static void SetCurrentState(BACK_BUTTON_STATE State)
	{
		// check if the dialog box is not opened and thn only set the new state.
		if(CurrentState != BACK_BUTTON_STATE.ClOSE_DIALOGBOX && CurrentState != BACK_BUTTON_STATE.CLOSE_UI_BOX && CurrentState != BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL)
		{	
			// While a dialog state is current, a new state is not applied. It waits in
			// ReserveState until the dialog closes.
			CurrentState = State;	
		}
		
		// check if the new state is not the close dialog state thn only reserve the state.
		if(State != BACK_BUTTON_STATE.ClOSE_DIALOGBOX && State != BACK_BUTTON_STATE.CLOSE_UI_BOX && State != BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL)
		{
			// Dialog states are never reserved, so ReserveState always holds a non-dialog state to
			// fall back to.
			ReserveState = State;
			
		}
	}
	
	/*************************************************************************
	 * Function Name 	: ExitFromApplication
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: exit from the application.
	 * ***********************************************************************/
	void ExitFromApplication()
	{
		
		Debug.Log("CALLED EXIT");
		
		Application.Quit();
	
	}

	
	void CloseRestorePurhases()
	{
	}
	/*************************************************************************
	 * Function Name 	: CloseDialogBox
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: close the dialog box.
	 * ***********************************************************************/
	void CloseDialogBox()
	{
		// Closing a dialog restores the last non-dialog state requested while it was open.
		CurrentState = ReserveState;
	}
	
	void closePackage()
	{
	}
	
	/*************************************************************************
	 * Function Name 	: computerBackButtonEvent
	 * Parameters 		: none
	 * Return Type 		: void
	 * Descriptions		: internal function used to computer the back button event and trigger the action th object.
	 * ***********************************************************************/
	void computeBackButtonEvent()
	{
		// check if the escape or backspace is pressed on the phone .
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q))
		{
			// check the current state of the back button.
			switch(CurrentState)
			{
				// if current state was the exit.
				case BACK_BUTTON_STATE.EXIT:
				{
					// The EXIT state quits the application outright.
					ExitFromApplication();	
				}
				break;
				
				// if current state is to load the previous state.
				case BACK_BUTTON_STATE.LOAD_PREVIOUS_SCENE:
				{
					LoadPreviousScene();
				}
				break;
				
				// in case of package screen.
				case BACK_BUTTON_STATE.EXIT_FROM_PACKAGE:
				{
					closePackage();
				}
				break;
				
				// close the dialog box.
				case BACK_BUTTON_STATE.ClOSE_DIALOGBOX:
				{
					CloseDialogBox();
				}
				break;
				
				case BACK_BUTTON_STATE.CLOSE_UI_BOX:
				{
					CloseRestorePurhases();
				}
				break;
				
				case BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL:
				{
					
				}
				break;
				
				// in case to show an option to quit the game.
				case BACK_BUTTON_STATE.OPEN_QUIT_DIALOG:
				{
					LoadPreviousScene();
				}
				break;
				
				// in case to close the quit dialog.
				case BACK_BUTTON_STATE.CLOSE_QUIT_DIALOG:
				{
					
				}
				break;
			}
		}
	}
	
	void LoadPreviousScene()
	{
	}
	
	#endregion methods
}
