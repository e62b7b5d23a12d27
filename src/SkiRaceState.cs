/*
 * Race gameplay state. On enter it resets the finish flag, tells the current ski game mode's
 * player vehicle to start running, activates the race camera and subscribes to the static
 * Vehicle.EndingReached event. When the vehicle crosses the ending line, the handler sets the flag
 * and the next NextState call moves on. OnExit hides the other camera and unsubscribes before the
 * base exit runs.
 */
using UnityEngine;
using Core;

class SkiRaceState : GamePlayState 
{
    SkiGameMode m_gameMode = null;

    public Camera cameraToActivate;
    public Camera cameraToDeactivate;
    
    /// <summary>
    /// Set only by HandleOnEnding and cleared on each enter, so a finish from an earlier run does
    /// not carry over.
    /// </summary>
    bool m_hasReachedEnd = false;
    
   #region Variables and Public Functions
    // Public Functions
	public SkiRaceState():base() 
    {
    }
    
    #endregion
	
	internal override void OnEnter()
	{
        Debug.Log ("Enter Ski");
        base.OnEnter();
		
		m_hasReachedEnd = false;
		IsPausable = true;
		
		if(cameraToActivate && cameraToDeactivate)
		{
			//OK
		}
		else
		{
			//We're in deep sh*t
			this.enabled = false;
			Debug.LogError("Unlinked properties");
		}
		
		// Found through the scene service, while the outro and result states use GetComponent on
		// their own object.
		m_gameMode = Singleton<GameServices>.Instance.SceneService.GetCurrentMode<SkiGameMode>();
		if(m_gameMode != null)
		{
			if(m_gameMode.playerVehicle != null)
			{
				m_gameMode.playerVehicle.StartRunning();
			}
		}
		
		if(cameraToActivate != null)
			cameraToActivate.gameObject.SetActive(true);

        // The event is static, so OnExit must remove this handler; otherwise later finishes would
        // still reach this instance.
        Vehicle.EndingReached += HandleOnEnding;
	}

    void HandleOnEnding ()
    {
        m_hasReachedEnd = true;
    }
    
    internal override int NextState()
    {
		// 1004 is the outro's state id; the race state keeps returning its own id until the finish
		// line is crossed.
		if(m_hasReachedEnd)
        {
			return 1004;
        }
        return StateId;
    }
	
	internal override void OnExit()
	{
		if(cameraToDeactivate != null)
			cameraToDeactivate.gameObject.SetActive(false);

        Vehicle.EndingReached -= HandleOnEnding;
		base.OnExit();
	}
}
