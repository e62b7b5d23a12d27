/*
 * Shared menu settings: first-launch flag, base fade duration, initial selection.
 */
namespace Core {
	internal class GameSettings : Singleton<GameSettings> {
		internal bool FirstLaunch = true;
		internal float FadeDuration = 0.2f;
		internal int InitialSelection = -1;
	}
}
