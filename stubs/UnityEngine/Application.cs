// Stand-in for the Unity engine (UnityEngine), not the engine: Application (data folder, platform,
// level loading, quit) and RuntimePlatform.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Host.PersistentDataPath, created on demand.
		public static string persistentDataPath
		{
			get
			{
				string path = Host.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return Host.Platform; } }

		public static string loadedLevelName { get { return World.s_loadedLevelName; } }

		// True while an asynchronous load is pending.
		public static bool isLoadingLevel { get { return World.IsLoadingAsync(); } }

		// Loads happen at the end of the current frame (or of the next one outside a frame).
		public static void LoadLevel(string name) { World.RequestLoad(name, false, false); }
		public static void LoadLevelAdditive(string name) { World.RequestLoad(name, true, false); }

		// Asynchronous loads complete at the end of the next frame.
		public static AsyncOperation LoadLevelAsync(string levelName) { return World.RequestLoad(levelName, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return World.RequestLoad(levelName, true, true); }

		public static void Quit() { Host.QuitRequested = true; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}
}
