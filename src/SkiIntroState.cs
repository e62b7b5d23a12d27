/*
 * Plays a camera animation, then a spoken countdown, then starts the race. One timer drives the
 * whole sequence: the countdown begins after cameraAnimDelay. The state asks for 1002 after
 * cameraAnimDelay + countdownDelay + startAnimDelay seconds, which is 3 + 5 + 1 = 9 with the
 * defaults.
 */
using UnityEngine;

class SkiIntroState : IntroState
{
    public GameObject cameraMover;
    public Camera cameraToActivate;
    public Camera cameraToDeactivate;
	public float cameraAnimDelay = 3f;
	public float startAnimDelay = 1f;
    public int countdownDelay = 5;

    int lastCountdown;
    float countdownDelayCurrent = 0f;

    SkiGameMode gameMode;

    internal override void OnEnter()
    {
        base.OnEnter();
        IsPausable = true;

        if (!cameraMover || !cameraToActivate || !cameraToDeactivate)
        {
            this.enabled = false;
            Debug.LogError("Unlinked properties");
        }

        cameraToActivate.gameObject.SetActive(true);
        cameraMover.GetComponent<Animator>().enabled = true;

        ResetVariables();
        gameMode = GetComponent<SkiGameMode>();

        gameMode.OnIntroStateEnter();
    }

    internal override int NextState()
    {
        countdownDelayCurrent += Time.deltaTime;
        if (IsIntroFinished())
            return 1002;

        // With the defaults, t = 3.1 gives 5, t = 7.5 gives 1 and t = 8.2 gives 0. Each change is
        // sent once as a cue, and 0 also starts the player vehicle's animation.
        if (IsCountdownRunning() && lastCountdown != (int)(countdownDelay - (countdownDelayCurrent - cameraAnimDelay) + 1f))
        {
            lastCountdown = (int)(countdownDelay - (countdownDelayCurrent - cameraAnimDelay) + 1f);
            gameMode.PlayCountdownCue(lastCountdown);
			if (lastCountdown == 0)
			{
				if (gameMode)
				{
					gameMode.playerVehicle.StartAnimation();
				}
			}
        }

        return StateId;
    }

    internal override void OnExit()
    {
        base.OnExit();
        if (cameraMover != null && cameraToDeactivate != null)
        {
            Animator cameraAnim = cameraMover.GetComponent<Animator>();
            // Rewinds the current animator state to its start before disabling the animator, so
            // the camera mover rests at the first frame.
            cameraAnim.Play(cameraAnim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
            cameraAnim.enabled = false;
            cameraToDeactivate.gameObject.SetActive(false);
        }

        // -1 hides the countdown sprite.
        gameMode.PlayCountdownCue(-1);

        gameMode.OnIntroStateExit();
    }

    #region Other methods

    internal bool IsIntroFinished()
    {
        return countdownDelayCurrent > cameraAnimDelay + countdownDelay + startAnimDelay;
    }

    internal bool IsCountdownRunning()
    {
        return countdownDelayCurrent > cameraAnimDelay;
    }

    void ResetVariables()
    {
        countdownDelayCurrent = 0f;
    }

	#endregion
}
