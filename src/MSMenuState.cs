/*
 * Menu state that passes entering, next-state selection and exiting to MainMenuState, and adds
 * CloseApplication to quit the application.
 */
using System;

using UnityEngine;

internal class MSMenuState : MainMenuState
{
	#region Public Variable
	#endregion
	
	#region FSM Override Functions
    internal override void OnEnter()
    {
        base.OnEnter();
    }

    internal override Int32 NextState()
    {
        return (base.NextState());
    }

    internal override void OnExit()
    {
        base.OnExit();
    }

	public void CloseApplication()
	{
		Application.Quit();
	}
	#endregion
}
