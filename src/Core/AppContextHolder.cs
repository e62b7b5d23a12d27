namespace Core
{
    /// <summary>
    /// Holds the currently running game mode.
    /// </summary>
    internal class AppContextHolder
    {
        private GameMode currentMode;
        private string currentModeName;

        /// <summary>
        /// The sport chosen in the menu, read by the customization and face capture pages.
        /// </summary>
        internal string m_requestedGameMode;

        /// <summary>
        /// The running mode ends first; the name is kept at once; the loading screen then brings in
        /// the mode's scene.
        /// </summary>
        internal void LoadGameMode(string modeName)
        {
            if (currentMode)
            {
                currentMode.Unload();
            }
            currentModeName = modeName;
            LoadingMgr.LoadLevel(modeName, null);
        }

        internal string GetCurrentModeName()
        {
            return currentModeName;
        }

        internal void SetCurrentMode(GameMode mode)
        {
            currentMode = mode;
        }

        internal T GetCurrentMode<T>() where T : GameMode
        {
            return currentMode as T;
        }

        internal string[] GetSceneNames()
        {
            return GameModes.ModeNames;
        }
    }
}
