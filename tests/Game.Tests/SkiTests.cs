/*
 * Tests the ski mode and the circuit managers that lay out its road pieces. BuildSkiScene,
 * registered in the constructor, builds the scene on load: four straight pieces of ten markers
 * each, a skier Vehicle with a ski Animator and collider, and the mode with its UI and states.
 * Enter delivers OnTriggerEnter from a new trigger item straight to the ski collider, and
 * FinishRace uses it for the end line. The long test plays a race and a replay. The others check
 * marker stepping across piece joins, chaining and moving pieces, and nearest-segment search.
 */
using System.Linq;
using UnityEngine;
using Core;
using Xunit;

public class SkiTests
{
	// A straight slope: each marker 2.5 lower and 5 further on, facing down the slope.
	static readonly Vector3 Step = new Vector3(0f, -2.5f, 5f);

	/// <summary>
	/// Registered under the Java class path, so setting AngleX tilts the skier.
	/// </summary>
	readonly TestWatch watch = new TestWatch();
	DynCircuitManager circuit;
	SkiGameMode mode;
	Vehicle skier;
	Animator ski;
	BoxCollider skiCollider;
	SkiUIManager ui;
	SkiResultState result;

	public SkiTests()
	{
		TestWorld.Reset();
		Host.RegisterJavaClass("com/selmelix/androidwearsensors/HandHeld", watch);
		Host.RegisterScene("SkiGameMode", BuildSkiScene);
	}

	// A piece whose _GenLoc children sit at point(k), each turned toward the next.
	static RoadPiece Piece(string name, Vector3 position, int count, System.Func<int, Vector3> point)
	{
		RoadPiece piece = TestWorld.Add<RoadPiece>(name);
		piece.transform.position = position;
		for (int k = 0; k < count; k++)
		{
			// Markers get a three-digit index, for example Piece0_GenLoc007.
			Transform marker = new GameObject(name + "_GenLoc" + k.ToString("000")).transform;
			marker.parent = piece.transform;
			marker.localPosition = point(k);
			// Each marker looks toward point(k + 1), so the last marker still faces the way the
			// piece would continue.
			marker.localRotation = Quaternion.LookRotation(point(k + 1) - point(k));
		}
		return piece;
	}

	/// <summary>
	/// The component is added while inactive, so its fields can be set before activation runs
	/// Awake.
	/// </summary>
	static T Inactive<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static bool Playing(string clip)
	{
		// True while any source is playing a clip with that name.
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
	}

	void BuildSkiScene()
	{
		TestWorld.AddSounds("VO_Three", "VO_Two", "VO_One", "SFX_Go", "VO_Go", "MUS_Main_1", "MUS_Main_2", "SFX_Skiing", "SFX_Good", "SFX_Jump", "SFX_Impact", "SFX_Fail", "SFX_End", "SFX_Second_Third", "SFX_Fourth");

		circuit = Inactive<DynCircuitManager>("Circuit");
		circuit.tag = "CircuitMgr";
		// Pieces start 30 apart along x, with markers one Step apart from each piece's origin, so
		// each piece spans 9 steps.
		circuit.RoadPieces = Enumerable.Range(0, 4).Select(i => Piece("Piece" + i, new Vector3(30f * i, 0f, 0f), 10, k => Step * k)).ToArray();
		circuit.gameObject.SetActive(true);

		Camera camera = TestWorld.Add<Camera>("Camera");
		camera.tag = "MainCamera";

		skier = Inactive<Vehicle>("Skier");
		skier.gameObject.AddComponent<Player>();
		ski = TestWorld.Add<Animator>("Ski", skier.transform);
		ski.PlayedStateTag = "Unblockable";
		ski.gameObject.AddComponent<TriggerReceiver>();
		ski.gameObject.AddComponent<SkiFxManager>();
		skiCollider = ski.gameObject.AddComponent<BoxCollider>();
		skier.gameObject.SetActive(true);

		mode = Inactive<SkiGameMode>("SkiGameMode");
		GameObject modeObject = mode.gameObject;
		mode.playMusic = true;
		mode.playerVehicle = skier;
		mode.shaker = camera.gameObject.AddComponent<CameraShaker>();
		mode.UIroot = TestWorld.Add<UIRoot>("UIRoot");
		ui = modeObject.AddComponent<SkiUIManager>();
		ui.scoreLabel = TestWorld.Add<UILabel>("Score");
		ui.comboLabel = TestWorld.Add<UILabel>("Combo");
		ui.resultLabel = TestWorld.Add<UILabel>("Result");
		ui.bestResultLabel = TestWorld.Add<UILabel>("Best");
		ui.resultRankingLabel = TestWorld.Add<UILabel>("Rank");
		ui.medalSprite = TestWorld.Add<UISprite>("Medal");
		ui.countdownSprite = TestWorld.Add<UISprite>("Countdown");
		ui.countdownTweener = ui.countdownSprite.gameObject.AddComponent<TweenScale>();
		ui.newHighScoreSprite = new GameObject("NewHighScore");
		ui.floatingTextParent = new GameObject("FloatingTexts");
		// The floating text template stays inactive.
		ui.floatingTextPrefab = Inactive<MSFloatingTextMovement>("FloatingText").gameObject.AddComponent<UILabel>().gameObject;
		GameObject mover = TestWorld.Add<Animator>("CameraMover").gameObject;
		Camera introCamera = TestWorld.Add<Camera>("IntroCamera"), raceCamera = TestWorld.Add<Camera>("RaceCamera");
		SkiIntroState intro = modeObject.AddComponent<SkiIntroState>();
		intro.cameraMover = mover; intro.cameraToActivate = introCamera; intro.cameraToDeactivate = introCamera;
		SkiRaceState race = modeObject.AddComponent<SkiRaceState>();
		race.cameraToActivate = raceCamera; race.cameraToDeactivate = raceCamera;
		SkiOutroState outro = modeObject.AddComponent<SkiOutroState>();
		outro.cameraMover = mover; outro.cameraToActivate = introCamera; outro.cameraToDeactivate = raceCamera;
		result = modeObject.AddComponent<SkiResultState>();
		result.cameraMover = mover; result.cameraToActivate = introCamera; result.cameraToDeactivate = raceCamera;
		modeObject.AddComponent<MSPauseState>();
		modeObject.SetActive(true);
		TestWorld.Add<HUDManager>("HUD");
	}

