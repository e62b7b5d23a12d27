using System;
using System.Collections.Generic;
using Core;

public class LanguageSelectionPanel : CarouselBase {
	#region Private Variables
	private List<LanguageSelectionButtonData> elementDataList = new List<LanguageSelectionButtonData>();
	#endregion
	
	#region Function
	protected override void InitializeElementList() {		
        string currentLanguage = Localization.instance.currentLanguage;
        LanguageSelectionButtonData newData = null;
        int currentLanguageIndex = -1;

        // The current language is put first so that it leads the carousel. If it is not found, the
        // list keeps the source order.
        for( int i = 0; i < Localization.instance.languages.Length; ++i )
        {
            if( Localization.instance.languages[i].name == currentLanguage )
            {
                // This is the current language
                currentLanguageIndex = i;
                break;
            }
        }

        if( currentLanguageIndex >= 0 )
        {
            newData = new LanguageSelectionButtonData();

            // Set the localization to the correct language and fetch the sprite key
            Localization.instance.currentLanguage = Localization.instance.languages[currentLanguageIndex].name;

            newData.LanguageName = Localization.instance.languages[currentLanguageIndex].name;
            newData.FlagSpriteName = Localization.instance.Get( "Flag" );

            // Add this newly create data to the list
            elementDataList.Add(newData);
        }

        for( int i = 0; i < Localization.instance.languages.Length; ++i )
        {
            // If this is selected language skip it
            if( i != currentLanguageIndex )
            {
                // Create a new class to house the data
                newData = new LanguageSelectionButtonData();

                // Set the language 
                Localization.instance.currentLanguage = Localization.instance.languages[i].name;

                newData.LanguageName = Localization.instance.languages[i].name;
                newData.FlagSpriteName = Localization.instance.Get( "Flag" );

                // Add this newly create data to the list
                elementDataList.Add(newData);
            }
        }
        
        Localization.instance.currentLanguage = currentLanguage;
	}
	
	protected override void OnEnable() {
		base.OnEnable();
	}
	
	/// <summary>
	/// Returns the amount of elements within our total 
	/// list.
	/// </summary>
	/// <returns> 
	/// Amount of elements in the total list.
	/// </returns>
	protected override int GetElementCount() {
		return elementDataList.Count;
	}

	/// <summary>
	/// Resets all the information held on our
	/// carousel button, this needs to be changed
	/// for our different case.
	/// </summary>
	protected override void SetButton(int ButtonIndex, int CurrentElement) {
		LanguageSelectionButtonData storedData = null;
		
		// Indices beyond the list leave the button unchanged.
		if(CurrentElement < elementDataList.Count) {
			storedData = elementDataList[CurrentElement];
			
			// Set the button text
			((LanguageSelectionButton)Buttons[ButtonIndex]).ApplyData(storedData);
		}
	}
	#endregion

	#region Internal Function
    internal void SelectLanguage(string a_selectedLanguage)
    {
        Localization.instance.currentLanguage = a_selectedLanguage;

        PlayerProfile profile = Singleton<GameServices>.Instance.profileService.GetCurrentProfile();

        if(profile != null)
        {
            profile.StoreLocaleSystemLanguage(a_selectedLanguage);
            Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
        }

        // The current mode scene is reloaded so that every label picks up the new language.
        Singleton<GameServices>.Instance.SceneService.LoadGameMode(Singleton<GameServices>.Instance.SceneService.GetCurrentModeName());
    }
	#endregion
}
