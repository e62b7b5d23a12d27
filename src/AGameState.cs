using UnityEngine;

/// <summary>
/// A state of a game mode, held as a component on the mode's object. Ids: 1000 main menu, 1001
/// intro, 1002 play, 1003 pause, 1004 outro, 1005 result, 1011 tutorial, 1012 transition.
/// </summary>
public abstract class AGameState : MonoBehaviour
{
	/// <summary>
	/// The state some states hand over to; set in the scene.
	/// </summary>
	public AGameState OutState;

	/// <summary>
	/// Whether HUDManager may pause the game during this state.
	/// </summary>
	internal bool IsPausable;

	private HUDManager hudManager;

	internal virtual int StateId
	{
		get
		{
			return 0;
		}
	}

	protected internal HUDManager HudManager
	{
		get
		{
			if (hudManager == null)
			{
				hudManager = FindObjectOfType(typeof(HUDManager)) as HUDManager;
			}
			return hudManager;
		}
	}

	internal virtual void OnEnter()
	{
	}

	/// <summary>
	/// Returns the id of the state to run next; the own id stays, -1 stops the mode.
	/// </summary>
	internal virtual int NextState()
	{
		return StateId;
	}

	internal virtual void OnExit()
	{
	}
}