	void Enter<T>(string name) where T : TriggerItem
	{
		// Delivered at once with the ski's collider, without waiting for a frame.
		TestWorld.Add<BoxCollider>(name).gameObject.AddComponent<T>().SendMessage("OnTriggerEnter", skiCollider);
	}

	void FinishRace()
	{
		// The skier must stop at the end line: its position is unchanged once the state id reaches
		// 1005, and the ski Animator has received EndTrigger.
		Enter<TriggerEndLine>("EndLine");
		Vector3 stoppedAt = skier.transform.position;
		TestWorld.RunUntil(() => mode.GetCurrentState().StateId == 1005);
		Assert.Equal(stoppedAt, skier.transform.position);
		Assert.Contains("EndTrigger", ski.Triggers);
	}

	[Fact]
	public void SkierRunsTheEndlessSlopeScoresAndKeepsTheBest()
	{
		// The menu mode is loaded first with its music playing, so the test can check that exactly
		// one music source is still playing once the ski countdown starts.
		Host.RegisterScene("MenuGameMode", () =>
		{
			TestWorld.AddSounds("MUS_Main_1", "MUS_Main_2");
			TestWorld.Add<MSMenuGameMode>("MenuGameMode").playMusic = true;
		});
		TestWorld.LoadMode("MenuGameMode");
		TestWorld.RunUntil(() => TestWorld.MusicPlaying() == 1);
		TestWorld.LoadMode("SkiGameMode");
		TestWorld.RunUntil(() => Playing("VO_Three"));
		Assert.Equal(1, TestWorld.MusicPlaying());
		Assert.Equal("MotionSport_chiffre3", ui.countdownSprite.spriteName);
		Assert.False(Playing("SFX_Go") || skier.IsRunning);
		TestWorld.RunUntil(() => skier.IsRunning);
		Assert.True(Playing("VO_Two") && Playing("VO_One") && Playing("SFX_Go") && Playing("VO_Go"));
		Assert.Equal("MotionSport_go", ui.countdownSprite.spriteName);

		// Tilted one way the lane moves out toward that side, never past the track's edge.
		watch.AngleX = -1f;
		RoadPiece first = circuit.RoadPieces[0];
		Vector3 start = first.Markers[0].Position;
		Vector3 last = skier.transform.position;
		float lane = 0f;
		int rebuilds = 0;
		// Runs until the head piece has changed twice. On every frame the skier must move forward
		// in z and stay on the line through the first marker along Step, checked by a cross
		// product near zero. The ski's side offset may only grow and must stay within half the
		// track width.
		for (int frame = 0; rebuilds < 2; frame++)
		{
			Assert.True(frame < 600, "the skier did not pass piece 2 twice");
			RoadPiece head = circuit.RoadPieces[0];
			Host.Frame(TestWorld.FrameTime);
			rebuilds += head == circuit.RoadPieces[0] ? 0 : 1;
			Vector3 now = skier.transform.position;
			Assert.True(now.z > last.z, "the skier stopped at frame " + frame);
			Assert.InRange(Vector3.Cross(now - start, Step).magnitude, 0f, 0.01f);
			last = now;
			float x = ski.transform.localPosition.x;
			Assert.InRange(x, lane, circuit.TrackWidth / 2f);
			lane = x;
		}
		// Each change moves the head piece to the end: [0,1,2,3] becomes [1,2,3,0] and then
		// [2,3,0,1], so the first piece is now at index 2.
		Assert.Same(first, circuit.RoadPieces[2]);
		Assert.True(lane > 1f);
		// Ten frames tilted the other way must bring the ski back from the edge.
		watch.AngleX = 1f;
		Host.Run(10, TestWorld.FrameTime);
		Assert.True(ski.transform.localPosition.x < lane);

		// Two flags give 150 at x3, and the jump adds 250 for 400 at x5. The tree takes off 20 and
		// resets the combo to x1, then a flag and a malus leave 430 at x1.
		Enter<TriggerBonus>("Flag");
		Enter<TriggerBonus>("Flag");
		Assert.Equal("150", ui.scoreLabel.text);
		Assert.Equal("x3", ui.comboLabel.text);
		Enter<TriggerJump>("Jump");
		Assert.Equal("400", ui.scoreLabel.text);
		Assert.Equal("x5", ui.comboLabel.text);
		Enter<TriggerAreaObstacle>("Tree");
		Assert.Equal("380", ui.scoreLabel.text);
		Assert.Equal("x1", ui.comboLabel.text);
		Assert.Contains("Tree", ski.Triggers);
		Enter<TriggerBonus>("Flag");
		Enter<TriggerMalus>("Malus");
		Assert.Equal("430", ui.scoreLabel.text);
		Assert.Equal("x1", ui.comboLabel.text);
		// After restoring a vehicle state the skier must face down the straight slope.
		skier.GetComponent<Player>().RestoreVehicleState(1, 2, 1f, 0.5f);
		Near(Step.normalized, skier.transform.forward);

		FinishRace();
		Assert.Equal("430", ui.resultLabel.text);
		// A score of 430 ranks #3 with bronze and is saved as a new best.
		Assert.Equal("#3", ui.resultRankingLabel.text);
		Assert.Equal("MotionSport_hud_trophee_bronze", ui.medalSprite.spriteName);
		Assert.True(ui.newHighScoreSprite.activeSelf);
		Assert.Equal("430", new GameProfileHolder().GetGameProfile().ModeProfiles["SkiGameMode"].Scores.RawScore);

		// Play again must load two levels, the last being the ski mode, and the wait lasts until
		// loading ends.
		int loads = Host.LoadedLevels.Count;
		result.OnPlayAgainButtonPressed();
		TestWorld.RunUntil(() => Host.LoadedLevels.Count == loads + 2 && !LoadingMgr.IsLoadingInProgress);
		Assert.Equal("SkiGameMode", Host.LoadedLevels.Last());
		TestWorld.RunUntil(() => mode.GetCurrentState().StateId == 1002);
		FinishRace();
		// The replay scores nothing, so 0 gets chocolate and 430 stays the best, both on screen
		// and in the saved profile.
		Assert.Equal("0", ui.resultLabel.text);
		Assert.Equal("430", ui.bestResultLabel.text);
		Assert.Equal("MotionSport_hud_trophee_chocolat", ui.medalSprite.spriteName);
		Assert.False(ui.newHighScoreSprite.activeSelf);
		Assert.Equal("430", new GameProfileHolder().GetGameProfile().ModeProfiles["SkiGameMode"].Scores.RawScore);
	}

