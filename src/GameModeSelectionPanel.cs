using System;
using System.Collections.Generic;

using UnityEngine;
using Core;

public class GameModeSelectionPanel : CarouselBase
{
	#region Private Variables
	private List<string> elementDataList = new List<string>();
    private string currentModeName = string.Empty;
	#endregion
	
	#region Getters and Setters
	#endregion

	#region Monobehaviors
	protected override void Awake()
	{
		// Call base first
		base.Awake();

        // The current mode name is kept so that InitializeElementList can leave the active mode
        // out of the carousel.
        currentModeName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
	}
	#endregion
	
	#region Public Callbacks
    public void SelectLanguage(string nextMenu)
    {
        var profile = Singleton<GameServices>.Instance.profileService.GetCurrentProfile();

        if(profile != null)
        {        
            // Storing an empty language clears the saved locale choice.
            profile.StoreLocaleSystemLanguage(string.Empty);
            Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
        }

        GoToNextPage(nextMenu);
    }

	#endregion

	#region Function
	protected override void InitializeElementList()
	{
		// Clear first
        elementDataList.Clear();
        var sceneNames = Singleton<GameServices>.Instance.SceneService.GetSceneNames();

		for(int i = 0; i < sceneNames.Length; i++)
		{
            if(sceneNames[i] != currentModeName)
            {
                elementDataList.Add(sceneNames[i]);
            }
		}
	}
	
	/// <summary>
	/// Returns the amount of elements within our total 
	/// list
	/// </summary>
	/// <returns> 
	/// Amount of elements in the total list
	/// </returns>
	protected override int GetElementCount()
	{
		if( elementDataList != null )
		{
			return elementDataList.Count;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Resets all the information held on our
	/// carousel button, this needs to be changed
	/// for our different case.
	/// CurrentElement index is the element for this particular panel.
	/// </summary>
	protected override void SetButton( int ButtonIndex, int CurrentElement )
	{
		MSMenuGameSelectionButton currentButton = (MSMenuGameSelectionButton)Buttons[ButtonIndex];

		// Only the four sports show scores. Any other scene gets a locked label, but its title is
		// overwritten by the title set at the end of this method regardless.
		if(elementDataList[CurrentElement] == "PoolGameMode" || elementDataList[CurrentElement] == "FootGameMode"
		   || elementDataList[CurrentElement] == "RunGameMode" || elementDataList[CurrentElement] == "SkiGameMode")
		{
			var storedProfile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
			ScoreRecord record = storedProfile.ModeProfiles[elementDataList[CurrentElement]].Scores;

			if(record.RawScore.Length != 0)
			{
				currentButton.highscoreMedal.spriteName = record.GetMedalType();
				currentButton.highscoreMedal.MakePixelPerfect();

                // Foot and ski show the raw score, while pool and run show a completion time.
                if(elementDataList[CurrentElement] == "FootGameMode" || elementDataList[CurrentElement] == "SkiGameMode")
                {
                    currentButton.highscoreLabel.text = record.RawScore;
                }
                else
                {
				    currentButton.highscoreLabel.text = record.GetCompletionTime();
                }
			}
			else
			{
				currentButton.highscoreMedal.spriteName = string.Empty;
				currentButton.highscoreLabel.text = Localization.instance.Get("MENU_NO_HIGHSCORE");
			}
		}
		else
		{
			currentButton.titleLabel.text = "Others";
			currentButton.highscoreMedal.spriteName = string.Empty;
			currentButton.highscoreLabel.text = Localization.instance.Get("MENU_LOCKED");
		}

        // The title key is built from the upper-cased mode name. For example, "PoolGameMode" gives
        // "MENU_POOLGAMEMODE_NAME", which MSMenuGameSelectionButton matches on click.
        currentButton.titleLabel.text = Localization.instance.Get("MENU_" + elementDataList[CurrentElement].ToUpper() + "_NAME");
        currentButton.logoSprite.spriteName = "Menu_" + elementDataList[CurrentElement] + "_Logo";
	}
	#endregion

    #region Delegate Functions
    internal void LoadNextGameMode( string a_modeToLoad )
    {
        if( a_modeToLoad.Equals( "PoolGameMode" ) )
        {
            GoToNextPage("MenuCharacterCustomization");
        }
        else if(a_modeToLoad.Equals( "FootGameMode" ) )
        {
            GoToNextPage("MenuCharacterCustomization");
        }
        else if( a_modeToLoad.Equals( "RunGameMode" ) )
        {
            GoToNextPage("MenuCharacterCustomization");
        }
        else if( a_modeToLoad.Equals( "FaceCapture" ) )
        {
            GoToNextPage("MenuFaceCapture");
        }
        else if( a_modeToLoad.Equals( "SkiGameMode" ) )
        {
            GoToNextPage("MenuCharacterCustomization");
        }
    }

    #endregion
}
