/*
 * Coordinates the in-game HUD. ShowPanel activates at most one main panel, then sets the shared
 * overlays from that panel's HUDPanel flags. Pause and resume go through GameMode, and resume
 * brings back the panel shown before the pause. Quit and Restart queue a callback in
 * onGameCustomExit and open a yes/no box; only Yes runs it, which unloads the current GameMode and
 * loads another mode through the scene service. MotionTracker out-of-bounds events are received
 * from Awake until OnDestroy.
 */
using UnityEngine;

using Core;

public class HUDManager : MonoBehaviour
{
	public GameObject HUDPanel;			//Ingame UI
	public GameObject TutorialPanel;	//Tutorial UI
	public GameObject CalibrationPanel;	//Calibration UI
	public GameObject IntroPanel;		//Intro storyboard/video
	public GameObject PausePanel;		//Pause UI
	public GameObject OutroPanel;		//Outro storyboard/video
	
	public GameObject ResultPanel;		//result panel
	
	public GameObject OverlayFeedbackPanel;
	public GameObject RatingPanel;				//feedback page rating system
	public GameObject CommonPanel;
	
	public GameObject MuteButton;		//Mute button can be instanciated during the game
	public GameObject MenuButton;		//Going back to settings menu
	
	public GameObject CameraPreview;	//camera preview

	public UILabel ScoreLabel;			//Score
	public UILabel TimerLabel;			//Timer
	public UISprite[] Hps;				//Used for Lives Hp
	
	public delegate void OnGameCustomExit();
	
	private GameMode gameModeCurrent;
	
    private bool m_continue = false;
	
	private OnGameCustomExit onGameCustomExit;
	
	GameObject previousPanel;

	/// <summary>
	/// Reading Continue consumes the flag. It returns whether RequestContinue was called since the
	/// last read, then resets the flag to false, so only one reader sees each request.
	/// </summary>
	public bool Continue
	{
        get
        {

			bool c = m_continue;
			m_continue = false;
			return c;
        }
		
		protected set
		{
		}
	}
	
	
	#region Flow Methods
	
	void Awake()
	{
		// This stays null when the scene has no GameMode. Pause, Resume and LoadGameScene check it
		// before using it.
		gameModeCurrent = FindObjectOfType(typeof(GameMode)) as GameMode;
		
		ShowPanel(null);
		SetOverlayVisible(true);
		
		// This is a static event. The matching removal in OnDestroy stops a destroyed manager from
		// being called.
		MotionTracker.OnOutOfBoundsHandler += OnOutOfBounds;
	}
	
	void Start()
	{
	}
	
	void OnDestroy()
	{
        MotionTracker.OnOutOfBoundsHandler -= OnOutOfBounds;
	}

	void Update()
	{
		if (Application.platform == RuntimePlatform.Android )
		{
			// The back key toggles pause only while no loading is in progress.
			if (!LoadingMgr.IsLoadingInProgress)
			{
				if (Input.GetKeyDown (KeyCode.Escape))
				{
					TogglePause();
				}
			}
		}
	}
	
	#endregion  
	
	
	
	
	#region Toggle methods
	
	public void TogglePause()
	{
		// Nothing happens unless a GameMode exists and its current state is pausable. Whether the
		// pause panel is active decides between pausing and resuming.
		if(gameModeCurrent && gameModeCurrent.GetCurrentState().IsPausable)
		{
			if(!PausePanel.activeInHierarchy)
			{
				Pause();
			}
			else
			{
				Resume();
			}
		}
	}
	
	void Pause()
	{
		
		if(gameModeCurrent)
		{
			// ShowPanel(null) hides every main panel but leaves previousPanel unchanged, so Resume
			// can show it again.
			ShowPanel(null);
			
		    if(PausePanel !=null)
			{
				PausePanel.SetActive(true);
			}
			
			gameModeCurrent.PauseGame();
		}
	}
	
	void GoToCalibration()
	{
	}
	
	void Resume()
	{
		
		if(gameModeCurrent)
		{
			ShowPanel(previousPanel);
			
			gameModeCurrent.ResumeGame();
		}
	}
	
	
	#endregion
	

	#region GoTo
	
	/// <summary>
	/// Always hides the main panels and the menu button. When m is true, it also hides the camera
	/// preview, the feedback overlay and the common panel.
	/// </summary>
	internal void SetOverlayVisible(bool m)
	{
		ShowPanel(null);
		
		if(MenuButton) {
			MenuButton.SetActive(false);
		}
		if(m && CameraPreview) {
			CameraPreview.SetActive(false);
		}
		if(m && OverlayFeedbackPanel) {
			OverlayFeedbackPanel.SetActive(false);
		}
		if(m && CommonPanel) {
			CommonPanel.SetActive(false);
		}
		
	}
	
