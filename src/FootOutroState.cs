/*
 * Runs the outro phase: it switches the cameras and the camera animation on, waits
 * waitBeforResultTimer seconds, then lets the base OutroState pick the next state. On exit it
 * rewinds and stops the animator and notifies FootGameMode.
 */
using UnityEngine;

class FootOutroState : OutroState
{
	public GameObject		cameraMover = null;
	public Camera			cameraToActivate = null;
	public Camera			cameraToDeactivate = null;
	public float			waitBeforResultTimer = 1.0f;

	private float			m_curTimer;

	private FootGameMode	m_gm;
	
	internal override void OnEnter()
	{
		base.OnEnter();

		IsPausable = true;
		// The timer is reset on every entry, so each outro waits the full delay again.
		Reset();

		if (cameraMover == false || cameraToActivate == false || cameraToDeactivate == false)
		{
			enabled = false;
			Debug.LogError("Unlinked properties");
		}

		if (HudManager != null)
			HudManager.ShowPanel(HudManager.IntroPanel);

		cameraToActivate.gameObject.SetActive(true);
		cameraMover.GetComponent<Animator>().enabled = true;				

		// This panel call comes after the IntroPanel call above, so the OutroPanel request is the
		// later of the two.
		if (HudManager != null)
			HudManager.ShowPanel(HudManager.OutroPanel);
		
		m_gm = GetComponent<FootGameMode>();
		m_gm.OnOutroStateEnter();
	}

	internal override int NextState()
	{
		// Example: with a 1.0 s wait at 60 frames per second, this state keeps itself for about 60
		// frames before base.NextState decides the next state.
		if (m_curTimer < waitBeforResultTimer)
		{
			m_curTimer += Time.deltaTime;
			return StateId;
		}

		return base.NextState();
	}

	internal override void OnExit()
	{
		base.OnExit();

		if (cameraMover != null && cameraToDeactivate != null)
		{
			Animator anim = cameraMover.GetComponent<Animator>();
			anim.Play(anim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
			anim.enabled = false;
			cameraToDeactivate.gameObject.SetActive(false);
		}

		m_gm.OnOutroStateExit();
	}

	private void Reset()
	{
		m_curTimer = 0f;
	}

}
