/*
 * Game state with id 1011 that shows the tutorial panel on entry. It moves on once
 * HudManager.Continue reads true, or immediately if the tutorial was already passed or there is no
 * tutorial panel.
 */
using UnityEngine;

internal class TutorialState : AGameState
{
	public TutorialState()
	{
	}

	internal override int StateId
	{
		get
		{
			return 1011;
		}
	}
	
	internal override void  OnEnter()
	{
		base.OnEnter();
		
		if(HudManager)
		{
			HudManager.ShowPanel(HudManager.TutorialPanel);
		}
		
	}
	
	/// <summary>
	/// Static, so once passed, the tutorial is skipped by every later TutorialState while the app
	/// runs.
	/// </summary>
	private static bool tutorialPassed = false;
	
	internal override int  NextState()
	{
		if(tutorialPassed || (HudManager && HudManager.TutorialPanel == null)) 
		{
			if(OutState != null)
			{
				return OutState.StateId;
			}
			else
			{
				return 1000;
			}
		}  
		
		if(HudManager)
		{
			// Reading Continue clears the flag, so each continue request is used up by one check.
			if( HudManager.Continue )//if true we go to the game
			{
				if(OutState != null)
				{
					tutorialPassed = true;
					
					return OutState.StateId;
				}
				else
				{
					tutorialPassed = true;
					
					return 1001;
				}
			}
		}
		
		return 1002;
	}
	
	internal override void  OnExit()
	{
		base.OnExit();
	}
};
