using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: no objects, the game's static state as at start, an empty save
/// folder, and the loading screen registered as the engine would find it.
/// </summary>
static class TestWorld
{
	internal const float FrameTime = 1.0f / 30.0f;

	internal static void Reset()
	{
		Host.Reset();
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Host.PersistentDataPath);
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameServices).Assembly.GetTypes())
			{
				if (!type.ContainsGenericParameters)
				{
					KeepStatics(type);
				}
			}
			KeepStatics(typeof(Singleton<GameServices>));
			KeepStatics(typeof(Singleton<GameSettings>));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
		{
			pair.Key.SetValue(null, pair.Value);
		}
		typeof(Localization).GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Host.RegisterScene("LoadingScreen", () => new GameObject("LoadingScreen").AddComponent<LoadingMgr>());
	}

	/// <summary>
	/// The game's static fields as they were before the first test ran.
	/// </summary>
	static Dictionary<FieldInfo, object> initialStatics;

	static void KeepStatics(Type type)
	{
		foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (!field.IsLiteral && !field.IsInitOnly)
			{
				initialStatics[field] = field.GetValue(null);
			}
		}
	}

	/// <summary>
	/// Runs frames until the condition holds; fails after maxFrames.
	/// </summary>
	internal static void RunUntil(Func<bool> condition, int maxFrames = 2000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			Host.Frame(FrameTime);
		}
		Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
	}

	/// <summary>
	/// Loads a mode as the game does, through the scene service and the loading screen.
	/// </summary>
	internal static void LoadMode(string modeName)
	{
		Singleton<GameServices>.Instance.SceneService.LoadGameMode(modeName);
		RunUntil(() => Application.loadedLevelName == modeName && !LoadingMgr.IsLoadingInProgress);
	}

	/// <summary>
	/// A sound set of one clip for each id, as a scene holds them.
	/// </summary>
	internal static void AddSounds(params string[] ids)
	{
		foreach (string id in ids)
		{
			Add<AudioData>(id).clips = new List<AudioClip> { new AudioClip(id) };
		}
	}

	/// <summary>
	/// How many music tracks (MUS_ ids) are playing.
	/// </summary>
	internal static int MusicPlaying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Count(source => source.isPlaying && source.clip.name.StartsWith("MUS_"));
	}

	internal static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		return go.AddComponent<T>();
	}
}

/// <summary>
/// The watch's Java class, answering the tilt and acceleration the test sets.
/// </summary>
public class TestWatch
{
	public float AngleX;
	public Vector3 Acceleration;
	public bool Connected = true;
	public bool GetEffectiveConnexion() { return Connected; }
	public float GetAngleX() { return AngleX; }
	public float GetAngleY() { return 0f; }
	public float GetAccelGravX() { return Acceleration.x; }
	public float GetAccelGravY() { return Acceleration.y; }
	public float GetAccelGravZ() { return Acceleration.z; }
	public float GetVersion() { return 1f; }
}
