/*
 * Tests the game's music player from start to finish. The constructor resets the world and
 * registers a menu scene that builds three sound sets, a runner object and a mute toggle. It then
 * boots until that scene is loaded and takes the player from the game services. Sound builds each
 * set, and Playing and PlayingClip find the sources that are playing, by clip name, so the tests
 * can check following, fading, muting and source reuse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using Xunit;

public class SoundTests
{
	OptionDataList player;
	UIToggle muteToggle;
	GameObject runner;

	public SoundTests()
	{
		TestWorld.Reset();
		Host.RegisterScene("MenuGameMode", () =>
		{
			Sound("SFX_Jump", AudioData.EAudioClip.RandomClip, "Jump1", "Jump2");
			Sound("VO_One", AudioData.EAudioClip.SpecificClip, "One");
			Sound("MUS_Main_1", AudioData.EAudioClip.SpecificClip, "Main1");
			runner = new GameObject("Runner");
			GameObject mute = new GameObject("MuteButton");
			muteToggle = mute.AddComponent<UIToggle>();
			mute.AddComponent<ToggleMuteButton>();
		});
		new GameObject("Boot").AddComponent<EntryPoint>().BootSceneSequence = new List<string>();
		// runner and muteToggle are set by the scene callback, so they are only filled once this
		// wait succeeds.
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode" && !LoadingMgr.IsLoadingInProgress);
		player = Singleton<GameServices>.Instance.musicPlayer;
	}

	static void Sound(string id, AudioData.EAudioClip type, params string[] clips)
	{
		AudioData data = new GameObject(id).AddComponent<AudioData>();
		data.clipType = type;
		data.clips = clips.Select(name => new AudioClip(name)).ToList();
	}

	static AudioSource[] Playing()
	{
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(source => source.isPlaying).ToArray();
	}

	static AudioSource PlayingClip(string clipName)
	{
		// Single also fails the test if no source, or more than one, is playing that clip.
		return Playing().Single(source => source.clip.name == clipName);
	}

	[Fact]
	public void SoundsPlayFollowStopAndMute()
	{
		Assert.NotEqual(-1, player.PlaySound("SFX_Jump"));
		Assert.Single(Playing());
		player.PlaySound("SFX_Jump");
		// Two plays of a RandomClip set with two clips are expected to use both clips, one source
		// each.
		Assert.Equal(new[] { "Jump1", "Jump2" }, Playing().Select(source => source.clip.name).OrderBy(name => name));

		runner.transform.position = new Vector3(1f, 2f, 3f);
		player.PlaySound("VO_One", runner);
		Assert.Equal(new Vector3(1f, 2f, 3f), PlayingClip("One").transform.position);
		// The runner moves to z = 4, 5 and 6, and after each frame the source must match its
		// position.
		for (int z = 4; z < 7; z++)
		{
			runner.transform.position = new Vector3(1f, 2f, z);
			Host.Frame(TestWorld.FrameTime);
			Assert.Equal(runner.transform.position, PlayingClip("One").transform.position);
		}

		int music = player.PlayWithFade("MUS_Main_1", true, true);
		Assert.True(PlayingClip("Main1").loop);
		Host.Run(30, TestWorld.FrameTime);
		Assert.True(player.StopSound(music, true));
		Host.Frame(TestWorld.FrameTime);
		// A stop with fading still leaves the clip playing after one frame, at a volume strictly
		// between silent and full.
		Assert.InRange(PlayingClip("Main1").volume, 0.01f, 0.99f);
		TestWorld.RunUntil(() => !Playing().Any(source => source.clip.name == "Main1"), 30);
		Assert.False(player.StopSound(music, true));

		Assert.Equal(-1, player.PlaySound("NO_SUCH_SOUND"));
		// The unknown id starts nothing; Jump1, Jump2 and One are still playing.
		Assert.Equal(3, Playing().Length);

		muteToggle.value = false;
		Assert.False(player.SoundActive);
		Assert.All(Playing(), source => Assert.True(source.mute));
		// A sound started while sound is off must come up muted as well.
		player.PlaySound("VO_One");
		Assert.All(Playing(), source => Assert.True(source.mute));
		player.ToggleSound(true);
		Assert.All(Playing(), source => Assert.False(source.mute));

		player.StopAll();
		Assert.Empty(Playing());
	}

	[Fact]
	public void ASamplePlayingOutsideThePoolFollowsTheSoundSetting()
	{
		player.ToggleSound(false);
		GameObject sample = new GameObject("Sample");
		// The object stays inactive until the clip is assigned, so its components wake with the
		// clip already set.
		sample.SetActive(false);
		sample.AddComponent<AudioSource>().playOnAwake = false;
		sample.AddComponent<AudioSample>().clip = new AudioClip("Sample");
		sample.SetActive(true);
		Host.Frame(TestWorld.FrameTime);

		Assert.True(PlayingClip("Sample").mute);
		player.ToggleSound(true);
		Assert.False(PlayingClip("Sample").mute);
	}

	[Fact]
	public void AFadeInRisesToFullVolume()
	{
		player.PlayWithFade("MUS_Main_1", false, true);
		Assert.Equal(0f, PlayingClip("Main1").volume);
		Host.Frame(TestWorld.FrameTime);
		Assert.InRange(PlayingClip("Main1").volume, 0.01f, 0.99f);
		TestWorld.RunUntil(() => PlayingClip("Main1").volume == 1f, 30);
	}

	[Fact]
	public void WhenEverySourceIsBusyTheOldestSoundGivesItsSourceUp()
	{
		int oldest = player.PlaySound("MUS_Main_1", true);
		for (int i = 1; i < 30; i++)
		{
			player.PlaySound("VO_One");
		}
		// One music track plus 29 voice plays fill all 30 sources.
		Assert.Equal(30, Playing().Length);

		// Main1 is the oldest, so the jump takes its source: the count stays at 30 and its handle
		// no longer stops anything.
		player.PlaySound("SFX_Jump");

		Assert.Equal(30, Playing().Length);
		Assert.DoesNotContain(Playing(), source => source.clip.name == "Main1");
		Assert.False(player.StopSound(oldest));
	}
}
