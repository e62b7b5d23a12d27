namespace Core
{
    /// <summary>
    /// Every game mode of the application. A mode's scene carries the mode's name.
    /// </summary>
    static class GameModes
    {
        internal static string[] ModeNames = new string[]
        {
            "MenuGameMode",
            "PoolGameMode",
            "RunGameMode",
            "FootGameMode",
            "SkiGameMode",
            "OtherGameMode"
        };
    }
}
