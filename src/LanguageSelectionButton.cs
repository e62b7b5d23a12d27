using UnityEngine;

public class LanguageSelectionButton : CarouselButton {
	#region Private Variables
	private string dataString;
	private UISprite flagSprite;
	#endregion
	
	#region Monobehaviors
	protected override void Awake(){
		// Base call first
		base.Awake();
	}
	
	#endregion

	#region Disabled Functions
	/// <summary>
	/// Run when the center of this class is clicked
	/// </summary>
	override protected void CenterButtonClicked() {
		MessageToSend = "SelectLanguage";
		VariableToSend = this.dataString;
	}
	#endregion
	
	#region Internal Functions
	internal void ApplyData(LanguageSelectionButtonData a_inData){
		SetSprite(a_inData.FlagSpriteName);
		this.dataString = a_inData.LanguageName;
	}
	#endregion
}
