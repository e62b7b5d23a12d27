/*
 * Drives the football mode through its intro, play, outro and result states. The state callbacks
 * reset and re-enable the keeper, start and stop the ball manager, and play the end and result
 * feedback. Deflections and junk hits reported by FootGoalKeeperMotor are forwarded to the current
 * FootPlayState. SetScore ranks a score into a medal from 1 (best) to 4 and records a new high
 * score in the player profile. ShowResult and the outro animation use the medal from the last
 * SetScore.
 */
using UnityEngine;
using Core;

class FootGameMode : MSAGameMode, IStateManager
{
    private int m_score;
    private int m_medal;
    private FootUIManager m_uiManager;
    private bool m_isNewHighScore;

    public int bronzeMedalScore 							= 300;
    public int silverMedalScore 							= 450;
    public int goldMedalScore 								= 600;
    public FootBallManager ballManager;
    public FootGoalKeeperMotor goalKeeper;

    // -------------------------------------------------------------------
    // Intermediate functions (can be function group or state function)
    // -------------------------------------------------------------------

    override internal int ModeId
    {
        get
        {
            return 3482;
        }
    }

    internal int Score
    {
        get
        {
            return m_score;
        }
    }

    internal FootUIManager UiManager
    {
        get
        {
            return m_uiManager;
        }
    }

    override internal void OnEnter()
    {
        base.OnEnter();
        // The UI manager is looked up on entry, so PlayCountdown, ShowResult and UpdateScore
        // depend on OnEnter having run.
        m_uiManager                                  = GetComponent<FootUIManager>();
    }

    protected override void Update()
    {
        base.Update();
    }

    override internal void OnExit()
    {
        base.OnExit();
    }

    public virtual void OnIntroStateEnter()
    {
        goalKeeper.ResetKeeper();
    }

    public virtual void OnPlayStateEnter()
    {
        this.ballManager.enabled = true;
    }

    public virtual void OnOutroStateEnter()
    {
        Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_End");
        goalKeeper.PlayPhaseAnimation(m_medal);
    }

    public virtual void OnResultStateEnter()
    {
        ShowResult();
    }

    public virtual void OnPauseStateEnter()
    {
    }

    public virtual void OnIntroStateExit()
    {
        // Leaving the intro restarts the kick timer and re-allows shooting before play begins.
        this.ballManager.ResetState();
    }

    public virtual void OnPlayStateExit()
    {
        // StopShooting cancels a kick whose animation is still running, and disabling the manager
        // stops Update from sending new Fire triggers.
        this.ballManager.StopShooting();
        this.ballManager.enabled = false;
    }

    public virtual void OnOutroStateExit()
    {
    }

    public virtual void OnResultStateExit()
    {
    }

    public virtual void OnPauseStateExit()
    {
    }

    // -------------------------------------------------------------------
    // Any functions that needs to be boud using protocols can be placed
    // in callback section, if this is not the case, you should
    // change it to public in this section ...
    // -------------------------------------------------------------------
    internal void OnBallDeflected(GameObject bullet)
    {
        ((FootPlayState)GetCurrentState()).ScoreBall(bullet);
    }

    /// <summary>
    /// Like OnBallDeflected, this works only while the current state is a FootPlayState; in any
    /// other state the cast or the call fails.
    /// </summary>
    internal void OnJunkHit(GameObject bullet)
    {
        ((FootPlayState)GetCurrentState()).OnJunkHit(bullet);
    }

    internal void PlayCountdown(int _timeRemaining)
    {
        // 0 plays the go sound and voice, and 1 to 3 play their voices. Any other value is silent
        // but still reaches the UI, where -1 hides the countdown.
        switch (_timeRemaining)
        {
            case 0:
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Go");
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Go");
                break;
            case 1:
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_One");
                break;
            case 2:
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Two");
                break;
            case 3:
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Three");
                break;
        }

        m_uiManager.ShowCountdown(_timeRemaining);
    }

    internal void ShowResult()
    {
        // The mode's music track stops before the fanfare for the medal: 1 first, 2 and 3 share
        // one, 4 last. Each case also schedules a voice method two seconds later.
        Singleton<GameServices>.Instance.musicPlayer.StopSound(musicTrackId, true);

        switch (m_medal)
        {
            case 1:
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_First", false, true);
                Invoke("PlayFirstVO", 2);
                break;
            case 2:
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);
                Invoke("PlaySecondVO", 2);
                break;
            case 3:
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);
                Invoke("PlayThirdVO", 2);
                break;
            case 4:
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Fourth", false, true);
                Invoke("PlayFourthVO", 2);
                break;
        }

        // The high score flag and medal passed here were set by the last SetScore.
        m_uiManager.UpdateResult(m_score, m_isNewHighScore, m_medal);
        Coroutine play = StartCoroutine("DelayAndAmbient");

    }

    protected void PlayFirstVO()
    {
    }

    protected void PlaySecondVO()
    {
    }

    protected void PlayThirdVO()
    {
    }

    protected void PlayFourthVO()
    {
    }

    /// <summary>
    /// Only refreshes the label; the stored score changes only through SetScore.
    /// </summary>
    internal void UpdateScore(int _score)
    {
        this.m_uiManager.UpdateScore(_score);
    }

    // -------------------------------------------------------------------
    // Local functions (function that are used only in the state have to
    // be placed in this section and have to be private) :
    //   - separation should make easier organisation
    //   - we should use function group for require usage within GameState
    // -------------------------------------------------------------------
    public void SetScore(int a_score)
    {
        // The medal and high score check read the argument, not m_score, so running them before
        // the field is set is fine.
        HandleNewScore(a_score);
        m_score = a_score;
    }

    private void HandleNewScore(float a_newScore)
    {
        // Thresholds are lower bounds: with the defaults 300, 450 and 600, a score of 449 gets
        // medal 3 and exactly 450 gets medal 2.
        if (a_newScore < this.bronzeMedalScore)
        {
            this.m_medal = 4;
        }
        else if (a_newScore < this.silverMedalScore)
        {
            this.m_medal = 3;
        }
        else if (a_newScore < this.goldMedalScore)
        {
            this.m_medal = 2;
        }
        else
        {
            this.m_medal = 1;
        }

        GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
        string modeName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
        ScoreRecord record = profile.ModeProfiles[modeName].Scores;
        // An empty stored score counts as no record, and an equal score is not a new high score.
        // Example: with 500 stored, a new 520 replaces the record with 520 and the new medal, then
        // saves the profile.
        if (record.RawScore.Length == 0 || float.Parse(record.RawScore) < a_newScore)
        {
            this.m_isNewHighScore                               = true;
            profile.ModeProfiles[modeName].Scores            = new ScoreRecord(a_newScore.ToString(), m_medal);
            Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
        }
        else
        {
            this.m_isNewHighScore                               = false;
        }

    }
}
