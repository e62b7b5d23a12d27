/*
 * Drives the goalkeeper mode through a hand-built scene. FootScene registers a builder for
 * "FootGameMode" and a TestWatch under a Java class name, then wires the mode, its states, UI
 * labels, ball manager, keeper and trigger colliders by hand. Its helpers send OnFireAnimation and
 * OnTriggerEnter directly, the messages the kick animation and the physics trigger would send, so
 * no animation or physics runs. The tests start a round and check the keeper's answer to the watch
 * angle, scoring, combo, the junk penalty, the timer, and the result medal, rank and saved best.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Core;
using Xunit;

/// <summary>
/// The foot scene as the game holds it, built when "FootGameMode" loads.
/// </summary>
class FootScene
{
	internal FootGameMode Mode;
	internal FootUIManager Ui;
	internal FootPlayState Play;
	internal FootResultState Result;
	internal MSPauseState Pause;
	internal HUDManager Hud;
	internal FootBallManager Balls;
	internal FootGoalKeeperMotor Keeper;
	internal FootProjectileInterceptor Hands, Goal;
	internal Camera GameCam;
	internal TestWatch Watch = new TestWatch();

	internal FootScene()
	{
		// Both registrations live in state that World.Reset clears, so a FootScene belongs to one
		// test and is made after the constructor's reset.
		Host.RegisterJavaClass("com/selmelix/androidwearsensors/HandHeld", Watch);
		Host.RegisterScene("FootGameMode", Build);
	}

	/// <summary>
	/// The ids are 1001 intro, 1002 play, 1003 pause, 1004 outro and 1005 result, as the panel
	/// asserts in GameModeTests pair them.
	/// </summary>
	internal int State { get { return Mode.GetCurrentState().StateId; } }

	void Build()
	{
		GameObject prefabs = new GameObject("Prefabs");
		// Templates sit under this inactive holder, and the World loop walks only objects active
		// in hierarchy. So the templates get no Awake, Start or Update.
		prefabs.SetActive(false);
		TestWorld.AddSounds("SFX_Kick", "SFX_Stop", "SFX_Impact", "VO_Three", "SFX_Go", "MUS_Main_1", "MUS_Main_2");
		// The camera is added under a new "CameraMover" Animator object. That object is then got
		// back through the camera's parent and used as the mover for the intro, outro and result
		// states.
		Camera moverCam = TestWorld.Add<Camera>("MoverCam", TestWorld.Add<Animator>("CameraMover").transform);
		GameObject mover = moverCam.transform.parent.gameObject;
		GameCam = TestWorld.Add<Camera>("GameCam");
		GameCam.gameObject.AddComponent<CameraShaker>();
		// The game camera starts inactive. The play state is given it as both the camera to
		// activate and the camera to deactivate.
		GameCam.gameObject.SetActive(false);

		GameObject modeObject = new GameObject("FootGameMode");
		Mode = modeObject.AddComponent<FootGameMode>();
		Mode.playMusic = true;
		Ui = modeObject.AddComponent<FootUIManager>();
		Ui.scoreLabel = TestWorld.Add<UILabel>("Score");
		Ui.timerLabel = TestWorld.Add<UILabel>("Timer");
		Ui.resultLabel = TestWorld.Add<UILabel>("Result");
		Ui.bestResultLabel = TestWorld.Add<UILabel>("Best");
		Ui.comboLabel = TestWorld.Add<UILabel>("Combo");
		Ui.resultRankingLabel = TestWorld.Add<UILabel>("Rank");
		Ui.floatingTextPrefab = TestWorld.Add<UILabel>("FloatingText", prefabs.transform).gameObject;
		Ui.floatingTextPrefab.AddComponent<MSFloatingTextMovement>();
		Ui.floatingTextParent = new GameObject("FloatingTexts");
		Ui.medalSprite = TestWorld.Add<UISprite>("Medal");
		Ui.countdownSprite = TestWorld.Add<UISprite>("Countdown");
		Ui.countdownTweener = Ui.countdownSprite.gameObject.AddComponent<TweenAlpha>();
		Ui.newHighScoreSprite = new GameObject("NewHighScore");

		FootIntroState intro = modeObject.AddComponent<FootIntroState>();
		intro.cameraMover = mover;
		intro.cameraToActivate = intro.cameraToDeactivate = moverCam;
		Play = modeObject.AddComponent<FootPlayState>();
		Play.cameraToActivate = Play.cameraToDeactivate = GameCam;
		Play.UIroot = TestWorld.Add<UIRoot>("UIRoot");
		FootOutroState outro = modeObject.AddComponent<FootOutroState>();
		outro.cameraMover = mover;
		outro.cameraToActivate = outro.cameraToDeactivate = moverCam;
		Result = modeObject.AddComponent<FootResultState>();
		Result.cameraMover = mover;
		Result.cameraToActivate = Result.cameraToDeactivate = moverCam;
		Pause = modeObject.AddComponent<MSPauseState>();
		// There are two trigger interceptors: this one on the mode object names "OnGoal", and the
		// one under the keeper names "OnHit". Reach sends OnTriggerEnter to whichever one the test
		// picks.
		Goal = Interceptor("Goal", modeObject.transform, "OnGoal");

		Balls = TestWorld.Add<Animator>("BallManager").gameObject.AddComponent<FootBallManager>();
		Balls.enabled = false;
		Balls.ballPrefab = Projectile("Ball", prefabs);
		// Junk is a projectile template with a FootJunk script and an inactive "Can" child. With
		// junkSpawnRate 0 kicks give balls; tests set the rate to 1 for a single kick to get junk.
		GameObject junk = Projectile("Junk", prefabs);
		junk.AddComponent<FootJunk>();
		new GameObject("Can").transform.parent = junk.transform;
		junk.transform.GetChild(0).gameObject.SetActive(false);
		Balls.junkPrefabs = new[] { junk };
		Balls.junkSpawnRate = 0f;
		// A kicked ball is expected to carry one of these forces, checked by its z value of 100,
		// 200 or 300.
		Balls.forces = new[] { new Vector3(0, 5, 100), new Vector3(0, 5, 200), new Vector3(0, 5, 300) };
		Balls.fireFX = TestWorld.Add<ParticleSystem>("FireFX");
		Mode.ballManager = Balls;

		Keeper = TestWorld.Add<FootGoalKeeperMotor>("Keeper");
		Keeper.transform.position = new Vector3(0, 0, 10);
		TestWorld.Add<Animator>("Model", Keeper.transform);
		Keeper.stopFX = TestWorld.Add<ParticleSystem>("StopFX", Keeper.transform);
		Keeper.failFX = TestWorld.Add<ParticleSystem>("FailFX", Keeper.transform);
		Hands = Interceptor("Hands", Keeper.transform, "OnHit");
		Mode.goalKeeper = Keeper;

		Hud = TestWorld.Add<HUDManager>("HUD");
		Hud.IntroPanel = new GameObject("IntroPanel");
		Hud.HUDPanel = new GameObject("HUDPanel");
		Hud.PausePanel = new GameObject("PausePanel");
		Hud.OutroPanel = new GameObject("OutroPanel");
		Hud.ResultPanel = new GameObject("ResultPanel");
	}

	static FootProjectileInterceptor Interceptor(string name, Transform parent, string function)
	{
		BoxCollider box = TestWorld.Add<BoxCollider>(name, parent);
		box.isTrigger = true;
		FootProjectileInterceptor interceptor = box.gameObject.AddComponent<FootProjectileInterceptor>();
		interceptor.functionName = function;
		return interceptor;
	}

	static GameObject Projectile(string tag, GameObject holder)
	{
		GameObject projectile = TestWorld.Add<Rigidbody>(tag, holder.transform).gameObject;
		projectile.tag = tag;
		projectile.AddComponent<SphereCollider>();
		projectile.AddComponent<FootProjectile>();
		return projectile;
	}

	/// <summary>
	/// The kick's animation event; answers the projectile it launched.
	/// </summary>
	internal Rigidbody Kick()
	{
		Balls.SendMessage("OnFireAnimation");
		Transform t = Balls.transform;
		// The newest projectile is taken as the last child of the ball manager, so this relies on
		// launched projectiles being parented there in order.
		return t.GetChild(t.childCount - 1).GetComponent<Rigidbody>();
	}

	/// <summary>
	/// The projectile reaches the keeper's hands (or the goal), as physics would report it.
	/// </summary>
	internal void Reach(FootProjectileInterceptor interceptor, Rigidbody projectile)
	{
		interceptor.SendMessage("OnTriggerEnter", projectile.GetComponent<Collider>());
	}

	internal void Save()
	{
		// A save: a kick whose projectile reaches the keeper's hands at once.
		Reach(Hands, Kick());
	}

	internal static bool Playing(string sound)
	{
		// Looks over the AudioSource objects found in the scene for one playing a clip of the
		// given name. Returns false when none matches.
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.isPlaying && source.clip.name == sound)
			{
				return true;
			}
		}
		return false;
	}
}

public class FootTests
{
	public FootTests()
	{
		TestWorld.Reset();
	}

	FootScene StartRound()
	{
		FootScene s = new FootScene();
		TestWorld.LoadMode("FootGameMode");
		// Waits for the play state, 1002, so each round test starts with the clock running.
		TestWorld.RunUntil(() => s.State == 1002);
		return s;
	}

	[Fact]
	public void GoalkeeperRoundSavesBallsPaysForJunkAndGivesTheMedal()
	{
		FootScene s = StartRound();
		// Watch angle maps to keeper side with the sign flipped. AngleX -1 is expected to put the
		// keeper between x 1.3 and 1.65, AngleX 2 between -1.65 and -1.3, and a disconnected watch
		// near 0.
		s.Watch.AngleX = -1f;
		Animator kicker = s.Balls.GetComponent<Animator>();
		Assert.Empty(kicker.Triggers);
		// This is one half-second frame. "29:50" reads as 29.50 seconds, with ':' as the decimal
		// mark, the way GameModeTests.Seconds parses it.
		Host.Frame(0.5f);
		Assert.Equal("29:50", s.Ui.timerLabel.text);
		TestWorld.RunUntil(() => kicker.Triggers.Count == 1);
		float firstKick = Time.time;
		TestWorld.RunUntil(() => kicker.Triggers.Count == 2);
		// The gap between the two "Fire" triggers must match preSpawnTime to one decimal place,
		// which is what xUnit's precision argument sets.
		Assert.Equal(s.Balls.preSpawnTime, Time.time - firstKick, 1);
		Assert.Equal(new[] { "Fire", "Fire" }, kicker.Triggers);
		Assert.InRange(s.Keeper.transform.localPosition.x, 1.3f, 1.65f);
		s.Watch.AngleX = 2f;
		Host.Run(30, TestWorld.FrameTime);
		Assert.InRange(s.Keeper.transform.localPosition.x, -1.65f, -1.3f);
		s.Watch.Connected = false;
		Host.Run(30, TestWorld.FrameTime);
		Assert.InRange(s.Keeper.transform.localPosition.x, -0.3f, 0.3f);

		// The test expects six saves in a row to add 10 times the combo, with the combo capped at
		// 5. So the points go 10, 20, 30, 40, 50, 50 and the totals 10, 30, 60, 100, 150, 200, as
		// the floating texts then show.
		foreach (int total in new[] { 10, 30, 60, 100, 150, 200 })
		{
			Rigidbody ball = s.Kick();
			Assert.Equal("Ball", ball.tag);
			Assert.Contains(ball.Forces[0].z, new[] { 100f, 200f, 300f });
			s.Reach(s.Hands, ball);
			// A saved ball is expected to end with a z velocity between 5 and 15.
			Assert.InRange(ball.velocity.z, 5f, 15f);
			Assert.Equal(total.ToString(), s.Ui.scoreLabel.text);
		}
		List<string> texts = new List<string>();
		foreach (Transform text in s.Ui.floatingTextParent.transform)
		{
			texts.Add(text.GetComponent<UILabel>().text);
		}
		Assert.Equal(new[] { "+10", "+20", "+30", "+40", "+50", "+50" }, texts);
		Assert.True(FootScene.Playing("SFX_Kick") && FootScene.Playing("SFX_Stop"));
		Assert.Contains("Block", s.Keeper.GetComponentInChildren<Animator>().Triggers);

		// A rate of 1 for one kick gives junk; setting it back to 0 keeps later kicks as balls.
		s.Balls.junkSpawnRate = 1f;
		Rigidbody junk = s.Kick();
		s.Balls.junkSpawnRate = 0f;
		Assert.Equal("Junk", junk.tag);
		Vector3 cameraAt = s.GameCam.transform.localPosition;
		s.Reach(s.Hands, junk);
		// Saving junk takes 50 off (200 to 150) and resets the combo to x1. The game camera is
		// expected to move during the next frame.
		Assert.Equal("150", s.Ui.scoreLabel.text);
		Assert.Equal("x1", s.Ui.comboLabel.text);
		Assert.True(FootScene.Playing("SFX_Impact"));
		Host.Frame(TestWorld.FrameTime);
		Assert.NotEqual(cameraAt, s.GameCam.transform.localPosition);

		// After the junk, a save scores 10 at x1 and shows x2 (150 to 160). A ball into the goal
		// scores nothing and drops the combo back to x1.
		s.Save();
		Assert.Equal("x2", s.Ui.comboLabel.text);
		s.Reach(s.Goal, s.Kick());
		Assert.Equal("x1", s.Ui.comboLabel.text);

		TestWorld.RunUntil(() => s.State == 1004);
		Assert.Equal("0:00", s.Ui.timerLabel.text);
		// Once the outro (1004) is reached, another fire animation must add no projectile.
		int projectiles = s.Balls.transform.childCount;
		s.Balls.SendMessage("OnFireAnimation");
		Assert.Equal(projectiles, s.Balls.transform.childCount);
		TestWorld.RunUntil(() => s.State == 1005);
		// 160 is under 300, so the result gives the "chocolat" medal and rank #4. It is also a new
		// best, shown on screen and written to the profile file as ScoreRaw.
		Assert.Equal("160", s.Ui.resultLabel.text);
		Assert.Equal("160", s.Ui.bestResultLabel.text);
		Assert.Equal("#4", s.Ui.resultRankingLabel.text);
		Assert.Equal("MotionSport_hud_trophee_chocolat", s.Ui.medalSprite.spriteName);
		Assert.True(s.Ui.newHighScoreSprite.activeSelf);
		Assert.Contains("<ScoreRaw>160</ScoreRaw>", File.ReadAllText(Application.persistentDataPath + "/Profile0.sav"));

		// Play again goes back to the play state with the score at 0 and the combo reset, so the
		// first save scores 10 again.
		s.Result.OnPlayAgainButtonPressed();
		TestWorld.RunUntil(() => s.State == 1002);
		Assert.Equal("0", s.Ui.scoreLabel.text);
		s.Save();
		Assert.Equal("10", s.Ui.scoreLabel.text);
	}

	[Theory]
	[InlineData("BBBBBBB", "250", "x5")]
	[InlineData("BJB", "10", "x2")]
	public void ComboStopsAtFiveAndJunkNeverTakesTheScoreBelowZero(string kicks, string score, string combo)
	{
		FootScene s = StartRound();
		foreach (char kick in kicks)
		{
			s.Balls.junkSpawnRate = kick == 'J' ? 1f : 0f;
			s.Save();
		}
		Assert.Equal(score, s.Ui.scoreLabel.text);
		Assert.Equal(combo, s.Ui.comboLabel.text);
	}

	[Theory]
	[InlineData(299, "", "chocolat", 4, true)]
	[InlineData(300, "", "bronze", 3, true)]
	[InlineData(449, "", "bronze", 3, true)]
	[InlineData(450, "", "argent", 2, true)]
	[InlineData(599, "", "argent", 2, true)]
	[InlineData(600, "", "or", 1, true)]
	[InlineData(150, "500", "chocolat", 4, false)]
	[InlineData(450, "450", "argent", 2, false)]
	public void ResultGivesTheMedalAndKeepsTheHigherBest(int score, string best, string medal, int rank, bool newBest)
	{
		FootScene s = new FootScene();
		TestWorld.LoadMode("FootGameMode");
		ModeProfile foot = Singleton<GameServices>.Instance.profileService.GetGameProfile().ModeProfiles["FootGameMode"];
		// The stored best is set before the result runs. Rows with an empty best expect the new
		// score to become the best.
		foot.Scores = new ScoreRecord(best, 0);
		// The score is set and the result shown straight after the load, with no round played.
		s.Mode.SetScore(score);
		s.Mode.ShowResult();
		Assert.Equal("MotionSport_hud_trophee_" + medal, s.Ui.medalSprite.spriteName);
		Assert.Equal("#" + rank, s.Ui.resultRankingLabel.text);
		Assert.Equal(newBest, s.Ui.newHighScoreSprite.activeSelf);
		Assert.Equal(newBest ? score.ToString() : best, s.Ui.bestResultLabel.text);
		Assert.Equal(newBest ? score.ToString() : best, foot.Scores.RawScore);
	}
}
