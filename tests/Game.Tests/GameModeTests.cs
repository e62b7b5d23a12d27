/*
 * Checks GameMode's state machine and the screens around it. TestMode and StepState make a bare
 * machine whose states log each enter, NextState call and exit into one list, so the call order
 * and the effect of an unknown or -1 next id can be read back; other tests add pausing and
 * MSTutorialState to it. The remaining tests drive the built foot scene from intro through play,
 * pause, outro and result and back again. They also drive the MessageBox scene through its quit,
 * restart and close answers.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;
using Xunit;

/// <summary>
/// Adds nothing, so only the base GameMode's behaviour is seen.
/// </summary>
class TestMode : GameMode
{
}

/// <summary>
/// A state that answers a set next id and logs what the machine asks of it.
/// </summary>
class StepState : AGameState
{
	internal int Id;
	internal int Next;
	/// <summary>
	/// This is the test class's list, shared by every state of one machine, so calls across states
	/// land in a single order.
	/// </summary>
	internal List<string> Log;

	internal override int StateId { get { return Id; } }

	internal override void OnEnter() { Log.Add("enter " + Id); }

	internal override int NextState()
	{
		Log.Add("next " + Id);
		return Next;
	}

	internal override void OnExit() { Log.Add("exit " + Id); }
}

public class GameModeTests
{
	public GameModeTests()
	{
		TestWorld.Reset();
	}

	/// <summary>
	/// "29:50" becomes "29.50" and parses as 29.5. The invariant culture keeps '.' as the decimal
	/// mark on any machine.
	/// </summary>
	static float Seconds(UILabel timer)
	{
		return float.Parse(timer.text.Replace(':', '.'), System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ModeRunsFromIntroToResultPausesAndPlaysAgain()
	{
		FootScene s = new FootScene();
		TestWorld.LoadMode("FootGameMode");
		// The intro state, 1001, is expected as soon as LoadMode returns, with the intro panel
		// showing.
		Assert.Equal(1001, s.State);
		Assert.True(s.Hud.IntroPanel.activeSelf);
		// The countdown is expected to show "MotionSport_chiffre3" with VO_Three, then
		// "MotionSport_go" with SFX_Go, and then to be hidden once play starts.
		TestWorld.RunUntil(() => s.Ui.countdownSprite.spriteName == "MotionSport_chiffre3");
		Assert.True(FootScene.Playing("VO_Three"));
		TestWorld.RunUntil(() => s.Ui.countdownSprite.spriteName == "MotionSport_go");
		Assert.True(FootScene.Playing("SFX_Go"));
		TestWorld.RunUntil(() => s.State == 1002);
		Assert.True(s.Hud.HUDPanel.activeSelf);
		Assert.False(s.Ui.countdownSprite.gameObject.activeSelf);

		// One save makes the score 10. It is checked after the pause round trip to show that
		// pausing kept it.
		s.Save();
		Host.Run(30, TestWorld.FrameTime);
		float timer = Seconds(s.Ui.timerLabel);
		// Pausing from play enters 1003 with time scale 0, so 30 more frames must leave the timer
		// as it was.
		s.Hud.TogglePause();
		Assert.Equal(1003, s.State);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(s.Hud.PausePanel.activeSelf);
		Assert.False(s.Hud.HUDPanel.activeSelf);
		Host.Run(30, TestWorld.FrameTime);
		Assert.Equal(timer, Seconds(s.Ui.timerLabel));
		// Unpausing returns to the very same play state object with time scale 1. The next frame
		// is then expected to take 0.02 to 0.05 seconds off the timer.
		s.Hud.TogglePause();
		Assert.Same(s.Play, s.Mode.GetCurrentState());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(s.Hud.HUDPanel.activeSelf);
		Assert.False(s.Hud.PausePanel.activeSelf);
		Host.Frame(TestWorld.FrameTime);
		Assert.InRange(Seconds(s.Ui.timerLabel), timer - 0.05f, timer - 0.02f);
		Assert.Equal("10", s.Ui.scoreLabel.text);

		TestWorld.RunUntil(() => s.State == 1004);
		Assert.True(s.Hud.OutroPanel.activeSelf);
		TestWorld.RunUntil(() => s.State == 1005);
		Assert.True(s.Hud.ResultPanel.activeSelf);
		Assert.Equal("10", s.Ui.resultLabel.text);
		// Play again restarts from the intro, 1001, rather than going straight into play.
		s.Result.OnPlayAgainButtonPressed();
		TestWorld.RunUntil(() => s.State == 1001);
		Assert.True(s.Hud.IntroPanel.activeSelf);

		TestWorld.RunUntil(() => s.State == 1002);
		Host.Run(30, TestWorld.FrameTime);
		s.Hud.TogglePause();
		Host.Run(30, TestWorld.FrameTime);
		timer = Seconds(s.Ui.timerLabel);
		// The pause "No" answer resumes play within two frames, with the timer running again.
		s.Pause.OnPauseNoButtonPressed();
		Host.Run(2, TestWorld.FrameTime);
		Assert.Same(s.Play, s.Mode.GetCurrentState());
		Assert.True(s.Hud.HUDPanel.activeSelf);
		Assert.False(s.Hud.PausePanel.activeSelf);
		Assert.InRange(Seconds(s.Ui.timerLabel), timer - 0.05f, timer - 0.02f);

		s.Hud.TogglePause();
		// The pause "Yes" answer leaves for the menu. Time scale is back at 1, and no music plays
		// there.
		s.Pause.OnPauseYesButtonPressed();
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, TestWorld.MusicPlaying());
	}

	/// <summary>
	/// The panel is built inactive under a MessageBox object, and its button groups are parented
	/// under it before it is activated. This way its startup finds every field set.
	/// </summary>
	MessageBoxPanel BuildMessageBox()
	{
		GameObject box = new GameObject("MessageBox");
		box.AddComponent<MessageBox>();
		GameObject panelObject = new GameObject("Panel");
		panelObject.transform.parent = box.transform;
		panelObject.SetActive(false);
		MessageBoxPanel panel = panelObject.AddComponent<MessageBoxPanel>();
		panel.NoButtonPanel = new GameObject("NoButton");
		panel.OneButtonPanel = new GameObject("OneButton");
		panel.TwoButtonsPanel = new GameObject("TwoButtons");
		panel.MessageBoxLabel = Label("Text", panelObject);
		panel.OKButtonLabel = Label("OK", panel.OneButtonPanel);
		panel.YesButtonLabel = Label("Yes", panel.TwoButtonsPanel);
		panel.NoButtonLabel = Label("No", panel.TwoButtonsPanel);
		foreach (GameObject buttons in new[] { panel.NoButtonPanel, panel.OneButtonPanel, panel.TwoButtonsPanel })
		{
			buttons.transform.parent = panelObject.transform;
		}
		panelObject.SetActive(true);
		return panel;
	}

	/// <summary>
	/// Each label is a UILocalize on a UILabel. The tests read the shown text from the UILabel and
	/// expect English text for keys such as MENU_QUIT_QUERY.
	/// </summary>
	static UILocalize Label(string name, GameObject parent)
	{
		UILabel label = TestWorld.Add<UILabel>(name, parent.transform);
		return label.gameObject.AddComponent<UILocalize>();
	}

	static string Text(UILocalize label)
	{
		return label.GetComponent<UILabel>().text;
	}

	[Fact]
	public void MessageBoxAsksBeforeQuittingAndAnswers()
	{
		FootScene s = new FootScene();
		MessageBoxPanel panel = null;
		// The panel is built whenever the "MessageBox" scene loads; the first box shown is
		// expected to load it.
		Host.RegisterScene("MessageBox", () => panel = BuildMessageBox());
		TestWorld.LoadMode("FootGameMode");

		s.Hud.SendMessage("Quit");
		Host.Frame(TestWorld.FrameTime);
		Assert.True(panel.TwoButtonsPanel.activeSelf);
		Assert.False(panel.OneButtonPanel.activeSelf || panel.NoButtonPanel.activeSelf);
		Assert.Equal("Leave the game and go back to the menu?", Text(panel.MessageBoxLabel));
		Assert.Equal("Yes", Text(panel.YesButtonLabel));
		Assert.Equal("No", Text(panel.NoButtonLabel));
		// A second box shown while one is up must not load the scene again. Assert.Single expects
		// exactly one "MessageBox" among the loaded levels.
		MessageBox.DisplayMessageBox(new MessageBoxData { Type = MessageBoxType.MBT_OK, MessageBoxText = "MENU_QUIT_QUERY" });
		Host.Frame(TestWorld.FrameTime);
		Assert.Single(Host.LoadedLevels, "MessageBox");
		Assert.Equal("Leave the game and go back to the menu?", Text(panel.MessageBoxLabel));

		// No closes and destroys the panel, records MBR_No and loads nothing. Answering No to
		// Restart likewise leaves FootGameMode loaded only once.
		panel.SendMessage("OnNo");
		TestWorld.RunUntil(() => !panel);
		Assert.Equal(MessageBoxResult.MBR_No, MessageBox.LastResult);
		Assert.False(MessageBox.IsMessageBoxDisplayed());
		Host.Run(10, TestWorld.FrameTime);
		Assert.DoesNotContain("MenuGameMode", Host.LoadedLevels);
		s.Hud.SendMessage("Restart");
		Host.Frame(TestWorld.FrameTime);
		panel.SendMessage("OnNo");
		Host.Run(10, TestWorld.FrameTime);
		Assert.Single(Host.LoadedLevels, "FootGameMode");

		s.Hud.SendMessage("Quit");
		Host.Frame(TestWorld.FrameTime);
		// After Yes, the panel is still alive a frame later, and then the menu loads with MBR_Yes
		// recorded.
		panel.SendMessage("OnYes");
		Host.Frame(TestWorld.FrameTime);
		Assert.True(panel);
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode");
		Assert.Equal(MessageBoxResult.MBR_Yes, MessageBox.LastResult);

		// A box with no buttons shows the NoButton group. CloseMessageBox then closes it and
		// records MBR_Close.
		MessageBox.DisplayMessageBox(new MessageBoxData { Type = MessageBoxType.MBT_NoButton, MessageBoxText = "MENU_LOCKED" });
		Host.Frame(TestWorld.FrameTime);
		Assert.True(panel.NoButtonPanel.activeSelf);
		MessageBox.CloseMessageBox();
		TestWorld.RunUntil(() => !panel);
		Assert.Equal(MessageBoxResult.MBR_Close, MessageBox.LastResult);
	}

	/// <summary>
	/// xUnit makes a new instance per test, so each test starts with an empty log.
	/// </summary>
	List<string> log = new List<string>();

	/// <summary>
	/// State 1001 moves to firstNext, 1002 keeps returning its own id and so stays, and 1003
	/// returns to 1001. Every state gets the same IsPausable.
	/// </summary>
	TestMode Machine(int firstNext, bool pausable)
	{
		GameObject go = new GameObject("Mode");
		TestMode mode = go.AddComponent<TestMode>();
		foreach (int id in new[] { 1001, 1002, 1003 })
		{
			StepState state = go.AddComponent<StepState>();
			state.Id = id;
			state.Next = id == 1001 ? firstNext : id == 1003 ? 1001 : id;
			state.IsPausable = pausable;
			state.Log = log;
		}
		return mode;
	}

	/// <summary>
	/// This runs two frames. A known id exits the old state and enters the new one, whose NextState
	/// is then called. An unknown id, 4242, leaves 1001 current with no exit. -1 exits 1001 and
	/// leaves no current state, which is read here as 0.
	/// </summary>
	[Theory]
	[InlineData(1002, "enter 1001,next 1001,exit 1001,enter 1002,next 1002", 1002)]
	[InlineData(4242, "enter 1001,next 1001,next 1001", 1001)]
	[InlineData(-1, "enter 1001,next 1001,exit 1001", 0)]
	public void NextIdMovesStaysOnUnknownAndStopsOnMinusOne(int next, string expected, int current)
	{
		TestMode mode = Machine(next, true);
		Host.Run(2, TestWorld.FrameTime);
		Assert.Equal(expected, string.Join(",", log));
		Assert.Equal(current, mode.GetCurrentState() == null ? 0 : mode.GetCurrentState().StateId);
	}

	[Fact]
	public void PauseOnlyOverAPausableStateAndResumesWithoutANewEnter()
	{
		// A state that is not pausable ignores PauseGame. Once it is pausable, PauseGame makes the
		// state with id 1003 current.
		TestMode mode = Machine(1001, false);
		Host.Frame(TestWorld.FrameTime);
		mode.PauseGame();
		Assert.Equal(1001, mode.GetCurrentState().StateId);
		mode.GetCurrentState().IsPausable = true;
		mode.PauseGame();
		Assert.Equal(1003, mode.GetCurrentState().StateId);
		log.Clear();
		// State 1003 returns 1001, and the log shows its exit but no new enter of 1001. So
		// resuming goes back to the paused state without entering it again.
		Host.Frame(TestWorld.FrameTime);
		Assert.Equal("next 1003,exit 1003", string.Join(",", log));
		Assert.Equal(1001, mode.GetCurrentState().StateId);
	}

	[Fact]
	public void TutorialPagesItsTipsAndStartsAgainFromTheFirst()
	{
		// The next id of 1001 is 1011, which the test expects to lead to the MSTutorialState added
		// below.
		TestMode mode = Machine(1011, true);
		MSTutorialState tutorial = mode.gameObject.AddComponent<MSTutorialState>();
		tutorial.tipCount = 3;
		tutorial.localization = "HUD_FOOT_TUTO_DESC_";
		tutorial.nextButton = new GameObject("Next");
		tutorial.previousButton = new GameObject("Previous");
		tutorial.tipLabel = TestWorld.Add<UILabel>("Tip");
		tutorial.cameraMover = TestWorld.Add<Animator>("CameraMover").gameObject;
		tutorial.cameraToActivate = tutorial.cameraToDeactivate = TestWorld.Add<Camera>("Camera");
		TestWorld.Add<HUDManager>("HUD").TutorialPanel = new GameObject("TutorialPanel");
		TestWorld.RunUntil(() => mode.GetCurrentState() == tutorial);
		// With tipCount 3, two Next presses reach the last tip, which hides the Next button.
		tutorial.OnNextButtonPressed();
		tutorial.OnNextButtonPressed();
		Assert.Equal("Stop as many balls as you can before the time runs out.", tutorial.tipLabel.text);
		Assert.False(tutorial.nextButton.activeSelf);

		// After Close and two frames, the tutorial is still current and back on the first tip,
		// with Next shown and Previous hidden.
		tutorial.OnCloseTutorialButtonPressed();
		Host.Run(2, TestWorld.FrameTime);
		Assert.Same(tutorial, mode.GetCurrentState());
		Assert.Equal("Move your hands to stop the shots.", tutorial.tipLabel.text);
		Assert.True(tutorial.nextButton.activeSelf);
		Assert.False(tutorial.previousButton.activeSelf);
	}
}