	static T Circuit<T>(params RoadPiece[] pieces) where T : CircuitManager
	{
		// Pieces are assigned before activation, so the manager has them when its Awake runs.
		T manager = Inactive<T>("Circuit");
		manager.RoadPieces = pieces;
		manager.gameObject.SetActive(true);
		return manager;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.InRange((expected - actual).magnitude, 0f, 0.01f);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MarkersStepAcrossAPieceBoundaryWithoutAnEmptyStep(bool sharedJoin)
	{
		// With sharedJoin, piece B starts at A's last marker (Step * 3), so B's marker 0 repeats
		// A's marker 3. Without it, B starts one step further on, at Step * 4.
		CircuitManager track = Circuit<CircuitManager>(
			Piece("A", Vector3.zero, 4, k => Step * k),
			Piece("B", Step * (sharedJoin ? 3 : 4), 4, k => Step * k));

		int piece = 0, marker = 3;
		// From A's last marker one increment lands on B's marker 1 when the join is shared,
		// skipping the zero-length step, and on B's marker 0 otherwise.
		track.IncrementMarker(ref piece, ref marker);
		Assert.Equal(new[] { 1, sharedJoin ? 1 : 0 }, new[] { piece, marker });
		// Either way the next point after A's last marker is Step * 4, and half a step on from A's
		// marker 3 is Step * 3.5.
		Near(Step * 4, track.GetNextMarker(0, 3).Position);
		Near(Step * 3.5f, track.GetPointPosition(0, 3, 0.5f));
		track.DecrementMarker(ref piece, ref marker);
		Near(Step * 3, track.RoadPieces[piece].Markers[marker].Position);

		// Every step to the end has a length, and the last one runs on past the end.
		int steps = 0;
		// Walking from A0 to B3 takes 3 steps within A and then 3 or 4 more: 6 with the shared
		// join and 7 without. Each step must be longer than 1, while a full step is about 5.59.
		for (piece = 0, marker = 0; piece != 1 || marker != 3; steps++)
		{
			Assert.True((track.GetNextMarker(piece, marker).Position - track.RoadPieces[piece].Markers[marker].Position).magnitude > 1f);
			track.IncrementMarker(ref piece, ref marker);
		}
		Assert.Equal(sharedJoin ? 6 : 7, steps);
		// Incrementing at the last marker of the last piece stays put, and the next point past it
		// extends one Step beyond.
		track.IncrementMarker(ref piece, ref marker);
		Assert.Equal(new[] { 1, 3 }, new[] { piece, marker });
		Near(track.RoadPieces[1].Markers[3].Position + Step, track.GetNextMarker(1, 3).Position);
	}

	[Fact]
	public void PiecesChainEndToStartAndTheFirstMovesToTheEnd()
	{
		// Curved pieces left about the scene, each turned its own way.
		RoadPiece[] pieces = Enumerable.Range(0, 4).Select(i => Piece("P" + i, new Vector3(100f * i, 7f, -20f), 6, k => new Vector3(0.3f * k * k, -k, 4f * k))).ToArray();
		for (int i = 0; i < 4; i++)
		{
			pieces[i].transform.rotation = Quaternion.Euler(0f, 40f * i, 0f);
		}
		DynCircuitManager track = Circuit<DynCircuitManager>(pieces.ToArray());
		Host.Frame(TestWorld.FrameTime);
		// Each piece's end is recorded after one frame, for comparison after the rebuild.
		Vector3[] kept = pieces.Select(p => p.LastPosition).ToArray();

		// Afterwards the old head is last, and each piece starts where the previous one ends with
		// a rotation within 0.1 degrees. Pieces 1 to 3 keep their end positions, and only piece 0
		// moves.
		track.BuildCircuit(true, true);

		Assert.Equal(new[] { pieces[1], pieces[2], pieces[3], pieces[0] }, track.RoadPieces);
		for (int i = 1; i < 4; i++)
		{
			Near(track.RoadPieces[i - 1].LastPosition, track.RoadPieces[i].FirstPosition);
			Assert.InRange(Quaternion.Angle(track.RoadPieces[i - 1].LastRotation, track.RoadPieces[i].FirstRotation), 0f, 0.1f);
			Near(kept[i], pieces[i].LastPosition);
		}
		Assert.NotEqual(kept[0], pieces[0].LastPosition);
	}

	[Theory]
	[InlineData(0, 21.4f, 2, 3, 0.4f)]
	[InlineData(3, 21.4f, 3, 0, 0f)]
	[InlineData(1, 36.5f, 3, 9, 0.5f)]
	public void NearestSegmentIsSearchedFromTheGivenPiece(int fromPiece, float along, int piece, int marker, float fraction)
	{
		// Each piece starts 9 steps further along the same line, so its marker 9 coincides with
		// the next piece's marker 0.
		CircuitManager track = Circuit<CircuitManager>(Enumerable.Range(0, 4).Select(i => Piece("P" + i, Step * (9 * i), 10, k => Step * k)).ToArray());
		float delta = 0f, length = 0f;
		int foundMarker = 0;

		// The point lies 1.5 to the side of the slope line. Row one: 21.4 from piece 0 falls 3.4
		// steps into piece 2, giving marker 3 and fraction 0.4. Row two: from piece 3, which
		// starts at 27, the search gives marker 0 and fraction 0. Row three: 36.5 from piece 1 is
		// 9.5 steps into piece 3, giving marker 9 and fraction 0.5.
		track.ComputeRelativeCircuitPosition(Step * along + Vector3.right * 1.5f, ref fromPiece, ref foundMarker, ref delta, ref length);

		Assert.Equal(new[] { piece, marker }, new[] { fromPiece, foundMarker });
		// The segment length is one Step, about 5.59, and delta is the fraction of it.
		Assert.Equal(Step.magnitude, length, 3);
		Assert.Equal(fraction * length, delta, 3);
	}
}
