using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Core;

/// <summary>
/// Starts the game as the Unity player would: the first scene holds one object with EntryPoint.
/// The names given on the command line are the boot scenes shown before the menu.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameBoot");
		Directory.CreateDirectory(Host.PersistentDataPath);

		// The loading screen scene as the engine finds it: one object with LoadingMgr.
		Host.RegisterScene("LoadingScreen", () => new GameObject("LoadingScreen").AddComponent<LoadingMgr>());

		EntryPoint entryPoint = new GameObject("Boot").AddComponent<EntryPoint>();
		entryPoint.BootSceneSequence = new List<string>(args);

		for (int frame = 0; frame < 600 && Application.loadedLevelName != entryPoint.GameModeToStart; frame++)
		{
			Host.Frame(1.0f / 30.0f);
		}

		foreach (string level in Host.LoadedLevels)
		{
			Console.WriteLine("Loaded level: " + level);
		}
		Console.WriteLine("Current mode: " + Singleton<GameServices>.Instance.SceneService.GetCurrentModeName());
		return Application.loadedLevelName == entryPoint.GameModeToStart ? 0 : 1;
	}
}
