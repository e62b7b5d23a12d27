/*
 * Quit prompt panel: No goes back through MenuRoot, and Yes quits the application.
 */
using UnityEngine;

public class QuitPanel : BasePanel {
	
	void NoPushed()
	{
		if( MenuRootInstance != null )
		{
			MenuRootInstance.GoBack();
		}
	}

	void YesPushed()
	{
		if( MenuRootInstance != null )
		{
			MenuRootInstance.QuitApplication();
		}
	}

}
