/*
 * Panel that handles the TriggerContinue message by asking the menu root, when one is set, to run
 * GoBack.
 */
using UnityEngine;

public class DisclaimerPanel : BasePanel
{
	#region Public Variables
	#endregion

	#region Private Variables
	#endregion

	#region Getters and Setters
	#endregion

	#region Monobehaviors
	#endregion
	
	#region Public Callbacks
	#endregion
	
	#region Internal Callbacks
	void TriggerContinue()
	{
		// A missing or destroyed menu root makes this check fail, so the message is simply not
		// sent.
		if( MenuRootInstance )
			MenuRootInstance.SendMessage("GoBack");
	}
	#endregion
}
