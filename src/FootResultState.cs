using UnityEngine;
using Core;
/// <summary>
/// Runs the result screen. It switches the cameras and the camera animation on, then waits for a
/// flag set by the UI that leads either back to the menu or into a replay. Until a flag is set,
/// base ResultState decides the next state. On exit the animator is rewound and disabled, and
/// FootGameMode is notified.
/// </summary>
public class FootResultState : ResultState
{
	public GameObject				cameraMover = null;
	public Camera					cameraToActivate = null;
	public Camera					cameraToDeactivate = null;

	public Animator					resultPanelAnimator;
	
	private FootGameMode			m_gm;
	private bool					m_replay;
	private bool					m_goToMenu;
	
	internal override void OnEnter()
	{
		base.OnEnter();

		IsPausable = true;

		if (cameraMover == false || cameraToActivate == false || cameraToDeactivate == false)
		{
			enabled = false;
			Debug.LogError("Unlinked properties");
		}

		cameraToActivate.gameObject.SetActive(true);
		cameraMover.GetComponent<Animator>().enabled = true;

		m_gm = GetComponent<FootGameMode>();
		m_gm.OnResultStateEnter();
	}

	internal override int NextState()
	{
		// The menu flag is checked before the replay flag, so it wins if both are set. Each flag
		// is cleared when it is read, so it acts only once. After loading the menu scene this
		// returns -1 rather than a state id.
		if (m_goToMenu == true)
		{
			Singleton<GameServices>.Instance.SceneService.LoadGameMode("MenuGameMode");
			m_goToMenu = false;
			return -1;
		}

		if (m_replay)
		{
			m_replay = false;
			return 1001;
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

		m_gm.OnResultStateExit();
	}

	/// <summary>
	/// The replay flag is only read on the next NextState call, so the state switch happens on the
	/// next update and not inside the button callback.
	/// </summary>
	public void OnPlayAgainButtonPressed()
	{
		m_replay = true;

		// The current track fades out, then its id is replaced by the id of the newly started main
		// music.
		Singleton<GameServices>.Instance.musicPlayer.StopSound(m_gm.musicTrackId, true);
		m_gm.musicTrackId = m_gm.PlayMainMusic(true);
	}

	internal override void DisplayResultPanel()
	{
		// Does nothing when no animator is assigned, because of the Animator's bool conversion.
		if (resultPanelAnimator)
			resultPanelAnimator.SetTrigger("Display");
	}
}
