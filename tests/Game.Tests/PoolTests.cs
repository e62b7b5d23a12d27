/*
 * Plays scripted pool races. Load registers and loads a scene with the pool, the race states, UI
 * widgets, four swimmers (index 0 is the player, fed by a fake watch, and 1 to 3 are computer
 * swimmers), a finish line and cameras. Step advances one frame, alternates the watch acceleration
 * while shake is set, and reports finish-line crossings by hand because no physics runs; Swim and
 * RunUntil repeat Step. Tests read the mode's state id, swimmer speeds and positions, animator
 * triggers, UI widgets and playing sounds to check countdown, swimming, cheat penalty, computer
 * boosts, results and restarts.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;
using Xunit;

public class PoolTests
{
	/// <summary>
	/// The player's activity sequence steps; feeding them on two consecutive frames is what the
	/// tests expect to raise the activity warning.
	/// </summary>
	static readonly Vector3 Cheat1 = new Vector3(0, 0, 1), Cheat2 = new Vector3(0, 1, 0);

	/// <summary>
	/// Its Acceleration value is set by Step and Cheat.
	/// </summary>
	readonly TestWatch watch = new TestWatch();
	PoolGameMode mode;
	PoolUIManager ui;
	PoolManager pool;
	GameObject podium;
	MSTriggerManager line;
	RaceResultState result;
	/// <summary>
	/// Index 0 is the player and indices 1 to 3 are computer swimmers, matching racerOne to
	/// racerFour.
	/// </summary>
	readonly PoolSwimmerMotor[] swimmers = new PoolSwimmerMotor[4];
	readonly Animator[] anims = new Animator[4];
	PoolPlayerController player;
	/// <summary>
	/// Swimmers already sent to the finish line, so each swimmer is reported at most once in a
	/// test.
	/// </summary>
	readonly HashSet<PoolSwimmerMotor> crossed = new HashSet<PoolSwimmerMotor>();
	/// <summary>
	/// While set, the watch moves back and forth every frame.
	/// </summary>
	bool shake = true;
	/// <summary>
	/// Its parity picks the shake direction for the next frame.
	/// </summary>
	int frames;

	public PoolTests()
	{
		TestWorld.Reset();
		// Registers the fake watch under the Java class name, so values set on it reach the game.
		Host.RegisterJavaClass("com/selmelix/androidwearsensors/HandHeld", watch);
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return TestWorld.Add<T>(name, parent);
	}

	static Camera Cam(string name, Vector3 position)
	{
		Camera cam = Add<Camera>(name);
		cam.transform.position = position;
		cam.gameObject.AddComponent<Animator>();
		return cam;
	}

	/// <summary>
	/// The pool scene: the computer swimmers start at aiStartZ, swim at 1.4, 1.5 and 1.6 and boost
	/// at 2.5 for 1 s, then recover for 1 s, when the player is more than 2 ahead, twice.
	/// </summary>
	void Load(float aiStartZ = 0f)
	{
		// The builder runs when LoadMode loads the scene, and again on each reload.
		Host.RegisterScene("PoolGameMode", () =>
		{
			TestWorld.AddSounds("SFX_Go", "SFX_Dive", "SFX_Swimming", "MUS_Main_1", "MUS_Main_2");
			GameObject prefabs = new GameObject("Prefabs");
			// An inactive parent keeps the mid-section prefab from running as a live object.
			prefabs.SetActive(false);
			GameObject poolObject = new GameObject("Pool");
			poolObject.SetActive(false);
			pool = poolObject.AddComponent<PoolManager>();
			pool.midPrefab = new GameObject("PoolMid");
			pool.midPrefab.transform.parent = prefabs.transform;
			pool.end = new GameObject("PoolEnd");
			poolObject.SetActive(true);

			GameObject modeObject = new GameObject("PoolGameMode");
			mode = modeObject.AddComponent<PoolGameMode>();
			mode.playMusic = true;
			ui = modeObject.AddComponent<PoolUIManager>();
			RaceIntroState intro = modeObject.AddComponent<RaceIntroState>();
			PoolPlayState play = modeObject.AddComponent<PoolPlayState>();
			RaceOutroState outro = modeObject.AddComponent<RaceOutroState>();
			result = modeObject.AddComponent<RaceResultState>();
			ui.playSecTimerLabel = Add<UILabel>("Sec");
			ui.playMilliTimerLabel = Add<UILabel>("Milli");
			ui.resultRankingLabel = Add<UILabel>("Rank");
			ui.resultTimerLabel = Add<UILabel>("Time");
			ui.bestTimerLabel = Add<UILabel>("Best");
			ui.medalSprite = Add<UISprite>("Medal");
			ui.countdownSprite = Add<UISprite>("Countdown");
			ui.countdownSprite.gameObject.AddComponent<TweenAlpha>();
			ui.rankingSprite = Add<UISprite>("Ranking");
			ui.rankingSprite.gameObject.AddComponent<TweenAlpha>();
			ui.newHighScoreSprite = new GameObject("NewHighScore");
			ui.activityWarningGO = new GameObject("ActivityWarning");
			ui.speedIndicatorParent = new GameObject("SpeedIndicator");

			HUDManager hud = Add<HUDManager>("HUD");
			hud.IntroPanel = new GameObject("IntroPanel");
			hud.HUDPanel = new GameObject("HUDPanel");
			hud.OutroPanel = new GameObject("OutroPanel");
			hud.ResultPanel = new GameObject("ResultPanel");

			for (int i = 0; i < 4; i++)
			{
				GameObject s = new GameObject("Swimmer" + i);
				// Lanes are 2 apart on x. The player starts at z 0 and the computer swimmers start
				// at aiStartZ.
				s.transform.position = new Vector3(i * 2, 0, i == 0 ? 0 : aiStartZ);
				s.AddComponent<BoxCollider>();
				PoolSwimmerFXManager fx = Add<PoolSwimmerFXManager>("FX", s.transform);
				fx.speedModifiedSystems = new[] { Add<ParticleSystem>("Bubbles", fx.transform) };
				fx.mainSystems = new[] { Add<ParticleSystem>("Splash", fx.transform) };
				fx.quietSystems = new[] { Add<ParticleSystem>("Ripples", fx.transform) };
				fx.diveSFX = Add<ParticleSystem>("Dive", fx.transform);
				anims[i] = Add<Animator>("Model", s.transform);
				anims[i].gameObject.AddComponent<PoolSwimmerAnimationEvent>().fxManager = fx;
				if (i == 0)
				{
					s.tag = "Player";
					player = s.AddComponent<PoolPlayerController>();
					player.activitySequence = s.AddComponent<MotionSequence>();
					player.activitySequence.steps = new[] { Cheat1, Cheat2 };
				}
				else
				{
					PoolAIController ai = s.AddComponent<PoolAIController>();
					// Gives 1.4, 1.5 and 1.6 for i = 1, 2, 3. Every min equals its max here, so
					// each boost, duration and range is exact.
					ai.minSpeed = ai.maxSpeed = 1.3f + 0.1f * i;
					ai.minBoostSpeed = ai.maxBoostSpeed = 2.5f;
					ai.minBoostDuration = ai.maxBoostDuration = 1f;
					ai.minRecoveryTime = ai.maxRecoveryTime = 1f;
					ai.minTriggerRange = ai.maxTriggerRange = 2f;
					ai.minBoostCount = ai.maxBoostCount = 2;
				}
				swimmers[i] = s.AddComponent<PoolSwimmerMotor>();
				swimmers[i].fxManager = fx;
			}
			mode.racerOne = swimmers[0];
			mode.racerTwo = swimmers[1];
			mode.racerThree = swimmers[2];
			mode.racerFour = swimmers[3];
			podium = new GameObject("Podium");
			podium.transform.position = new Vector3(50, 0, 0);
			podium.SetActive(false);
			mode.podium = podium;

			line = Add<MSTriggerManager>("FinishLine");
			line.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			// The line sits at z 30, where the load test also expects the pool end to be.
			line.transform.position = new Vector3(0, 0, 30);
			line.methodName = "OnFinishLineTrigger";
			line.targetObjects = new GameObject[0];
			line.warnOther = true;

			Camera introCam = Cam("IntroCamera", new Vector3(0, 10, -10));
			intro.cameraMover = introCam.gameObject;
			intro.cameraToActivate = intro.cameraToDeactivate = introCam;
			GameObject playCamObject = new GameObject("PlayCamera");
			// The play camera gets its tracking target while inactive.
			playCamObject.SetActive(false);
			play.cameraToActivate = play.cameraToDeactivate = playCamObject.AddComponent<Camera>();
			playCamObject.transform.position = new Vector3(0, 5, -2);
			playCamObject.AddComponent<MSCameraTracking>().trackedObject = swimmers[0].transform;
			playCamObject.SetActive(true);
			Camera outroCam = Cam("OutroCamera", new Vector3(0, 10, 40));
			outro.cameraMover = outroCam.gameObject;
			outro.cameraToActivate = outro.cameraToDeactivate = outroCam;
			Camera resultCam = Cam("ResultCamera", new Vector3(50, 2, -5));
			result.cameraMover = resultCam.gameObject;
			result.cameraToActivate = result.cameraToDeactivate = resultCam;
		});
		TestWorld.LoadMode("PoolGameMode");
	}

	/// <summary>
	/// One frame; a swimmer reaching the line enters its trigger, as physics would report it.
	/// </summary>
	void Step()
	{
		if (shake)
		{
			// Flips between +1 and -1 on all three axes every frame, which is the activity the
			// player controller turns into speed.
			watch.Acceleration = frames++ % 2 == 0 ? Vector3.one : -Vector3.one;
		}
		Host.Frame(TestWorld.FrameTime);
		foreach (PoolSwimmerMotor s in swimmers)
		{
			// Crossing is judged on z alone, against the line's position.
			if (s.transform.position.z >= line.transform.position.z && crossed.Add(s))
			{
				line.SendMessage("OnTriggerEnter", s.GetComponent<Collider>());
			}
		}
	}

	void Swim(float seconds)
	{
		// When seconds is not a whole number of frames, the frame count rounds up.
		for (int i = 0; i < seconds / TestWorld.FrameTime; i++)
		{
			Step();
		}
	}

	void RunUntil(System.Func<bool> condition)
	{
		// Caps the wait at 3000 frames; the final assert fails the test instead of looping
		// forever.
		for (int i = 0; i < 3000 && !condition(); i++)
		{
			Step();
		}
		Assert.True(condition());
	}

	/// <summary>
	/// The tests expect 1001 after load and after play again, 1002 after Go, and 1004 and 1005
	/// later in the race.
	/// </summary>
	int StateId { get { return mode.GetCurrentState().StateId; } }

	void Go()
	{
		RunUntil(() => StateId == 1002);
	}

	void Cheat()
	{
		// Shaking stops so nothing lands between the two steps; it resumes afterwards.
		shake = false;
		watch.Acceleration = Cheat1;
		Step();
		watch.Acceleration = Cheat2;
		Step();
		shake = true;
	}

	bool Playing(string id)
	{
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.isPlaying && source.clip.name == id)
			{
				return true;
			}
		}
		return false;
	}

	[Theory]
	[InlineData("99", true)]
	[InlineData("1", false)]
	public void PoolRaceRunsFromCountdownToPodiumAndAgain(string previousBest, bool isRecord)
	{
		// A previous best of "99" is beaten by this race and counts as a record; "1" is not
		// beaten.
		Singleton<GameServices>.Instance.profileService.GetGameProfile().ModeProfiles["PoolGameMode"].Scores.RawScore = previousBest;
		Load();
		// The asserts expect three children under the pool and the pool end at z 30.
		Assert.Equal(3, pool.transform.childCount);
		Assert.Equal(30f, pool.end.transform.position.z);
		Assert.Equal(1001, StateId);

		Go();
		Assert.True(Playing("SFX_Go"));
		Assert.True(Playing("SFX_Dive"));
		foreach (Animator a in anims)
		{
			Assert.Equal(new[] { "Diving", "Swimming" }, a.Triggers);
		}
		Assert.Equal(PoolSwimmerFXManager.State.Enable, swimmers[0].fxManager.mState);
		anims[0].SendMessage("OnDivingSplash");
		anims[0].SendMessage("ArmSplashing");
		Assert.True(swimmers[0].fxManager.diveSFX.isPlaying);
		Assert.True(Playing("SFX_Swimming"));

		Swim(1f);
		Assert.Equal(player.maxSpeed, swimmers[0].Speed, 3);
		// At full speed the share is 1, so the indicator reads -45 + 88 = 43 degrees; the player
		// ranks first, and swimmer 1 is boosting at 2.5.
		Assert.Equal(43f, ui.speedIndicatorParent.transform.localRotation.eulerAngles.z, 1);
		Assert.Equal("MotionSport_chiffre1", ui.rankingSprite.spriteName);
		Assert.Equal(2.5f, swimmers[1].Speed);

		Cheat();
		Assert.True(ui.activityWarningGO.activeSelf);
		float cheatSpeed = swimmers[0].Speed;
		Swim(0.5f);
		// After a cheat, the player's speed falls.
		Assert.True(swimmers[0].Speed < cheatSpeed);

		// At state 1004 the player has stopped, its effects are quiet and one swimmer has
		// finished.
		RunUntil(() => StateId == 1004);
		Assert.Equal(PoolSwimmerFXManager.State.Quiet, swimmers[0].fxManager.mState);
		Assert.Equal(0f, swimmers[0].Speed);
		Assert.Equal(1, mode.FinishCount);
		RunUntil(() => StateId == 1005);
		Assert.True(podium.activeSelf);
		Assert.Equal(PoolSwimmerFXManager.State.Disabled, swimmers[0].fxManager.mState);
		// Expected final places: the player first, then the fastest computer swimmer, and the
		// slowest computer swimmer last.
		string[] places = { "First", "Fourth", "Third", "Second" };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(places[i], anims[i].Triggers[anims[i].Triggers.Count - 1]);
		}
		Assert.Equal(podium.transform.position + podium.transform.up * 0.7f, swimmers[0].transform.position);
		Assert.Equal("#1", ui.resultRankingLabel.text);
		Assert.Equal("MotionSport_hud_trophee_or", ui.medalSprite.spriteName);
		Assert.Equal(isRecord, ui.newHighScoreSprite.activeSelf);
		// Without a record, the best label shows the old "1" as "1 00". With one, it shows this
		// race's time, which is saved to Profile0.sav.
		string best = isRecord ? ui.resultTimerLabel.text : "1 00";
		Assert.Equal(best, ui.bestTimerLabel.text);
		Assert.Equal(isRecord, System.IO.File.Exists(Application.persistentDataPath + "/Profile0.sav"));
		if (isRecord)
		{
			Assert.Equal(best, new GameProfileHolder().GetGameProfile().ModeProfiles["PoolGameMode"].Scores.GetCompletionTime());
		}

		// One step after play again, the state, podium, finish count, positions and "Reset"
		// triggers are all restored.
		result.OnPlayAgainButtonPressed();
		Step();
		Assert.Equal(1001, StateId);
		Assert.False(podium.activeSelf);
		Assert.Equal(0, mode.FinishCount);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(new Vector3(i * 2, 0, 0), swimmers[i].transform.position);
			Assert.Equal("Reset", anims[i].Triggers[anims[i].Triggers.Count - 1]);
		}
		// The player does not move before the countdown ends.
		Swim(1f);
		Assert.Equal(0f, swimmers[0].transform.position.z);
		Go();
		Swim(1f);
		Assert.True(swimmers[0].transform.position.z > 0f);

		PoolGameMode raced = mode;
		// Replay reloads the scene, giving a new mode object with one music track playing.
		mode.GetComponent<PoolPlayState>().OnReplayButtonPressed();
		TestWorld.RunUntil(() => mode != raced && mode.GetCurrentState() != null);
		Assert.Equal(1, TestWorld.MusicPlaying());
	}

	[Theory]
	[InlineData(5f)]
	[InlineData(3f)]
	public void PlayerSpeedFollowsTheWatchBetweenBaseAndMaxSpeed(float maxSpeed)
	{
		Load();
		player.maxSpeed = maxSpeed;
		Go();
		for (int i = 0; i < 60; i++)
		{
			Step();
			Assert.True(swimmers[0].Speed <= maxSpeed + 0.001f);
		}
		Assert.Equal(maxSpeed, swimmers[0].Speed, 3);

		// Without shaking, speed falls every frame but never below baseSpeed.
		shake = false;
		for (int i = 0; i < 90; i++)
		{
			float speed = swimmers[0].Speed;
			Step();
			Assert.InRange(swimmers[0].Speed, player.baseSpeed, speed);
		}
		float share = (swimmers[0].Speed - player.baseSpeed) / (maxSpeed - player.baseSpeed);
		Assert.InRange(share, 0.01f, 0.1f);
		// eulerAngles reads a negative angle back in 0 to 360, so 360 is taken off. For example, a
		// share of 0.05 expects -45 + 4.4 = -40.6 degrees.
		Assert.Equal(-45f + share * 88f, ui.speedIndicatorParent.transform.localRotation.eulerAngles.z - 360f, 0);
	}

	[Theory]
	[InlineData(1f)]
	[InlineData(2f)]
	public void CheatSequenceStopsActivityForThePenaltyThenRearms(float penalty)
	{
		Load();
		player.cheatPenaltyDuration = penalty;
		Go();
		Swim(1f);
		Cheat();
		Assert.True(ui.activityWarningGO.activeSelf);
		// Starts at -1 so the frame that ends the loop, the first one without slowing, is not
		// counted.
		int slowing = -1;
		float speed;
		do
		{
			speed = swimmers[0].Speed;
			Step();
			slowing++;
		}
		while (swimmers[0].Speed < speed);
		Assert.Equal(penalty, slowing * TestWorld.FrameTime, 1);
		// The warning is still shown about 2.9 s after the cheat and gone by about 3.1 s, whatever
		// the penalty.
		Swim(2.9f - penalty);
		Assert.True(ui.activityWarningGO.activeSelf);
		Swim(0.2f);
		Assert.False(ui.activityWarningGO.activeSelf);

		// A second cheat raises the warning again, so detection has re-armed.
		Cheat();
		Assert.True(ui.activityWarningGO.activeSelf);
	}

	[Theory]
	[InlineData(0f, 2)]
	[InlineData(25f, 0)]
	public void ComputerSwimmerBoostsWhenBehindThenRecovers(float aiStartZ, int boosts)
	{
		Load(aiStartZ);
		Go();
		// Frame indices where swimmer 1's speed changes, split by whether the new speed is the
		// boost speed.
		List<int> boostFrames = new List<int>(), normalFrames = new List<int>();
		for (int i = 0; i < 180; i++)
		{
			float speed = swimmers[1].Speed;
			Step();
			if (swimmers[1].Speed != speed)
			{
				(swimmers[1].Speed == 2.5f ? boostFrames : normalFrames).Add(i);
				if (boostFrames.Count == 1 && normalFrames.Count == 0)
				{
					// The first boost begins with the player about 2 ahead, matching the trigger
					// range.
					Assert.InRange(swimmers[0].transform.position.z - swimmers[1].transform.position.z, 1.8f, 2.2f);
				}
			}
		}
		Assert.Equal(boosts, boostFrames.Count);
		for (int i = 0; i < boosts; i++)
		{
			// Each boost lasts about 1 s; the gap between the end of the first boost and the start
			// of the second is the 1 s recovery.
			Assert.Equal(1f, (normalFrames[i] - boostFrames[i]) * TestWorld.FrameTime, 1);
		}
		if (boosts > 1)
		{
			Assert.Equal(1f, (boostFrames[1] - normalFrames[0]) * TestWorld.FrameTime, 1);
		}
		// Starting level with the player, swimmer 1 ends at its normal 1.4. Starting at 25, it
		// never boosts and the test expects it to end at 0.
		Assert.Equal(aiStartZ == 0f ? 1.4f : 0f, swimmers[1].Speed, 3);
	}
}
