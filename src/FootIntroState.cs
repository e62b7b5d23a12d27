/*
 * Runs the intro phase of a game mode: a camera animation plays first, then a per-second
 * countdown, then a short start delay before play begins. Each frame NextState advances one timer,
 * and that timer's value decides the phase. OnEnter and OnExit switch cameras and the camera
 * animator on and off, and tell FootGameMode when the intro starts and ends.
 */
using UnityEngine;


class FootIntroState : IntroState
{
	public GameObject			cameraMover = null;
	public Camera				cameraToActivate = null;
	public Camera				cameraToDeactivate = null;
	public float				cameraAnimDelay = 3.0f;
	public float				startAnimDelay = 1.0f;
	public int					countdownDelay = 5;
	
	private int					m_live;
	private float				m_curTimer = 0;
		
	private FootGameMode		m_gm;
	
	/// <summary>
	/// Reads FootGameMode from the same GameObject, so both components must share that object.
	/// </summary>
	internal override void OnEnter()
	{
		base.OnEnter();

		IsPausable = true;

		// The comparisons use UnityEngine.Object's bool conversion, so an unassigned or destroyed
		// reference counts as false.
		if (cameraMover == false || cameraToActivate == false || cameraToDeactivate == false)
		{
			enabled = false;
			Debug.LogError("Unlinked properties");
		}		

		cameraToActivate.gameObject.SetActive(true);
		cameraMover.GetComponent<Animator>().enabled = true;

		ResetVariables();
		m_gm = GetComponent<FootGameMode>();
		m_gm.OnIntroStateEnter();
	}

	internal override int NextState()
	{
		m_curTimer += Time.deltaTime;

		// The finish check runs before the countdown so that no countdown value is sent on the
		// frame the state is left. Example: with delays 3, 5 and 1, the intro ends once the timer
		// passes 9 seconds.
		if (IsIntroFinished() == true)
		{
			return 1002;
		}

		if (IsCountdownActive() == true)
		{
			// The integer cast truncates the remaining seconds. Example with cameraAnimDelay 3 and
			// countdownDelay 5: timer 3.1 gives 5, 4.1 gives 4 and 8.1 gives 0. PlayCountdown
			// fires only when this whole number changes, so it fires once per second.
			if (m_live != (int)(countdownDelay - (m_curTimer - cameraAnimDelay) + 1))
			{
				m_live = (int)(countdownDelay - (m_curTimer - cameraAnimDelay) + 1);
				m_gm.PlayCountdown(m_live);
			}
		}

		return StateId;
	}

	internal override void OnExit()
	{
		base.OnExit();

		if (cameraMover != null && cameraToDeactivate != null)
		{
			Animator anim = cameraMover.GetComponent<Animator>();
			// Rewinds the animator's current state on layer 0 to time zero before disabling it, so
			// the next time it is enabled it starts from the beginning.
			anim.Play(anim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
			anim.enabled = false;
			cameraToDeactivate.gameObject.SetActive(false);
		}

		m_gm.PlayCountdown(-1);
		m_gm.OnIntroStateExit();
	}

	internal bool IsIntroFinished()
	{
		return (m_curTimer > cameraAnimDelay + countdownDelay + startAnimDelay) ? true : false; 
	}

	internal bool IsCountdownActive()
	{
		return (m_curTimer > cameraAnimDelay) ? true : false;
	}

	private void ResetVariables()
	{
		m_curTimer = 0f;
	}
}
