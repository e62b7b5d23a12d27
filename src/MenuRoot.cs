/*
 * Drives menu page navigation as a state machine that Update steps each frame. Awake enters
 * Loading, which starts additive loads of every scene in MenusToLoad and pushes the first name
 * onto the page stack. Once LoadingMgr reports the loads are done, Initializing shows the top page
 * and then Idle accepts navigation. MenuPagesLeft is a stack of names resolved to objects
 * registered through AddMenuPageObject. GoToNextPage and GoBack leave Idle for a transition state,
 * and LoadNextPage swaps the pages, either at once in immediate mode or in
 * PageDisappearenceFinished. TransitionFinished returns to Idle. Quit and exit prompts go through
 * MessageBox.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

public class MenuRoot : MonoBehaviour {
	/// <summary>
	/// Callback that OnExitResult runs when the exit prompt gets Yes; any other answer sets it back
	/// to null.
	/// </summary>
	public delegate void OnAppCustomExit();
	public static OnAppCustomExit onAppCustomExit = null;
	public GameObject BackButtonObject;
	public GameObject MuteButtonObject;
	public GameObject ExitButtonObject;
	public GameObject MenuTitleObject;
	
	/// <summary>
	/// EnterLoading loads each name as an additive scene, and the first name becomes the bottom of
	/// the page stack; pages are later found by matching these names against registered object
	/// names.
	/// </summary>
	public string[] MenusToLoad = new string[]{
		"MenuGameModeSelection",
		"MenuCredits",
		"MenuQuit"
	};
	
	public GameObject MenuTitle;

	private BackButton ActivateBackButton;
	
	/// <summary>
	/// Page stack of names whose last entry is the page on screen; a count of one means the root
	/// page, where GoBack does nothing and Android Escape asks to quit.
	/// </summary>
	private List<string>		MenuPagesLeft = new List<string>();
	/// <summary>
	/// Page objects registered through AddMenuPageObject, which FindMenuObject searches by name.
	/// </summary>
	private List<GameObject>	LoadedMenus   = new List<GameObject>();
	/// <summary>
	/// Static, so every MenuRoot and the static CanNavigate share one state.
	/// </summary>
	private static MenuState	mState = MenuState.None;
	
	/// <summary>
	/// PageLoadScheduled keeps Initializing calling LoadNextPage until a page is shown;
	/// PopLastPageOnNextLoad, set on going back, makes the next LoadNextPage pop the top entry
	/// instead of handling the entry below it.
	/// </summary>
	bool				PageLoadScheduled = false,
						PopLastPageOnNextLoad = false;

	
	/// <summary>
	/// Page being left, kept so that immediate mode can hide it later in TransitionFinished or
	/// PageDisappearenceFinished.
	/// </summary>
	GameObject			LastPageBeforeNext;
	private GameObject	AudioListener;		//keeping a ref to it as it may dissapear after a call to LoadLevelAdditive

	/// <summary>
	/// Frames counted since entering Quit.
	/// </summary>
	private int			FrameAfterQuit;

	public static bool CanNavigate
	{
		get
		{
			return mState == MenuState.Idle;
		}
		private set
		{

		}
	}

	/// <summary>
	/// Mirrors the back button component's Activated flag; without that component, reads return
	/// false and writes are dropped. MessageBoxPanel clears it while a box is open.
	/// </summary>
	public bool			ActivateBack
	{
		get
		{
			if( ActivateBackButton )
			{
				return ActivateBackButton.Activated;
			}
			return false;
		}
		set
		{
			if( ActivateBackButton )
			{
				ActivateBackButton.Activated = value;
			}
		}
	}

	/// <summary>
	/// When true, LoadNextPage runs inside the call that starts a transition and the page left is
	/// hidden afterwards; when false, the swap waits for PageDisappearenceFinished.
	/// </summary>
	public bool			_immediateTransition;
	
	private void Awake()
	{
		// The back button and title start hidden; DisplayNeededInfo shows them per page.
		if( BackButtonObject )
		{
			ActivateBackButton			= BackButtonObject.GetComponent< BackButton >();

			BackButtonObject.SetActive( false );
		}
		
		if( MenuTitle )
		{
			MenuTitle.SetActive( false );
		}

		// mState is still None here, so ExitState has nothing to leave.
		SetState( MenuState.Loading );

		AudioListener = GameObject.Find( "AudioListener" );
	}

	// Use this for initialization
	void Start ()
	{		
	
	}

	
	
	void OnDestroy()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		switch( mState )
		{
		case MenuState.Loading:
			UpdateLoading();
			break;
		case MenuState.Initializing:
			UpdateInitializing();
			break;
		case MenuState.Idle:
			UpdateIdle();
			break;
		case MenuState.TransitioningTo:
			UpdateTransitioningTo();
			break;
		case MenuState.TransitioningBack:
			UpdateTransitioningBack();
			break;
		case MenuState.Quit:
			UpdateQuit();
			break;
		}
	}


	/// <summary>
	/// None and Reserved have no enter, update or exit handlers, so Update does nothing in them.
	/// </summary>
	private enum MenuState
	{
		None = 0,
		Loading = 1,
		Initializing = 2,
		TransitioningTo = 3,
		TransitioningBack = 4,
		Idle = 5,
		Quit = 6,
		Reserved = 7,
	}
	
	/// <summary>
	/// Enter runs while mState still holds the old state, and mState changes only if Enter returns
	/// true, which every shown Enter method does.
	/// </summary>
	private void SetState( MenuState NewState )
	{
		ExitState();
		if( EnterState( NewState ) )
		{
			mState = NewState;
		}
	}
	
	private bool EnterState( MenuState NewState )
	{
		bool ret			= false;
		
		switch( NewState )
		{
		case MenuState.Loading:
			ret = EnterLoading();
			break;
		case MenuState.Initializing:
			ret = EnterInitializing();
			break;
		case MenuState.Idle:
			ret = EnterIdle();
			break;
		case MenuState.TransitioningTo:
			ret = EnterTransitioningTo();
			break;
		case MenuState.TransitioningBack:
			ret = EnterTransitioningBack();
			break;
		case MenuState.Quit:
			ret = EnterQuit();
			break;
		}

		return ret;
	}
	
	private void ExitState()
	{
		switch( mState )
		{
		case MenuState.Loading:
			ExitLoading();
			break;
		case MenuState.Initializing:
			ExitInitializing();
			break;
		case MenuState.Idle:
			ExitIdle();
			break;
		case MenuState.TransitioningTo:
			ExitTransitioningTo();
			break;
		case MenuState.TransitioningBack:
			ExitTransitioningBack();
			break;
		case MenuState.Quit:
			ExitQuit();
			break;
		}
	}
		
	/// <summary>
	/// Starts the load without waiting for it; UpdateLoading polls LoadingMgr for completion.
	/// </summary>
	private void LoadMenuLevel( string LevelName )
	{
		Application.LoadLevelAdditiveAsync( LevelName );
	}
	
	public void LaunchGame()
	{
	}
	
	public void GoBack()
	{
		GoBack( false );
	}

	/// <summary>
	/// Acts only while Idle with at least two pages; a panel whose CanGoBack is false gets
	/// ClickedBack instead. Activation picks the confirm sound over the back sound.
	/// </summary>
	public void GoBack( bool Activation )
	{
		if( mState == MenuState.Idle )
		{
			if( MenuPagesLeft.Count > 1 )
			{
				BasePanel CurrentPanel = FindMenuObject( MenuPagesLeft[ MenuPagesLeft.Count - 1 ] ).GetComponent<BasePanel>();
				if( CurrentPanel.CanGoBack )
				{
					if( Activation )
					{
						PlaySound( "SFX_Valid" );
					}
					else
					{
						PlaySound( "SFX_Back" );
					}


					// Leaving the quit page brings back the title, mute and exit objects that
					// GoToQuitQuery hid.
					if( CurrentPanel.name == "MenuQuit" )
					{
						if( MenuTitleObject != null )
						{
							MenuTitleObject.SetActive( true );
						}
						if( MuteButtonObject != null )
						{
							MuteButtonObject.SetActive( true );
						}
						if( ExitButtonObject != null )
						{
							ExitButtonObject.SetActive( true );
						}
					}

					SetState( MenuState.TransitioningBack );
				}
				else
				{
					CurrentPanel.ClickedBack();
				}
			}
		}
	}
	
	//public function allows use downward and up to determine previous page.
	//i.e. PauseMenu goes to Controls should not remove PauseMenu from the page list and back should go to PauseMenu
	public void GoToNextPage( string MenuName )
	{
		if( mState == MenuState.Idle )
		{
			// Pushed before SetState because EnterTransitioningTo, through HideUnneededInfo, reads
			// the new last entry as the next page.
			MenuPagesLeft.Add( MenuName );
	
			SetState( MenuState.TransitioningTo );
			
			if( _immediateTransition )
			{
			    LoadNextPage();
			}
		}
	}

	/// <summary>
	/// In immediate mode the page left is hidden here and, going forward, removed unless it
	/// StaysInStack. This mirrors the non-immediate path in LoadNextPage.
	/// </summary>
	public void TransitionFinished()
	{
		// Read before SetState, which overwrites mState with Idle.
		bool GoingTo = mState == MenuState.TransitioningTo;
		SetState( MenuState.Idle );
	
		if( _immediateTransition )
		{;
		    if( LastPageBeforeNext )
	        {
	            LastPageBeforeNext.SetActive( false );
	            
	            BasePanel panel = LastPageBeforeNext.GetComponent<BasePanel>();
	            if( GoingTo && panel != null && !panel.StaysInStack )
	            {
	                // Drops the page left from the stack: going from B to C in [A, B, C] gives [A,
	                // C], so back from C returns to A.
	                MenuPagesLeft.RemoveAt( MenuPagesLeft.Count - 2 );
	            }
	        }
		}
	}

	protected void PageDisappearenceFinished()
	{		
	    if( _immediateTransition )
		{
            if( LastPageBeforeNext )
	        {
	            LastPageBeforeNext.SetActive( false );
	        }
		}
		
		// In non-immediate mode the page swap waits for this call.
		if( !_immediateTransition )
		{
			LoadNextPage();
		}
	}
	
	public void LoadNextPage()
	{
		// Going back: the top name is popped and its page hidden, so [A, B] leaves A on top; in
		// immediate mode the hiding is left to TransitionFinished or PageDisappearenceFinished.
		if( PopLastPageOnNextLoad )
		{
			LastPageBeforeNext = FindMenuObject( MenuPagesLeft[ MenuPagesLeft.Count - 1 ] );
			
			if( !_immediateTransition )
			{
			    if( LastPageBeforeNext )
	            {
	                LastPageBeforeNext.SetActive( false );
	            }
			}
			
			MenuPagesLeft.RemoveAt( MenuPagesLeft.Count - 1 );
		}
		else
		{
			// Going forward with [A, B]: A is hidden and, unless it StaysInStack, removed, giving
			// [B]; in immediate mode both steps are left to later calls. With a single entry, as
			// at start, nothing is hidden.
			if( MenuPagesLeft.Count > 1 )
			{
				LastPageBeforeNext = FindMenuObject( MenuPagesLeft[ MenuPagesLeft.Count - 2 ] );
				if( !_immediateTransition && LastPageBeforeNext )
				{
				    LastPageBeforeNext.SetActive( false );
					
					BasePanel panel = LastPageBeforeNext.GetComponent<BasePanel>();
					if( panel != null && !panel.StaysInStack )
					{
						MenuPagesLeft.RemoveAt( MenuPagesLeft.Count - 2 );
					}
				}
			}
		}
		
		GameObject NewActiveMenuPage = FindMenuObject( MenuPagesLeft[ MenuPagesLeft.Count - 1 ] );
		if( NewActiveMenuPage )
		{
			NewActiveMenuPage.SetActive( true );

			// The flags are cleared only once the page object exists, so during Initializing a
			// page that is not yet registered is retried every frame.
			PageLoadScheduled		= false;
			PopLastPageOnNextLoad	= false;
			
			DisplayNeededInfo( NewActiveMenuPage );
		}
	}
	

	/// <summary>
	/// Returns the first registered object with exactly that name, or null.
	/// </summary>
	private GameObject FindMenuObject( string MenuName )
	{
		for( int i = 0; i < LoadedMenus.Count; ++i )
		{
			if( LoadedMenus[ i ].name == MenuName )
			{
				return LoadedMenus[ i ];
			}
		}
		
		return null;
	}
	
	public void AddMenuPageObject( GameObject MenuPageObject )
	{
		// Parents the page under this root at zero local offset and rotation on the root's layer,
		// then keeps it inactive until LoadNextPage shows it.
		MenuPageObject.transform.parent        = transform;
		MenuPageObject.transform.localPosition = Vector3.zero;
		MenuPageObject.transform.localRotation = Quaternion.identity;
		MenuPageObject.layer = gameObject.layer;
	
		LoadedMenus.Add( MenuPageObject );
		LoadedMenus[ LoadedMenus.Count - 1 ].SetActive( false );
	}
	
	private void DisplayNeededInfo( GameObject NextPanel )
	{
		if( !BackButtonObject && !MenuTitle )
		{
			return;
		}
		
		BasePanel panel = NextPanel.GetComponent<BasePanel>();
		if( panel ) 
		{
			bool NeedBackButton = panel.NeedBackButton;
			// A title is shown only for a key that is neither empty nor "COMMON_VOID".
			bool NeedTitle 		= panel.TitleLocKey != string.Empty && panel.TitleLocKey != "COMMON_VOID";

			if( NeedBackButton && BackButtonObject )
			{
				// Only a hidden back button gets its label key and an Appear message, so a button
				// already on screen keeps its label.
				if( !BackButtonObject.activeInHierarchy )
				{
					BackButtonObject.SetActive( true );

					ActivateBackButton.SetLocKey( panel.BackButtonLocKey );
					BackButtonObject.SendMessage( "Appear" );
				}
			}
			
			if( NeedTitle && MenuTitle != null )
			{
				MenuTitle.SetActive( true );
				MenuTitle.SendMessage( "SetTitle", panel.TitleLocKey );
				MenuTitle.SendMessage( "Appear" );
			}

		}
	}
	
	/// <summary>
	/// Before the swap, fades out whatever the page being left shows that the next page may not
	/// need.
	/// </summary>
	private void HideUnneededInfo( bool GoingTo )
	{
		if( !BackButtonObject && !MenuTitle )
		{
			return;
		}

		bool NextNeedsBackButton	= false;
		bool CurrentNeedsBackButton	= false;
		bool NeedToHideBackButton	= false;
		bool NeedToHideTitle		= false;
		string NextPageName			= string.Empty;
		// The page on screen is the object tagged "MenuPanel".
		BasePanel CurrentPanel		= GameObject.FindGameObjectWithTag( "MenuPanel" ).GetComponent<BasePanel>();
		BasePanel NextPanel			= null;

		if( !CurrentPanel )
		{
			return;
		}

		NeedToHideTitle				= CurrentPanel.TitleLocKey != string.Empty && CurrentPanel.TitleLocKey != "COMMON_VOID";

		// Going forward, the next page is already the last entry; going back, it is the entry
		// below, and with only one entry there is none, so the method returns.
		if( !GoingTo )
		{
			if( MenuPagesLeft.Count > 1 )
			{
				NextPageName = MenuPagesLeft[ MenuPagesLeft.Count - 2 ];
			}
		}
		else if( GoingTo )
		{
			NextPageName = MenuPagesLeft[ MenuPagesLeft.Count - 1 ];
		}

		if( FindMenuObject( NextPageName ) != null )
		{
			NextPanel = FindMenuObject( NextPageName ).GetComponent<BasePanel>();
		}

		if( !NextPanel )
		{
			return;
		}
		CurrentNeedsBackButton		= CurrentPanel.NeedBackButton;
		NextNeedsBackButton 		= NextPanel.NeedBackButton;
		// The back button disappears only if the current page shows it and the next page differs
		// in need or label; when both match, it stays visible across the swap.
		bool NextPanelDiffers = CurrentNeedsBackButton != NextNeedsBackButton || (CurrentPanel.BackButtonLocKey != NextPanel.BackButtonLocKey);

		if( NextPanelDiffers )
		{
			if( CurrentNeedsBackButton && BackButtonObject )
			{
				BackButtonObject.SendMessage( "Disappear" );
			}
		}
		
		// The title always fades out when the current page has one; DisplayNeededInfo shows the
		// next page's title again.
		if( NeedToHideTitle )
		{
			if( MenuTitle != null )
			{
				MenuTitle.SendMessage( "Disappear" );
			}
		}
	}

	public void PlaySound( string SoundName )
	{
		Singleton<GameServices>.Instance.musicPlayer.PlaySound( SoundName );
	}

	public void LaunchGameJingle()
	{
	}

	/// <summary>
	/// Quits without any prompt; QueryQuit is the prompted path.
	/// </summary>
	public void QuitApplication()
	{
		SetState( MenuState.Quit );
	}

	private void QueryQuit()
	{
		MessageBoxData Data = new MessageBoxData();
		Data.Type = MessageBoxType.MBT_YesNo;
		Data.MessageBoxText = "MENU_QUIT_QUERY";
		MessageBox.DisplayMessageBox( Data );
		// Subscribed after the request; OnQuitResult unsubscribes itself after any answer, and
		// only Yes enters Quit.
		MessageBox.OnMessageBoxResult += OnQuitResult;
	}
		
	private void OnQuitResult( MessageBoxResult Result )
	{
		if( Result == MessageBoxResult.MBR_Yes )
		{
			SetState( MenuState.Quit );
		}

		MessageBox.OnMessageBoxResult -= OnQuitResult;
	}

	private void AskAppExitConfirmation()
	{
		MessageBoxData Data = new MessageBoxData();
		Data.Type = MessageBoxType.MBT_YesNo;
		Data.MessageBoxText = "MENU_EXIT_QUERY";

		MessageBox.DisplayMessageBox( Data );
		MessageBox.OnMessageBoxResult += OnExitResult;
	}

	/// <summary>
	/// Yes runs the custom exit callback if one is set; any other answer clears it. In both cases
	/// the handler unsubscribes.
	/// </summary>
	private void OnExitResult( MessageBoxResult Result )
	{
		if( Result == MessageBoxResult.MBR_Yes )
		{
			if( onAppCustomExit != null )
			{
				onAppCustomExit();
			}
		}
		else
		{
			onAppCustomExit			= null;
		}

		MessageBox.OnMessageBoxResult -= OnExitResult;
	}

	/// <summary>
	/// Hides the title, mute and exit objects, which GoBack restores when leaving "MenuQuit", and
	/// asks the tagged current panel through SendMessage to move to that page.
	/// </summary>
	protected void GoToQuitQuery()
	{
		GameObject PanelQueryQuit = GameObject.FindGameObjectWithTag( "MenuPanel" );
		
		if( MenuTitleObject != null )
		{
			MenuTitleObject.SetActive( false );
		}
		
		if( MuteButtonObject != null )
		{
			MuteButtonObject.SetActive( false );
		}

		if( ExitButtonObject != null )
		{
			ExitButtonObject.SetActive( false );
		}

		if( PanelQueryQuit != null )
		{
			PanelQueryQuit.SendMessage( "GoToNextPage", "MenuQuit" );
		}
	}


	/// <summary>
	/// All loads start in the same frame; only the first name is pushed, and the shared FirstLaunch
	/// flag is cleared.
	/// </summary>
	private bool EnterLoading()
	{
		for( int i = 0; i < MenusToLoad.Length; ++i )
		{
			LoadMenuLevel( MenusToLoad[ i ] );
		}
		
		if( MenusToLoad != null && MenusToLoad.Length > 0 )
		{
			MenuPagesLeft.Add( MenusToLoad[ 0 ] );
		}

		Singleton<GameSettings>.Instance.FirstLaunch = false;
		
		return true;
	}
	
	/// <summary>
	/// Inserts a registered menu just below the top, so the next back returns to it: [A, B] with X
	/// gives [A, X, B]; an empty stack takes it at index 0.
	/// </summary>
	public void InsertMenuInStack( string MenuName )
	{
		if( FindMenuObject( MenuName ) != null )
		{
			int index = MenuPagesLeft.Count - 1;
			if( index < 0 )
			{
				index = 0;
			}

			MenuPagesLeft.Insert( index, MenuName );
		}
	}

	private void UpdateLoading()
	{
		if( !LoadingMgr.IsLoadingInProgress )
		{
			SetState( MenuState.Initializing );
		}
	}

	private void ExitLoading()
	{

	}

	private bool EnterInitializing()
	{
		PageLoadScheduled = true;
	
		return true;
	}
	
	private void UpdateInitializing()
	{
		// Stays here until LoadNextPage clears PageLoadScheduled, then goes to Idle on the
		// following frame.
		if( PageLoadScheduled )
		{
			LoadNextPage();
		}
		else
		{
			SetState( MenuState.Idle );
		}
	}
	
	private void ExitInitializing()
	{
		
	}


	private bool EnterIdle()
	{

		return true;
	}
	
	private void UpdateIdle()
	{
		// On Android, Escape is handled here only on the root page, where it asks to quit.
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				if( MenuPagesLeft.Count <= 1 )
				{
					QueryQuit();
				}
			}
		}
	}

	private void ExitIdle()
	{
		
	}
	
	private bool EnterTransitioningTo()
	{
	    HideUnneededInfo( true );
	
		return true;
	}
	
	private void UpdateTransitioningTo()
	{
		
	}

	private void ExitTransitioningTo()
	{
		
	}
	
	private bool EnterTransitioningBack()
	{
	    HideUnneededInfo( false );
	    
		// The current page, found by its "MenuPanel" tag, gets a GoBack message; in immediate mode
		// LoadNextPage then runs while mState is still Idle.
		GameObject CurrentPage = GameObject.FindGameObjectWithTag( "MenuPanel" );
		CurrentPage.SendMessage( "GoBack" );

		PopLastPageOnNextLoad = true;
		
		if( _immediateTransition )
		{
		    LoadNextPage();
		}
		
		return true;
	}
	
	private void UpdateTransitioningBack()
	{
		
	}
	
	private void ExitTransitioningBack()
	{
		
	}
	
	private bool EnterQuit()
	{
		FrameAfterQuit = 0;
		return true;
	}

	private void UpdateQuit()
	{
		FrameAfterQuit++;

		// Application.Quit is first called on the third Update in Quit, after two frames have
		// passed.
		if( FrameAfterQuit > 2 )
		{
			Application.Quit();
		}
	}

	private void ExitQuit()
	{

	}
}
