/*
 * Runs the timed play round. NextState counts the session down and updates the HUD timer.
 * ScoreBall, OnJunkHit and OnGoal change the score and the combo multiplier, and each of them
 * pushes the new values to FootGameMode's UI manager. On exit, the final score goes to the game
 * mode only if the round ran its full time.
 */
using UnityEngine;
using Core;

class FootPlayState : GamePlayState
{
	public Camera			cameraToActivate = null;
	public Camera			cameraToDeactivate = null;
	public UIRoot			UIroot;

	public float			playSessionTime = 30.0f;
	public int				ballScore = 10;
	public int				maxCombo = 5;
	public int				junkScorePenalty = 50;
	
	private float			m_curTimer = 0;
	private int				m_curScore = 0;
	private int				m_curCombo = 0;
	private int				m_comboMultiplicator = 1;

	private FootGameMode	m_gm;

	internal override void OnEnter()
	{
		base.OnEnter();

		IsPausable = true;

		if (cameraToActivate == false || cameraToDeactivate == false)
		{
			enabled = false;
			Debug.LogError("Unlinked properties");
		}

		// m_gm must be assigned before ResetRound, because ResetRound writes to m_gm.UiManager.
		m_gm = GetComponent<FootGameMode>();

		cameraToActivate.gameObject.SetActive(true);
		ResetRound();
		m_gm.OnPlayStateEnter();
	}
	
	internal override int NextState()
	{
		m_curTimer += Time.deltaTime;

		// When time runs out, the HUD is forced to exactly 0 so it does not show a small negative
		// remainder.
		if (m_curTimer >= playSessionTime)
		{				
			m_gm.UiManager.UpdateTimer(0);
			return 1004;
		}

		m_gm.UiManager.UpdateTimer(playSessionTime - m_curTimer);
		
		return StateId;
	}

	internal override void OnExit()
	{
		base.OnExit();

		m_gm.OnPlayStateExit();

		if (cameraToDeactivate != null)
			cameraToDeactivate.gameObject.SetActive(false);

		// If the state is left before playSessionTime has passed, the score is not recorded.
		if (m_curTimer >= playSessionTime)
			m_gm.SetScore(m_curScore);
	}	
	
	/// <summary>
	/// Only an object tagged "Ball" reaching the goal breaks the combo and drops the multiplier
	/// back to 1.
	/// </summary>
	public void OnGoal(GameObject _other)
	{
		if (_other.tag.Equals("Ball"))
		{
			m_curCombo = 0;
			m_comboMultiplicator = 1;
			m_gm.UiManager.UpdateComboLabel(m_comboMultiplicator);
		}
	}

	internal void ScoreBall(GameObject bullet)
	{
		// Points use the multiplier from before this hit, and the multiplier is raised afterwards.
		// Example with ballScore 10 and maxCombo 5: successive saves give 10, 20, 30, 40, 50, 50
		// and so on.
		m_curScore += ballScore * m_comboMultiplicator;
		Vector3 initialPos = cameraToActivate.WorldToViewportPoint(m_gm.goalKeeper.transform.position + Vector3.up);
		// Converts the viewport point above the goalkeeper into UI units. x is scaled by aspect
		// times manualHeight and y by manualHeight, and 100 is added to y to lift the floating
		// text above the goalkeeper.
		Vector3 pos = new Vector3(initialPos.x * cameraToActivate.aspect * UIroot.manualHeight, initialPos.y * UIroot.manualHeight + 100, 0);
		m_gm.UiManager.DisplayFloatingText(ballScore * m_comboMultiplicator, pos);
		
		if (m_comboMultiplicator < maxCombo)
			m_comboMultiplicator++;

		m_gm.UiManager.UpdateScore(m_curScore);
		m_gm.UiManager.UpdateComboLabel(m_comboMultiplicator);

		int fxIndex = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Stop");
	}

	internal void OnJunkHit(GameObject bullet)
	{
		// The score is clamped at zero. Example: a score of 30 with a penalty of 50 becomes 0, yet
		// the floating text below still shows -50.
		m_curScore -= junkScorePenalty;
		if (m_curScore < 0)
			m_curScore = 0;
		
		m_curCombo = 0;
		m_comboMultiplicator = 1;

		if (cameraToActivate != null)
		{
			CameraShaker shaker = cameraToActivate.GetComponent<CameraShaker>();
			shaker.DoShake(0.1f, 0.2f);
		}

		m_gm.UiManager.UpdateScore(m_curScore);
		m_gm.UiManager.UpdateComboLabel(m_comboMultiplicator);

		int fxIndex = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", false, m_gm.goalKeeper.transform.position + Vector3.forward);

		Vector3 pos = cameraToActivate.WorldToViewportPoint(m_gm.goalKeeper.transform.position + Vector3.up);
		Vector3 goalKeeperPos = new Vector3(pos.x * cameraToActivate.aspect * UIroot.manualHeight, pos.y * UIroot.manualHeight + 100, 0);
		m_gm.UiManager.DisplayFloatingText(-junkScorePenalty, goalKeeperPos);
	}

	internal void ResetRound()
	{
		m_curScore = 0;
		m_curCombo = 0;
		m_comboMultiplicator = 1;
		m_curTimer = 0;

		m_gm.UiManager.UpdateScore(m_curScore);
		m_gm.UiManager.UpdateComboLabel(m_comboMultiplicator);
	}

	public void OnReplayButtonPressed()
	{
		Singleton<GameServices>.Instance.SceneService.LoadGameMode("FootGameMode");
	}
}
