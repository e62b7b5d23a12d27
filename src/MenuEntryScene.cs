/*
 * Entry panel that routes once on start: to the game mode selection page when the current profile
 * exists and has a non-empty player id, otherwise to language selection.
 */
using UnityEngine;
using System.Timers;
using Core;

public class MenuEntryScene : BasePanel {
    public string MenuMainScene = "MenuGameModeSelection";
    public string MenuLanguageScene = "MenuLanguageSelection";
    private void Start() {
        PlayerProfile profile = Singleton<GameServices>.Instance.profileService.GetCurrentProfile();
        if( profile != null && !string.IsNullOrEmpty( profile.GetPlayerId() ) ) {
            GoToNextPage( MenuMainScene );
        }
        else {
            GoToNextPage( MenuLanguageScene );
        }
    }
    private void Update () {
        
    }
}
