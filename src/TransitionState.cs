/*
 * Game state with id 1012. It moves to OutState when one is set and otherwise returns its own id.
 */
using UnityEngine;

internal class TransitionState : AGameState
{
	public TransitionState()
	{
	}

	internal override int StateId
	{
		get
		{
			return 1012;
		}
	}

	internal override void  OnEnter()
	{
		base.OnEnter();
	}

	internal override int  NextState()
	{
		if(OutState != null)
		{
			return OutState.StateId;
		}
		else
		{
			return StateId;
		}
		
	}

	internal override void  OnExit()
	{
		base.OnExit();
	}
};
