/*
 * Result state. On enter it checks its links, activates the result camera, enables the camera
 * mover's animator, refreshes the score and notifies the game mode found on this object. NextState
 * loads the menu mode and returns -1 when m_exitGame is set, and otherwise defers to the base. On
 * exit it rewinds and freezes the mover animator and hides the other camera. The play-again
 * handler reloads the ski mode directly, and DisplayResultPanel fires the result animator's
 * "Display" trigger if one is linked.
 */
using UnityEngine;
using Core;

[System.Serializable]
public class SkiResultState : ResultState {
	public GameObject cameraMover;
	
	public Camera cameraToActivate;
	public Camera cameraToDeactivate;
	
	public Animator resultPanelAnimator;
	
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
		
		cameraToActivate.gameObject.SetActive(true);
		
		cameraMover.GetComponent<Animator>().enabled = true;

		// Cached for OnExit, which calls OnResultStateExit without looking it up again.
		m_gameMode = GetComponent<SkiGameMode>();
		m_gameMode.RefreshScore();
		m_gameMode.OnResultStateEnter();
	}
	
	bool m_exitGame = false;
	internal override int NextState() 
	{
		if(m_exitGame)
		{
			Singleton<GameServices>.Instance.SceneService.LoadGameMode("MenuGameMode");
			// Cleared right after the load request, so one set flag requests the menu load only
			// once.
			m_exitGame = false;

			return -1;
        }
        return base.NextState();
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
		
		m_gameMode.OnResultStateExit();
	}
	
	public void OnPlayAgainButtonPressed()
	{
		Singleton<GameServices>.Instance.SceneService.LoadGameMode("SkiGameMode");
	}
	
	internal override void DisplayResultPanel()
	{
		if(resultPanelAnimator != null)
		{
			resultPanelAnimator.SetTrigger("Display");
		}
	}
}
