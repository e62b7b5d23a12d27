/*
 * Outro state that runs after the race. On enter it checks its links, activates the outro camera,
 * enables the camera mover's animator, shows the HUD panels and tells the game mode found on this
 * object. NextState holds in this state for waitBeforResultTimer seconds of accumulated frame time
 * before deferring to the base transition. On exit it rewinds and freezes the mover animator,
 * hides the other camera and tells the game mode again. OnExit uses the game mode cached in
 * OnEnter, so it depends on OnEnter having run first.
 */
using UnityEngine;

[System.Serializable]
class SkiOutroState : OutroState {
	public GameObject cameraMover;
	
	public Camera cameraToActivate;
	public Camera cameraToDeactivate;

	/// <summary>
	/// Time counted only inside NextState; Reset zeroes it on each enter, so every outro waits the
	/// full delay again.
	/// </summary>
	private float m_timeSinceEntered = 0.0f;
	public float waitBeforResultTimer = 1.0f;
	
	public SkiOutroState():base() 
	{
	}
	
	private void Reset()
	{
		m_timeSinceEntered = 0.0f;
	}
	
	SkiGameMode m_gameMode = null;
	
	//=========================
	//
	//		Handles State Transition
	//
	//=========================
	internal override void OnEnter()
	{
		base.OnEnter();
		IsPausable = true;
		Reset();
		
		// If any link is missing, the component is disabled and an error is logged.
		if(cameraMover && cameraToActivate && cameraToDeactivate)
		{
			//OK
		}
		else
		{
			//We're in deep sh*t
			this.enabled = false;
			Debug.LogError("Unlinked properties");
		}

		if(HudManager != null)
			HudManager.ShowPanel(HudManager.IntroPanel);
		
		cameraToActivate.gameObject.SetActive(true);
		cameraMover.GetComponent<Animator>().enabled = true;
		
		if(HudManager != null)
			HudManager.ShowPanel(HudManager.OutroPanel);

		// Cached from this GameObject for OnExit, which calls it without looking it up again.
		m_gameMode = GetComponent<SkiGameMode>();		
		m_gameMode.OnOutroStateEnter();
	}
	
	internal override int NextState() 
	{
		// With the 1.0 default and 0.016 seconds per frame, 63 calls return StateId (time reaches
		// 0.992 before the 63rd adds), and the 64th defers to the base.
		if(m_timeSinceEntered < waitBeforResultTimer)
		{
			m_timeSinceEntered += Time.deltaTime;
			return StateId;
		}
		else
		{
			return base.NextState();
		}
	}
	
	internal override void OnExit()
	{
		base.OnExit();
		
		if(cameraMover != null)
		{
			if(cameraToDeactivate != null)
			{
				//Disable the current animator on the camera mover so it doesn't jump.
				Animator cameraMoverAnimator = cameraMover.GetComponent<Animator>();
				// Restarts layer 0's current state at normalized time 0 before the animator is
				// switched off.
				cameraMoverAnimator.Play(cameraMoverAnimator.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0.0f);
				cameraMoverAnimator.enabled = false;
				
				cameraToDeactivate.gameObject.SetActive(false);
			}
		}
		
		m_gameMode.OnOutroStateExit();
	}
}
