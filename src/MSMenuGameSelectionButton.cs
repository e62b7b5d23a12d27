/*
 * Game selection carousel button. On a centre click it maps its localized title back to a sport's
 * scene name. For the four sports it records that name as the requested mode in the scene service
 * and sets LoadNextGameMode as the message to send. Any other title clears the message and
 * variable.
 */
using System;
using UnityEngine;
using Core;


/// <summary>
/// Specialize functions for game seleciton panel
/// </summary>
class MSMenuGameSelectionButton : CarouselButton
{
	public UISprite backgroundSprite;
	public UISprite logoSprite;
	public UILabel titleLabel;
	public GameObject highscorePanel;
	public UISprite highscoreMedal;
	public UILabel highscoreLabel;

	#region Monobehaviors
	override protected void Awake()
	{
		// Call base first
		base.Awake();
		
	}
	#endregion
	
	#region Disabled Functions
	/// <summary>
	/// Run when the center of this class is clicked
	/// </summary>
	override protected void CenterButtonClicked()
	{
		// Titles are compared against localized names. GameModeSelectionPanel.SetButton builds the
		// title from "MENU_" + the upper-cased scene name + "_NAME", so this match only works if
		// the language has not changed since the button was filled.
		if(titleLabel.text.Equals(Localization.instance.Get("MENU_POOLGAMEMODE_NAME")))
		{
			VariableToSend = "PoolGameMode";
			MessageToSend = "LoadNextGameMode";
			// Set before the message goes out, so the customization and face capture pages read
			// the right sport.
			Singleton<GameServices>.Instance.SceneService.m_requestedGameMode = VariableToSend;
		}
		else if (titleLabel.text.Equals(Localization.instance.Get("MENU_FOOTGAMEMODE_NAME")))
		{
			VariableToSend = "FootGameMode";
			MessageToSend = "LoadNextGameMode";
			Singleton<GameServices>.Instance.SceneService.m_requestedGameMode = VariableToSend;
		}
		else if (titleLabel.text.Equals(Localization.instance.Get("MENU_RUNGAMEMODE_NAME")))
		{
			VariableToSend = "RunGameMode";
			MessageToSend = "LoadNextGameMode";
			Singleton<GameServices>.Instance.SceneService.m_requestedGameMode = VariableToSend;
		}
		else if (titleLabel.text.Equals(Localization.instance.Get("MENU_SKIGAMEMODE_NAME")))
		{
			VariableToSend = "SkiGameMode";
			MessageToSend = "LoadNextGameMode";
			Singleton<GameServices>.Instance.SceneService.m_requestedGameMode = VariableToSend;

		}
		else
		{
			// Scenes other than the four sports, such as locked ones, leave an empty message and
			// variable.
			this.MessageToSend = string.Empty;
			this.VariableToSend = string.Empty;
		}
	}
	#endregion
}
