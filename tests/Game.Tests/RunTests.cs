/*
 * Drives the run mode frame by frame in the test world. Load registers a scene built from plain
 * GameObjects and loads it. Step advances one frame, pulses a fake watch's acceleration, and does
 * what physics would do by sending OnTriggerEnter when a runner's position enters a trigger's box.
 * Step also updates shared fields that tests read after RunUntil or RunRace: the boxes each runner
 * is inside, finishing order, the player's top speed, and the names of sounds heard. The tests
 * cover a full race and replay, hurdle outcomes by speed, the player's ranking, and keeping a
 * better stored time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Core;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Indexed by finishing place minus one, in the order ScoreRecord gives for ranks 1 to 4.
	/// </summary>
	static readonly string[] Medals = { "MotionSport_hud_trophee_or", "MotionSport_hud_trophee_argent", "MotionSport_hud_trophee_bronze", "MotionSport_hud_trophee_chocolat" };
	/// <summary>
	/// The Animator trigger each runner is expected to receive for its finishing place, indexed the
	/// same way.
	/// </summary>
	static readonly string[] Places = { "First", "Second", "Third", "Fourth" };

	/// <summary>
	/// Registered under the Java class path in the constructor, so Step can shake it by setting
	/// Acceleration.x.
	/// </summary>
	readonly TestWatch watch = new TestWatch();
	RunGameMode mode;
	RunUIManager ui;
	RunTrackManager track;
	RaceResultState result;
	/// <summary>
	/// The four runners in lane order; index 1 is the player.
	/// </summary>
	readonly List<RunnerMotor> racers = new List<RunnerMotor>();
	/// <summary>
	/// Runners in the order they first entered the finish-line box, filled by Step.
	/// </summary>
	readonly List<RunnerMotor> finished = new List<RunnerMotor>();
	readonly List<string> heard = new List<string>();
	/// <summary>
	/// Trigger box and runner pairs that currently overlap. A pair is added on entry and removed on
	/// exit, so OnTriggerEnter goes out once per entry and not on every frame.
	/// </summary>
	readonly HashSet<(Collider, RunnerMotor)> inside = new HashSet<(Collider, RunnerMotor)>();
	/// <summary>
	/// Cached, and found again in Step when null or when any cached trigger has been destroyed,
	/// since a destroyed Unity object tests false.
	/// </summary>
	MSTriggerManager[] triggers;
	/// <summary>
	/// Starts empty and is filled once, on the first frame in which any AudioSource exists. After
	/// that it is not searched again.
	/// </summary>
	UnityEngine.Object[] sources = new UnityEngine.Object[0];
	/// <summary>
	/// When true, Step sets the watch's x acceleration to 10 and 0 on alternate frames.
	/// </summary>
	bool shaking;
	/// <summary>
	/// The player's highest speed seen by Step since the test began.
	/// </summary>
	float top;
	int frame;

	public RunTests()
	{
		TestWorld.Reset();
		Host.RegisterJavaClass("com/selmelix/androidwearsensors/HandHeld", watch);
	}

	RunnerMotor Player { get { return racers[1]; } }
	/// <summary>
	/// The current state's id. The tests compare it with fixed ids such as 1001, 1002, 1004 and
	/// 1005.
	/// </summary>
	int State { get { return mode.GetCurrentState().StateId; } }
	ModeProfile Profile { get { return Singleton<GameServices>.Instance.profileService.GetGameProfile().ModeProfiles["RunGameMode"]; } }

	static T Add<T>(string name, Transform parent = null) where T : Component { return TestWorld.Add<T>(name, parent); }

	/// <summary>
	/// The run scene: the player in the second lane, three computer runners (at aiSpeeds, never
	/// failing a hurdle, when given), hurdles and finish line as triggers.
	/// </summary>
	void Load(float playerBase, float playerMax, float jumpRatio, int length, params float[] aiSpeeds)
	{
		// The builder runs when LoadMode loads the scene at the end of Load. Until then the mode,
		// ui, track, result and racers fields are unset.
		Host.RegisterScene("RunGameMode", () =>
		{
			TestWorld.AddSounds("VO_Three", "VO_Two", "VO_One", "SFX_Go", "SFX_Good");
			Transform prefabs = new GameObject("Prefabs").transform;
			// The templates sit under an inactive parent, so they stay inactive in the scene
			// themselves.
			prefabs.gameObject.SetActive(false);
			GameObject go = new GameObject("RunGameMode");
			// The mode object stays inactive while its components and fields are filled in. Unity
			// delays Awake on an inactive object until it is activated, which happens only after
			// every field is set.
			go.SetActive(false);
			mode = go.AddComponent<RunGameMode>();
			ui = go.AddComponent<RunUIManager>();
			ui.playSecTimerLabel = Add<UILabel>("Sec");
			ui.playMilliTimerLabel = Add<UILabel>("Milli");
			ui.resultTimerLabel = Add<UILabel>("Time");
			ui.bestTimerLabel = Add<UILabel>("Best");
			ui.resultRankingLabel = Add<UILabel>("Rank");
			ui.medalSprite = Add<UISprite>("Medal");
			ui.countdownSprite = Add<TweenAlpha>("Countdown").gameObject.AddComponent<UISprite>();
			ui.rankingSprite = Add<TweenAlpha>("Ranking").gameObject.AddComponent<UISprite>();
			ui.newHighScoreSprite = new GameObject("NewBest");
			ui.activityWarningGO = new GameObject("Warning");
			ui.speedIndicatorParent = new GameObject("Needle");

			track = go.AddComponent<RunTrackManager>();
			track.length = length;
			track.midPrefab = new GameObject("Mid");
			track.midPrefab.transform.parent = prefabs;
			track.end = new GameObject("End");
			// The finish box sits relative to the end marker: centred 20 to the left and 10 wide.
			// With the marker at x 0 it spans -25 to -15, which covers all four lane positions.
			Trigger(Add<BoxCollider>("FinishLine", track.end.transform), "OnFinishLineTrigger", new Vector3(-20f, 0f, 0f), new Vector3(10f, 2f, 1f));
			track.hurdleParent = new GameObject("Hurdles");
			track.hurdleAIPrefab = Hurdle<RunAIHurdleMotor>(prefabs);
			track.hurdlePlayerPrefab = Hurdle<RunPlayerHurdleMotor>(prefabs);
			RunPlayerHurdleMotor hurdle = track.hurdlePlayerPrefab.GetComponent<RunPlayerHurdleMotor>();
			hurdle.mainCollider = hurdle.GetComponent<BoxCollider>();
			hurdle.childCollider = Add<BoxCollider>("Bar", hurdle.transform);
			// The bar is a half-unit-deep box at the hurdle's centre that sends OnRunnerCollision
			// to the hurdle object, its only target.
			MSTriggerManager bar = Trigger(hurdle.childCollider, "OnRunnerCollision", Vector3.zero, new Vector3(1f, 1f, 0.5f));
			bar.warnOther = false;
			bar.targetObjects = new[] { hurdle.gameObject };

			// Lane x positions for runners 0 to 3. Every runner is yawed 180 degrees, so running
			// forward lowers z, and the race checks rely on that.
			float[] lanes = { -16.5f, -18.75f, -21.25f, -23.25f };
			for (int i = 0; i < 4; i++)
			{
				GameObject r = new GameObject("Runner" + i);
				r.transform.position = new Vector3(lanes[i], 0f, 0f);
				r.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				r.AddComponent<BoxCollider>();
				RunnerFXManager fx = Add<Animator>("Model", r.transform).gameObject.AddComponent<RunnerFXManager>();
				fx._speedFX = Add<ParticleSystem>("SpeedFX", fx.transform);
				fx._landFX = Add<ParticleSystem>("LandFX", fx.transform);
				fx._failFX = Add<ParticleSystem>("FailFX", fx.transform);
				if (i == 1)
				{
					r.tag = "Player";
					RunnerPlayerController p = r.AddComponent<RunnerPlayerController>();
					p.activitySequence = r.AddComponent<MotionSequence>();
					p.baseSpeed = playerBase;
					p.maxSpeed = playerMax;
					p.maxSpeedRatioRequiredToJump = jumpRatio;
				}
				else if (aiSpeeds.Length > 0)
				{
					RunnerAIController ai = r.AddComponent<RunnerAIController>();
					// Math.Max maps runner 0 to aiSpeeds[0] and runners 2 and 3 to aiSpeeds[1] and
					// aiSpeeds[2]. Setting the minimum equal to the maximum fixes each AI's speed
					// and dodge rating.
					ai.minBaseSpeed = ai.maxBaseSpeed = aiSpeeds[Math.Max(0, i - 1)];
					ai.minDodgeRating = ai.maxDodgeRating = 2f;
				}
				else
				{
					// With no aiSpeeds given, the AI controllers keep their own default settings.
					r.AddComponent<RunnerAIController>();
				}
				racers.Add(r.AddComponent<RunnerMotor>());
			}
			mode.racerOne = racers[0];
			mode.racerTwo = racers[1];
			mode.racerThree = racers[2];
			mode.racerFour = racers[3];
			mode.podium = new GameObject("Podium");
			mode.podium.transform.position = new Vector3(0f, 0f, 20f);
			mode.podium.SetActive(false);

			GameObject cam = new GameObject("Camera");
			cam.SetActive(false);
			cam.AddComponent<MSCameraTracking>().trackedObject = Player.transform;
			GameObject mover = Add<Animator>("CameraMover").gameObject;
			RaceIntroState intro = go.AddComponent<RaceIntroState>();
			if (aiSpeeds.Length > 0)
			{
				// The rule races count down from 1 at once.
				intro.cameraAnimDelay = 0f;
				intro.countdownDelay = 1;
			}
			intro.cameraMover = mover;
			// Every state below activates and deactivates this same single camera.
			intro.cameraToActivate = intro.cameraToDeactivate = cam.AddComponent<Camera>();
			PoolPlayState play = go.AddComponent<PoolPlayState>();
			play.cameraToActivate = play.cameraToDeactivate = intro.cameraToActivate;
			RaceOutroState outro = go.AddComponent<RaceOutroState>();
			outro.cameraMover = mover;
			outro.cameraToActivate = outro.cameraToDeactivate = intro.cameraToActivate;
			result = go.AddComponent<RaceResultState>();
			result.cameraMover = mover;
			result.cameraToActivate = result.cameraToDeactivate = intro.cameraToActivate;
			go.SetActive(true);

			HUDManager hud = Add<HUDManager>("HUD");
			hud.IntroPanel = new GameObject("IntroPanel");
			hud.HUDPanel = new GameObject("HUDPanel");
			hud.OutroPanel = new GameObject("OutroPanel");
			hud.ResultPanel = new GameObject("ResultPanel");
		});
		TestWorld.LoadMode("RunGameMode");
	}

	/// <summary>
	/// Builds a hurdle template. Its trigger box is centred 2 above the hurdle in z and is 2 deep,
	/// so a runner coming down in z enters it 1 to 3 units before the hurdle. It also carries an
	/// Animator whose Triggers the tests read, and the motor component T.
	/// </summary>
	static GameObject Hurdle<T>(Transform prefabs) where T : Component
	{
		BoxCollider detector = Add<BoxCollider>("Hurdle", prefabs);
		detector.gameObject.AddComponent<Animator>();
		Trigger(detector, "OnHurdleDetection", new Vector3(0f, 0f, 2f), new Vector3(1f, 1f, 2f)).sendThis = true;
		detector.gameObject.AddComponent<T>();
		return detector.gameObject;
	}

	/// <summary>
	/// Makes the box a trigger with the given centre and size, which Step also uses to judge entry.
	/// It then adds an MSTriggerManager that calls the given method, with no targets and warnOther
	/// on; callers change these afterwards.
	/// </summary>
	static MSTriggerManager Trigger(BoxCollider box, string method, Vector3 center, Vector3 size)
	{
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		MSTriggerManager trigger = box.gameObject.AddComponent<MSTriggerManager>();
		trigger.methodName = method;
		trigger.targetObjects = new GameObject[0];
		trigger.warnOther = true;
		return trigger;
	}

	/// <summary>
	/// One frame, then what physics would do: OnTriggerEnter on a trigger whose box a runner has
	/// just entered. Sounds newly started are noted.
	/// </summary>
	void Step()
	{
		// The increment runs only when shaking is true, because && short-circuits. So the pulses
		// go 10, 0, 10 from the first shaking frame, and frame does not advance while still.
		watch.Acceleration.x = shaking && frame++ % 2 == 0 ? 10f : 0f;
		Host.Frame(TestWorld.FrameTime);
		top = Math.Max(top, Player.Speed);
		if (triggers == null || triggers.Any(t => !t))
			triggers = UnityEngine.Object.FindObjectsOfType(typeof(MSTriggerManager)).Cast<MSTriggerManager>().ToArray();
		if (sources.Length == 0)
			sources = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource));
		// Positions are read once after the frame, so every trigger is judged against the same
		// runner positions.
		Vector3[] at = racers.Select(r => r.transform.position).ToArray();
		foreach (MSTriggerManager trigger in triggers)
		{
			BoxCollider box = trigger.GetComponent<BoxCollider>();
			Vector3 center = trigger.transform.position + box.center;
			for (int i = 0; i < 4; i++)
			{
				RunnerMotor r = racers[i];
				Vector3 d = at[i] - center;
				// Only each runner's pivot point is tested against the box, not its collider; a
				// point lying exactly on a face counts as inside.
				if (Math.Abs(d.x) > box.size.x / 2 || Math.Abs(d.y) > box.size.y / 2 || Math.Abs(d.z) > box.size.z / 2)
				{
					inside.Remove((box, r));
				}
				else if (inside.Add((box, r)))
				{
					// A runner is recorded on entering the finish box, before the trigger handles
					// the message, so finished keeps arrival order.
					if (trigger.methodName == "OnFinishLineTrigger")
						finished.Add(r);
					// The runner's own Collider is passed, the argument a real trigger callback
					// receives.
					trigger.SendMessage("OnTriggerEnter", r.GetComponent<Collider>());
				}
			}
		}
		// A clip name is recorded on the first frame its source is found playing, so heard keeps
		// the order in which sounds started.
		foreach (AudioSource source in sources)
			if (source.isPlaying && !heard.Contains(source.clip.name))
				heard.Add(source.clip.name);
	}

	void RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		// The condition is checked before each step, so no step is taken if it already holds. The
		// final check fails the test with a message when the limit runs out.
		for (int i = 0; i < maxFrames && !condition(); i++)
			Step();
		Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
	}

	/// <summary>
	/// The ranking shown, checked on each frame of the race where no runner is close to the player.
	/// </summary>
	void RunRace()
	{
		// The shown rank must be 1 plus the number of runners with lower z, that is, further
		// along. For example, two runners ahead means MotionSport_chiffre3. This is checked only
		// in state 1002 and only when no other runner is within 0.5 of the player. The wait ends
		// once the player has entered the finish box.
		RunUntil(() =>
		{
			float z = Player.transform.position.z;
			if (State == 1002 && racers.All(r => r == Player || Math.Abs(r.transform.position.z - z) > 0.5f))
				Assert.Equal("MotionSport_chiffre" + (1 + racers.Count(r => r.transform.position.z < z)), ui.rankingSprite.spriteName);
			return finished.Contains(Player);
		});
	}

	[Fact]
	public void ARaceRunsFromTheCountdownToThePodiumAndAgain()
	{
		// Length 3 and no aiSpeeds, so the AI runners use their defaults. The player's speed runs
		// from a base of 3 to a maximum of 6.
		Load(3f, 6f, 0.8f, 3);
		// A stored best of 999 is set, and the race time is expected to replace it and show the
		// new-best sprite.
		Profile.Scores.RawScore = "999";
		Vector3[] start = racers.Select(r => r.transform.position).ToArray();
		RunUntil(() => heard.Contains("SFX_Go"));
		Assert.Equal(new[] { "VO_Three", "VO_Two", "VO_One", "SFX_Go" }, heard);
		Assert.All(racers, r => Assert.Contains("Starting", r.animator.Triggers));
		// No runner may move during the countdown.
		Assert.Equal(start, racers.Select(r => r.transform.position));
		RunUntil(() => State == 1002);
		Step();
		Assert.All(racers, r => Assert.True(r.transform.position.z < 0f));
		Assert.False(ui.countdownSprite.gameObject.activeSelf);
		// With length 3 the track is expected to hold 3 sections and 40 hurdles, 10 of them the
		// player's type.
		Assert.Equal(3, track.transform.childCount);
		Assert.Equal(40, track.hurdleParent.transform.childCount);
		// Sorted by falling z, so hurdles[0] is the first one the player reaches.
		Animator[] hurdles = UnityEngine.Object.FindObjectsOfType(typeof(RunPlayerHurdleMotor)).Cast<RunPlayerHurdleMotor>()
			.OrderByDescending(h => h.transform.position.z).Select(h => h.GetComponent<Animator>()).ToArray();
		Assert.Equal(10, hurdles.Length);

		// Without shaking the player falls at the first hurdle and slows down.
		RunUntil(() => hurdles[0].Triggers.Count > 0);
		Assert.Equal(new[] { "Fall" }, hurdles[0].Triggers);
		Assert.Contains("Fail", Player.animator.Triggers);
		float speed = Player.Speed;
		Step();
		Assert.True(Player.Speed < speed);

		// Shaking the watch brings the speed up to maxSpeed and no further; hurdles are cleared.
		Assert.True(top < 5.5f);
		shaking = true;
		// top tracks the highest player speed. The race must end with it between 5.5 and the
		// maximum speed of 6.
		RunUntil(() => top > 5.5f);
		// Jumps are counted now, so a larger count at the finish shows that later hurdles were
		// cleared.
		int cleared = Player.animator.Triggers.Count(t => t == "Jump");
		RunRace();
		Assert.InRange(top, 5.5f, 6f);
		Assert.True(Player.animator.Triggers.Count(t => t == "Jump") > cleared);
		Assert.Empty(hurdles[9].Triggers);
		// The HUD time joined with a space, the same form FormatTime produces, so it can be
		// compared with the result label, the best label and the stored score.
		string time = ui.playSecTimerLabel.text + " " + ui.playMilliTimerLabel.text;

		RunUntil(() => State == 1004);
		RunUntil(() => State == 1005);
		Assert.Equal(4, finished.Count);
		for (int i = 0; i < 4; i++)
			Assert.Contains(Places[i], finished[i].animator.Triggers);
		Assert.True(mode.podium.activeSelf);
		// Sorting by height, highest first, must give the finishing order on the podium.
		Assert.Equal(finished, racers.OrderByDescending(r => r.transform.position.y));
		int rank = finished.IndexOf(Player) + 1;
		Assert.Equal("#" + rank, ui.resultRankingLabel.text);
		Assert.Equal(Medals[rank - 1], ui.medalSprite.spriteName);
		Assert.Equal(time, ui.resultTimerLabel.text);
		Assert.Equal(time, ui.bestTimerLabel.text);
		Assert.True(ui.newHighScoreSprite.activeSelf);
		Assert.Equal(time, new GameProfileHolder().GetGameProfile().ModeProfiles["RunGameMode"].Scores.GetCompletionTime());

		// Two frames after play again, the state id is 1001 and the runners are back at their
		// starts, with the podium hidden and the track rebuilt to the same counts.
		result.OnPlayAgainButtonPressed();
		Step();
		Step();
		Assert.Equal(1001, State);
		Assert.Equal(start, racers.Select(r => r.transform.position));
		Assert.False(mode.podium.activeSelf);
		Assert.Equal(3, track.transform.childCount);
		Assert.Equal(40, track.hurdleParent.transform.childCount);
	}

	[Theory]
	[InlineData(2f, "Kicked", null, true)]
	[InlineData(1.25f, "Fall", "Fail", true)]
	[InlineData(0.9f, "Touched", "Jump", false)]
	[InlineData(0.5f, null, "Jump", false)]
	public void AHurdleIsJudgedByThePlayerSpeed(float jumpRatio, string hurdleTrigger, string playerTrigger, bool penalty)
	{
		// At a speed of about 3.8: kicked below 4 x ratio / 1.5, fallen below 4 x ratio, touched below 4.4 x ratio.
		Load(4f, 4f, jumpRatio, 1, 1f, 1f, 1f);
		RunPlayerHurdleMotor first = UnityEngine.Object.FindObjectsOfType(typeof(RunPlayerHurdleMotor)).Cast<RunPlayerHurdleMotor>().OrderBy(h => h.transform.position.z).Last();
		RunUntil(() => Player.transform.position.z < first.transform.position.z + 1.2f);
		float speed = Player.Speed;
		// At about 3.8 with base and maximum 4, the worked example goes as follows. Ratio 2: 3.8 <
		// 5.33, so kicked. Ratio 1.25: 3.8 is between 3.33 and 5, so a fall. Ratio 0.9: 3.8 is
		// between 3.6 and 3.96, so touched. Ratio 0.5: 3.8 > 2.2, so a clean jump.
		Assert.InRange(speed, 3.7f, 3.9f);
		RunUntil(() => Player.transform.position.z < first.transform.position.z + 0.5f);
		Assert.Equal(hurdleTrigger, first.GetComponent<Animator>().Triggers.SingleOrDefault());
		// After the first two player triggers, at most one more may follow, and it must match the
		// expected one.
		Assert.Equal(playerTrigger, Player.animator.Triggers.Skip(2).SingleOrDefault());
		Assert.Equal(penalty, Player.GetComponentInChildren<RunnerFXManager>()._failFX.isPlaying);
		Step();
		// A penalty must show the fail effect playing and a lower speed one frame later.
		Assert.Equal(penalty, Player.Speed < speed);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(3)]
	public void ThePlayerIsRankedAfterTheRunnersAlreadyIn(int faster)
	{
		// The player runs at a fixed 4. AI runners counted by faster get 6 and the rest 3.5, so
		// exactly that many finish first. For faster 1, runner 0 gets 6 while runners 2 and 3 get
		// 3.5.
		Load(4f, 4f, 0.5f, 1, faster > 0 ? 6f : 3.5f, faster > 1 ? 6f : 3.5f, faster > 2 ? 6f : 3.5f);
		RunRace();
		// finished includes the player, hence the minus one.
		Assert.Equal(faster, finished.Count - 1);
		Assert.Equal("MotionSport_chiffre" + (faster + 1), ui.rankingSprite.spriteName);
		RunUntil(() => State == 1005);
		Assert.Contains(Places[faster], Player.animator.Triggers);
		Assert.Equal("#" + (faster + 1), ui.resultRankingLabel.text);
		Assert.Equal(Medals[faster], ui.medalSprite.spriteName);
	}

	[Fact]
	public void ASlowerTimeKeepsTheStoredBest()
	{
		Load(4f, 4f, 0.5f, 1, 5f, 5f, 5f);
		// The stored 1.5 beats any time this race can take. It must stay stored, be shown as "1
		// 50", and cause no profile file to be written.
		Profile.Scores.RawScore = "1.5";
		RunUntil(() => State == 1005);
		Assert.Equal("1.5", Profile.Scores.RawScore);
		Assert.Equal("1 50", ui.bestTimerLabel.text);
		Assert.NotEqual("1 50", ui.resultTimerLabel.text);
		Assert.False(ui.newHighScoreSprite.activeSelf);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Profile0.sav")));
	}
}