	internal void ShowPanel(GameObject newPanel)
	{
		// Only a non-null panel other than the pause panel is remembered as the one Resume returns to.
		if(null != newPanel && newPanel != PausePanel)
		{
			previousPanel = newPanel;
		}
		
		
		if(HUDPanel) {
			HUDPanel.SetActive(newPanel == HUDPanel);
		}
		
		if(CalibrationPanel) {
			CalibrationPanel.SetActive(newPanel == CalibrationPanel);
		}
		
		if(PausePanel) {
			PausePanel.SetActive(newPanel == PausePanel);
		}
		
		if(ResultPanel) {
			ResultPanel.SetActive(newPanel == ResultPanel);
		}
		
		if(RatingPanel) {
			RatingPanel.SetActive(newPanel == RatingPanel);
		}
		
		if(IntroPanel) {
			IntroPanel.SetActive(newPanel == IntroPanel);
		}
		
		if(OutroPanel) {
			OutroPanel.SetActive(newPanel == OutroPanel);
		}
		
		if(TutorialPanel) {
			TutorialPanel.SetActive(newPanel == TutorialPanel);
		}
		
		bool needMenuButton = 		false;
		bool needMuteButton = 		false;
		bool needCameraPreview = 	false;
		bool needOverlayFeedbacks = false;
		bool needCommonPanel = 		false;
		
		// Overlays default to hidden. They appear only if the new panel has a HUDPanel component
		// that asks for them, and that component can also name a sound to play.
		if(newPanel != null)
		{
			HUDPanel hud = newPanel.GetComponent<HUDPanel>();
			if(hud != null)
			{
				needMenuButton = 		hud.needMenuButton;
				needMuteButton = 		hud.needMuteButton;
				needCameraPreview = 	hud.needCameraPreview;
				needOverlayFeedbacks = 	hud.needOverlayFeedbacks;
				needCommonPanel = 		hud.needCommonPanel;

				if(! string.IsNullOrEmpty(hud.onEnableSound))
				{
					PlaySound(hud.onEnableSound);
				}
			}			
		}
		
		if(CameraPreview) 			{ CameraPreview.SetActive(needCameraPreview); }
		if(MenuButton) 				{ MenuButton.SetActive(needMenuButton); }
		if(MuteButton)				{ MuteButton.SetActive(needMuteButton); }
		if(OverlayFeedbackPanel)	{ OverlayFeedbackPanel.SetActive(needOverlayFeedbacks); }
		if(CommonPanel)				{ CommonPanel.SetActive(needCommonPanel); }
	}
	
	void Quit()
	{
		// The exit action is queued and runs only if the player answers Yes in the confirmation
		// box.
		onGameCustomExit += ExitToQuit;
		AskGameExitConfirmation();
	}
	
	void ExitToQuit()
	{
		if(null != onGameCustomExit)
		{
			// The handler removes itself so that a later confirmation does not run this exit
			// again.
			onGameCustomExit -= ExitToQuit;
		}
		
		Singleton<GameServices>.Instance.musicPlayer.StopAll();
		
		LoadGameScene("MenuGameMode");
	}
	
	void Restart()
	{
		onGameCustomExit += ExitToRestart;
		AskGameExitConfirmation();
	}
	
	void ExitToRestart()
	{
		if(null != onGameCustomExit)
		{
			onGameCustomExit -= ExitToRestart;
		}
		
		// A restart reloads whichever mode the scene service reports as current.
		LoadGameScene(Singleton<GameServices>.Instance.SceneService.GetCurrentModeName());
	}
	
	internal void LoadGameScene(string a_GameModeToLoad)
	{
		// The current GameMode is unloaded before the scene service loads the requested mode.
		if(gameModeCurrent != null)
		{
			gameModeCurrent.Unload();
		}
		
		Singleton<GameServices>.Instance.SceneService.LoadGameMode(a_GameModeToLoad);
	}
	
	public void GoToGameMode(string a_GameModeToLoad)
	{
		LoadGameScene(a_GameModeToLoad);
	}
	
	#endregion
	
	
	#region Confirmation Screen
	
	void AskGameExitConfirmation()
	{
		MessageBoxData Data = new MessageBoxData();
		
		Data.Type = MessageBoxType.MBT_YesNo;
		Data.MessageBoxText = "HUD_EXIT_CONFIRMATION";
		
		MessageBox.DisplayMessageBox(Data);
		
		// OnExitResult unsubscribes itself after handling the answer, so each confirmation is
		// handled once.
		MessageBox.OnMessageBoxResult += OnExitResult;
	}
	
	void OnExitResult(MessageBoxResult Result)
	{		
		if (Result == MessageBoxResult.MBR_Yes)
		{
			if(onGameCustomExit != null)
			{
				onGameCustomExit();
			}
		}
		else
		{
			// Any answer other than Yes clears every queued exit action.
			onGameCustomExit = null;
		}
		
		MessageBox.OnMessageBoxResult -= OnExitResult;
	}
	
	#endregion

	
	#region Helpers
	
	internal void RequestContinue()
	{
		m_continue =true;
	}
	
	void OnOutOfBounds(MotionTracker.EOutOfBoundType type)
	{
		if(type == MotionTracker.EOutOfBoundType.Idle)
		{
			GoToCalibration();
		}
	}
	
	void OnApplicationPause(bool _Pause)
	{
		// When the app is suspended, both audio and the game are paused. On return, only audio
		// resumes and the pause panel stays up.
		if(_Pause)
		{
			AudioListener.pause = true;
			Pause();
		}	
		else
		{
			AudioListener.pause = false;	
		}
	}

	void OnLifeChange(int hp)
	{
		if (Hps != null)
		{
			// Enables and scales up the first hp sprites, so hp must not be larger than
			// Hps.Length. Sprites at index hp and above are left unchanged.
			for(int i = 0 ; i < hp ; i++)
			{
				if(Hps[i] != null)
				{
					Hps[i].enabled = true;
					TweenScale.Begin(Hps[i].gameObject, 1.0f, Vector3.one);
				}
			}
		}
	}

    public void PlaySound( string SoundName )
    {
        Singleton<GameServices>.Instance.musicPlayer.PlaySound( SoundName );
    }
	#endregion

}
