using UnityEngine;
using Core;

public static class AudioSourceExtensions
{
	/// <summary>
	/// Brings a source that plays outside the pool back in line with the sound setting.
	/// </summary>
	public static void ResetCategory(this AudioSource source)
	{
		source.mute = !Singleton<GameServices>.Instance.musicPlayer.SoundActive;
	}
}
