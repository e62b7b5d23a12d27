// Stand-in for the Unity engine (UnityEngine), not the engine: the host API, the part that the
// Unity player would play. Programs and tests drive the world through it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		const RuntimePlatform DefaultPlatform = RuntimePlatform.WindowsPlayer;

		static string s_persistentDataPath;

		// Runs one frame: Start for new behaviours, Update, coroutines and Invokes, LateUpdate,
		// deferred destroys, then pending level loads.
		public static void Frame(float deltaTime) { World.RunFrame(deltaTime); }

		public static void Run(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++) World.RunFrame(deltaTime);
		}

		// The build runs when the level of that name is loaded, creating the scene's objects.
		public static void RegisterScene(string name, Action build) { World.s_scenes[name] = build; }

		// AndroidJavaClass(className).CallStatic calls the public methods of target.
		public static void RegisterJavaClass(string className, object target) { World.s_javaClasses[className] = target; }

		// Input.GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static string PersistentDataPath
		{
			get { return s_persistentDataPath ?? Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "PersistentData"); }
			set { s_persistentDataPath = value; }
		}

		public static RuntimePlatform Platform { get; set; } = DefaultPlatform;

		public static bool QuitRequested { get; internal set; }

		public static IReadOnlyList<string> LoadedLevels { get { return World.s_loadedLevels.AsReadOnly(); } }

		// Drops every object (no callbacks), scene, Java class, timer, coroutine, pending load and
		// destroy, key press; resets Time, the Random seed, QuitRequested, the loaded levels and
		// the platform.
		public static void Reset()
		{
			World.Reset();
			Time.Reset();
			Input.Reset();
			Random.Reset();
			AudioListener.pause = false;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			QuitRequested = false;
			Platform = DefaultPlatform;
		}
	}
}
