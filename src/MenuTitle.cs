/*
 * Fading title element whose SetTitle, reached through SendMessage from MenuRoot, shows a
 * localized key in upper case.
 */
using UnityEngine;

public class MenuTitle : RootElement {
	public UILabel TitleLabel;
	
	protected override void SpecificOnAppear()
	{

	}
	
	protected override void SpecificOnDisappear()
	{
	}
	
	private void SetTitle( string NewTitle )
	{
		if( TitleLabel )
		{
			string Title = Localization.instance.Get( NewTitle );
			Title = Title.ToUpper();
			TitleLabel.text = Title;
		}
	}
}
