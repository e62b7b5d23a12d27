using UnityEngine;
using System.Collections;
using Core;

abstract class MSAGameMode : GameMode
{
    // Music
    public bool playMusic;
    
    /// <summary>
    /// True to lock the screen sleep timeout to SleepTimeout.NeverSleep. 
    /// If the motion skeleton is used, the iOS devices don't allow any inactivity.
    /// Set this parameter accordingly in the derived class.
    /// </summary>
    public bool useMotionSkeleton;

    protected MSAGameMode()
    {
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        if (playMusic)
        {
            musicTrackId = PlayMainMusic(false);
        }

        if (useMotionSkeleton)
        {
            // NeverSleep stops the screen from dimming while this mode is active.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    internal override void OnExit()
    {
        // OnExit stops all music, not only the track started by this mode.
        GameServices.Instance.musicPlayer.StopAll();
        base.OnExit();
    }


    public override void PauseGame()
    {
        // Already paused; avoids entering the pause twice.
        if (Time.timeScale == 0)
        {
            return;
        }
        base.PauseGame();
    }


    
    internal int PlayMainMusic(bool fade)
    {
        // Picks one of the two main tracks with equal chance; the upper bound 2 is exclusive.
        if (Random.Range(0, 2) == 1)
        {
            return GameServices.Instance.musicPlayer.PlayWithFade("MUS_Main_1", true, fade);
        }
        return GameServices.Instance.musicPlayer.PlayWithFade("MUS_Main_2", true, fade);
    }

    protected IEnumerator DelayAndAmbient()
    {
        yield return new WaitForSeconds(2f);
        // The ambient track replaces musicTrackId after a 2 second delay.
        musicTrackId = GameServices.Instance.musicPlayer.PlayWithFade("MUS_Ambient", true, true);
        yield return 0;
        yield break;
    }

    // Id of the playing music track.
    internal int musicTrackId;
}
