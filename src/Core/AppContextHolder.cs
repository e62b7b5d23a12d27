namespace Core
{
    /// <summary>
    /// Holds the currently running game mode.
    /// </summary>
    internal class AppContextHolder : GameServices
    {
        private GameModeBase currentMode;
    }
}
