/*
 * Boot tests: each one builds an EntryPoint on a new GameObject with a boot scene list and
 * advances the world until a level loads. It then checks the order of loaded levels, the current
 * mode name, and what the disclaimer and splash screens show.
 */
using System.Collections.Generic;
using UnityEngine;
using Core;
using Xunit;

public class BootTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the static world is reset before every test.
	/// </summary>
	public BootTests()
	{
		TestWorld.Reset();
	}

	EntryPoint Boot(params string[] bootScenes)
	{
		EntryPoint entryPoint = new GameObject("Boot").AddComponent<EntryPoint>();
		entryPoint.BootSceneSequence = new List<string>(bootScenes);
		return entryPoint;
	}

	[Fact]
	public void BootLoadsTheMenuThroughTheLoadingScreen()
	{
		Boot();
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode");

		Assert.Equal(new[] { "LoadingScreen", "MenuGameMode" }, Host.LoadedLevels);
		Assert.Equal("MenuGameMode", Singleton<GameServices>.Instance.SceneService.GetCurrentModeName());
	}

	[Fact]
	public void DisclaimerPagesShowOneByOneThenTheMenuLoads()
	{
		DisclaimerPagesPanel pages = null;
		DisclaimerHUDPanel hud = null;
		// The builder runs when "Disclaimer" loads. The panel stays inactive until its fields are
		// set, so its lifecycle calls see them already filled in.
		Host.RegisterScene("Disclaimer", () =>
		{
			GameObject panel = new GameObject("Disclaimer");
			panel.SetActive(false);
			pages = panel.AddComponent<DisclaimerPagesPanel>();
			pages.DisclaimerPages = new[] { new GameObject("Page1"), new GameObject("Page2"), new GameObject("Page3") };
			pages.spritesProgress = new UISprite[0];
			pages.progressLabel = new GameObject("Progress").AddComponent<UILabel>();
			hud = panel.AddComponent<DisclaimerHUDPanel>();
			hud.PagesPanel = pages;
			hud.BackButton = new GameObject("Back");
			hud.NextButton = new GameObject("Next");
			panel.SetActive(true);
		});
		Boot("Disclaimer");

		TestWorld.RunUntil(() => Application.loadedLevelName == "Disclaimer");
		Assert.Equal("1/3", pages.progressLabel.text);
		Assert.False(hud.BackButton.activeSelf);

		// Nothing presses Next, so the test expects the pages to advance on their own as frames
		// run.
		TestWorld.RunUntil(() => pages.progressLabel.text == "2/3");
		Assert.True(pages.DisclaimerPages[1].activeSelf);
		Assert.False(pages.DisclaimerPages[0].activeSelf);
		Assert.True(hud.BackButton.activeSelf);

		TestWorld.RunUntil(() => pages.progressLabel.text == "3/3");
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode");
		Assert.Equal(new[] { "Disclaimer", "LoadingScreen", "MenuGameMode" }, Host.LoadedLevels);
	}

	[Fact]
	public void SplashesShowFromTheLastDownToTheFirst()
	{
		// Splash1 starts active and Splash0 inactive. The test expects Splash1 to hide first and
		// Splash0 to show after it.
		GameObject boot = new GameObject("Splashscreens");
		boot.SetActive(false);
		Splashscreens splashes = boot.AddComponent<Splashscreens>();
		splashes.Splashs = new[] { new GameObject("Splash0"), new GameObject("Splash1") };
		splashes.Splashs[0].SetActive(false);
		splashes.SplashDuration = 1f;
		boot.SetActive(true);

		TestWorld.RunUntil(() => !splashes.Splashs[1].activeSelf);
		Assert.True(splashes.Splashs[0].activeSelf);
		// A destroyed object converts to false, so this waits until the Splashscreens script
		// itself is destroyed.
		TestWorld.RunUntil(() => !splashes);
		Assert.False(splashes.Splashs[0].activeSelf);
	}
}
