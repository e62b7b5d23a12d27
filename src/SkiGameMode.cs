/*
 * Keeps score using a flag combo multiplier, ranks the final score against medal thresholds and
 * saves a new best to the profile. It also drives the result, countdown-cue and pause hooks.
 * OnEnter must run first, because it fetches the SkiUIManager that the score and cue methods write
 * to. RefreshScore must run before OnResultStateEnter so that the rank and the high-score flag are
 * set.
 */
using UnityEngine;
using Core;

class SkiGameMode : MSAGameMode
{
    internal override void OnEnter()
    {
        base.OnEnter();
        skiUIManager = GetComponent<SkiUIManager>();
        // Seeds Unity's random generator from elapsed real time multiplied by frames rendered,
        // divided by 1000.
        Random.seed = (int)(Time.realtimeSinceStartup * Time.renderedFrameCount) / 1000;
    }

    internal override int ModeId
    {
        get { return 1; }
    }

    protected override void Update()
    {
        base.Update();
    }

    internal override void OnExit()
    {
        base.OnExit();
    }

    public int bronzeMedalScore = 300;
    public int silverMedalScore = 450;
    public int goldMedalScore = 600;

    public int maxCombo = 5;
	public int comboPerFlag = 1;
	public int pointsPerFlag = 50;
	public int malusPerTree = 20;
	private int flagComboMultiplier = 1;
    private int sessionScore = 0;
    private int newScoreRank = 0;
    private bool isNewHighScore = false;
	
	public UIRoot UIroot;
	public CameraShaker shaker;

	private float savedSpeed;
	private float savedAcceleration;

	private SkiUIManager skiUIManager;

    public Vehicle playerVehicle;

    #region References

    internal SkiUIManager UIManager
    {
        get { return skiUIManager; }
    }

    #endregion

    #region Accessors
    internal int Score
    {
        get { return sessionScore; }
    }
    #endregion

    #region Methods

    #region Main Game Mechanics

    internal void AddCombo(int flagType)
	{
		// flagType is added as it is, so negative values lower the multiplier. The result stays
		// within 1..maxCombo: 4 + 3 with maxCombo 5 gives 5.
		flagComboMultiplier += flagType;
		if (flagComboMultiplier > maxCombo)
		{
			flagComboMultiplier = maxCombo;
		}
		else if(flagComboMultiplier < 1)
		{
			flagComboMultiplier = 1;
		}
		skiUIManager.UpdateComboLabel (flagComboMultiplier);
	}

    internal void AddScore(int modifier)
	{	
		// With 50 points at combo 3, both the floating text and the score get 150. The total is
		// then floored at zero.
		ShowFloatingScore (modifier * flagComboMultiplier);
		sessionScore += modifier * flagComboMultiplier;
        if (sessionScore <= 0)
        { 
            sessionScore = 0; 
        }

		skiUIManager.UpdateScore (sessionScore);
    }
    internal void RefreshScore()
    {
        HandleNewScore();
    }

    private void HandleNewScore()
    {
		// Rank 1 is best. With the default thresholds, 299 gives 4, 300 gives 3, 450 gives 2, and
		// 600 or more gives 1.
		if (sessionScore < bronzeMedalScore)
		{
			newScoreRank=4;
		}
		else if (sessionScore < silverMedalScore)
		{
			newScoreRank=3;
		}
		else if (sessionScore < goldMedalScore)
		{
			newScoreRank=2;
		}
		else
		{
			newScoreRank=1;
		}
		
		GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
		string sceneName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
		
		ScoreRecord prevResults = profile.ModeProfiles[sceneName].Scores;
		// An empty stored score counts as no record. Otherwise the new score must be strictly
		// higher to replace the stored one and be saved.
		if (prevResults.RawScore.Length == 0 || float.Parse(prevResults.RawScore) < sessionScore)
		{
			isNewHighScore=true;
			profile.ModeProfiles[sceneName].Scores = new ScoreRecord(sessionScore.ToString(), newScoreRank);
			Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
		}
		else
		{
			isNewHighScore=false;
		}
    }

    #endregion

    #region Countdown/Animation methods

