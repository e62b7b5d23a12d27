using UnityEngine;

public class GameModeSelectionButton : CarouselButton
{
	#region Monobehaviors
	#endregion
	
	#region Disabled Functions
	/// <summary>
	/// Run when the center of this class is clicked
	/// </summary>
	override protected void CenterButtonClicked()
	{
		MessageToSend = "LoadNextGameMode";
		VariableToSend = FirstLabel.text;
	}
	#endregion
}