    public virtual void OnIntroStateEnter()
    {
    }

    public virtual void OnPlayStateEnter()
    {
    }

    public virtual void OnOutroStateEnter()
    {
		int sfxEnd = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_End");
    }

    public virtual void OnResultStateEnter()
    {
		// musicTrackId comes from the base mode.
		Singleton<GameServices>.Instance.musicPlayer.StopSound(musicTrackId, true);
        skiUIManager.UpdateResult(sessionScore, isNewHighScore, newScoreRank);
        // Any rank other than 1 to 3 takes the fourth-place trigger.
        switch (newScoreRank)
		{
			case 1:
				playerVehicle.animator.SetTrigger("First");
				break;
			case 2:
				playerVehicle.animator.SetTrigger("Second");
				break;
			case 3:
				playerVehicle.animator.SetTrigger("Third");
				break;
			default:
				playerVehicle.animator.SetTrigger("Fourth");
				break;
		}
        // The coroutine is started by name, so a method called DelayAndAmbient must exist on this
        // component.
        StartCoroutine("DelayAndAmbient");
	}

    public virtual void OnPauseStateEnter()
    {
    }

    public virtual void OnIntroStateExit()
    { }
    public virtual void OnPlayStateExit()
    {
    }
    public virtual void OnOutroStateExit()
    {
    }
    public virtual void OnResultStateExit()
    { }
    public virtual void OnPauseStateExit()
    {}

	internal void PlayCountdownCue(int countDownValue)
	{
		// Values 0 to 3 have voice cues. Any other value, including -1, only updates the sprite.
		switch (countDownValue)
		{
			case 0:
				int sfxGo = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Go");
				Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Go");
                break;
			case 1:
				int voOne = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_One");
				break;
			case 2:
				Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Two");
				break;
			case 3:
				int voThree = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Three");
				break;
		}
        skiUIManager.UpdateCountdownSprite(countDownValue);
	}

	#endregion

	public override void ResumeGame()
	{
		base.ResumeGame ();
		playerVehicle.fxManager.StartSound();
		playerVehicle.CurrentSpeed = savedSpeed;
		playerVehicle.CurrentAcceleration = savedAcceleration;
	}
	public override void PauseGame()
	{
		// While already paused, the saved values are left alone, so repeated pauses keep the
		// values taken from the running game.
		if (Time.timeScale != 0)
		{
		playerVehicle.fxManager.StopSound();
		savedSpeed = playerVehicle.CurrentSpeed;
		savedAcceleration = playerVehicle.CurrentAcceleration;
        }
		base.PauseGame();
	}
	#endregion

	/// <summary>
	/// Applies the same ranking and saving as the parameterless overload, but to the given score.
	/// </summary>
	private void HandleNewScore(float a_newScore)
	{
		if (a_newScore < bronzeMedalScore)
			newScoreRank=4;
		else if (a_newScore < silverMedalScore)
			newScoreRank=3;
		else if (a_newScore < goldMedalScore)
			newScoreRank=2;
		else
			newScoreRank=1;
		
		GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
		string sceneName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
		
		ScoreRecord prevResults = profile.ModeProfiles[sceneName].Scores;
		if (prevResults.RawScore.Length == 0 || float.Parse(prevResults.RawScore) < a_newScore)
		{
			isNewHighScore=true;
			profile.ModeProfiles[sceneName].Scores = new ScoreRecord(a_newScore.ToString(), newScoreRank);
			Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
		}
		else
		{
			isNewHighScore=false;
		}
	}

	internal void ShowFloatingScore(int _score)
	{
		Vector3 onScreenPos = Camera.main.WorldToViewportPoint(playerVehicle.transform.position + Vector3.up);
		// Converts viewport coordinates to UI units. Viewport (0.5, 0.5) with a 16:9 aspect and
		// manualHeight 720 gives (640, 460), which is 100 units above the player's projected
		// point.
		Vector3 playerScreenPos = new Vector3(onScreenPos.x * Camera.main.aspect * UIroot.manualHeight, onScreenPos.y * UIroot.manualHeight + 100, 0);
		skiUIManager.DisplayFloatingText (_score, playerScreenPos);
	}
}
