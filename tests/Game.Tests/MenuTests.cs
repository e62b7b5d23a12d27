/*
 * Drives the menu through a fake host. Each test registers page scenes by name with RegisterPage,
 * then StartMenu registers and loads the menu mode scene, whose MenuRoot loads the listed pages.
 * Every page built this way is stored in the pages dictionary. Shown, Page and GoTo read that
 * dictionary to find and act on pages, and the helpers step frames with TestWorld.RunUntil until
 * MenuRoot.CanNavigate is set and the wanted page is active. Buttons are pressed through
 * SendMessage("OnClick"), and sounds are checked by counting playing AudioSources by clip name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Core;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Scene names of pages; each also serves as a key of pages and as an entry of MenusToLoad.
	/// </summary>
	const string Root = "MenuGameModeSelection";
	const string Character = "MenuCharacterCustomization";
	const string Face = "MenuFaceCapture";

	/// <summary>
	/// Filled by each page scene's builder when MenuRoot loads it. An entry can outlive its page
	/// once that page is destroyed, and Shown treats such an entry as hidden.
	/// </summary>
	readonly Dictionary<string, BasePanel> pages = new Dictionary<string, BasePanel>();
	/// <summary>
	/// Set by the StartMenu scene builder, so they stay null until the menu mode scene has loaded.
	/// </summary>
	MenuRoot root;
	GameObject back, exit;
	UILabel backLabel, title;
	/// <summary>
	/// Set only by the face page built in OpenCustomization; the photo test checks that it becomes
	/// enabled when a shot is taken.
	/// </summary>
	TweenAlpha flash;

	public MenuTests()
	{
		// Runs before each test, so no scene, page or sound from an earlier test is reused.
		TestWorld.Reset();
	}

	static GameProfile Profile()
	{
		return Singleton<GameServices>.Instance.profileService.GetGameProfile();
	}

	/// <summary>
	/// A sound counts only while its AudioSource is still playing, so each check follows right
	/// after the action that should play it.
	/// </summary>
	static int Played(string sound)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Count(s => s.isPlaying && s.clip.name == sound);
	}

	T Page<T>(string name) where T : BasePanel
	{
		// Throws KeyNotFoundException if the scene of that name was never loaded.
		return (T)pages[name];
	}

	bool Shown(string name)
	{
		// The Unity bool conversion of pages[name] is false for a destroyed page, so an unloaded
		// page reads as not shown instead of throwing.
		return pages.ContainsKey(name) && pages[name] && pages[name].gameObject.activeSelf;
	}

	void RunUntilShown(string name)
	{
		// Also waiting for CanNavigate keeps the next click from landing during a transition.
		TestWorld.RunUntil(() => MenuRoot.CanNavigate && Shown(name));
	}

	void GoTo(string name)
	{
		// Navigation is asked of the first active page; if none is active, First throws.
		pages.Values.First(p => p && p.gameObject.activeSelf).GoToNextPage(name);
		RunUntilShown(name);
	}

	/// <summary>
	/// A page scene as MenuRoot loads it: one object named as in MenusToLoad, tagged MenuPanel,
	/// holding the page and its widgets.
	/// </summary>
	void RegisterPage<T>(string name, Action<T> build = null) where T : BasePanel
	{
		// The builder runs when MenuRoot loads the scene named name, not at registration.
		Host.RegisterScene(name, () =>
		{
			GameObject go = new GameObject(name);
			go.tag = "MenuPanel";
			// The object stays inactive while the page is added and built, so the page's Awake and
			// OnEnable run only after build has set its fields.
			go.SetActive(false);
			T page = go.AddComponent<T>();
			if (build != null)
			{
				build(page);
			}
			pages[name] = page;
			go.SetActive(true);
		});
	}

	/// <summary>
	/// The menu mode's scene: the mode with its menu state, the menu sounds, and MenuRoot with its
	/// back button and title; then the mode is loaded and its root page shown.
	/// </summary>
	void StartMenu(params string[] menus)
	{
		Host.RegisterScene("MenuGameMode", () =>
		{
			GameObject mode = new GameObject("MenuGameMode");
			// Both mode components are added while the object is inactive, so each exists before
			// either one wakes.
			mode.SetActive(false);
			mode.AddComponent<MSMenuGameMode>();
			mode.AddComponent<MSMenuState>();
			mode.SetActive(true);
			// Creates the sources for the two menu sounds that Played counts.
			TestWorld.AddSounds("SFX_Valid", "SFX_Back");
			GameObject rootObject = new GameObject("MenuRoot");
			// MenuRoot is filled in while inactive, so it starts with MenusToLoad, the back, title
			// and exit objects already assigned.
			rootObject.SetActive(false);
			root = rootObject.AddComponent<MenuRoot>();
			root.MenusToLoad = menus;
			backLabel = TestWorld.Add<UILabel>("Back", rootObject.transform);
			back = backLabel.gameObject;
			// The back label is localized through this UILocalize; the navigation test expects it
			// to read "Back" once the button shows.
			back.AddComponent<BackButton>().Label = back.AddComponent<UILocalize>();
			root.BackButtonObject = back;
			title = TestWorld.Add<UILabel>("Title", rootObject.transform);
			title.gameObject.AddComponent<MenuTitle>().TitleLabel = title;
			root.MenuTitle = title.gameObject;
			exit = new GameObject("Exit");
			root.ExitButtonObject = exit;
			rootObject.SetActive(true);
		});
		TestWorld.LoadMode("MenuGameMode");
		// Waits until any page is active and navigation is allowed, that is, until MenuRoot has
		// opened its first page.
		TestWorld.RunUntil(() => MenuRoot.CanNavigate && pages.Values.Any(p => p && p.gameObject.activeSelf));
	}

	void RegisterSportPage()
	{
		RegisterPage<GameModeSelectionPanel>(Root, page =>
		{
			// The root page hides the back button, which the navigation test checks first.
			page.NeedBackButton = false;
			page.TitleLocKey = "MENU_GAMEMODESELECTION_TITLE";
			// Five carousel buttons; the tests expect index 2 to be the pool sport, titled
			// "Swimming" or "Natation".
			page.Buttons = new CarouselButton[5];
			for (int i = 0; i < 5; i++)
			{
				MSMenuGameSelectionButton button = TestWorld.Add<MSMenuGameSelectionButton>("Game" + i, page.transform);
				button.titleLabel = TestWorld.Add<UILabel>("Title", button.transform);
				button.logoSprite = TestWorld.Add<UISprite>("Logo", button.transform);
				button.highscoreMedal = TestWorld.Add<UISprite>("Medal", button.transform);
				button.highscoreLabel = TestWorld.Add<UILabel>("Score", button.transform);
				page.Buttons[i] = button;
			}
		});
	}

	/// <summary>
	/// Gives every GameObject field of owner a model: a body material with skin and cloth, and the
	/// face material.
	/// </summary>
	static void AddModels(object owner, Transform parent)
	{
		// GetFields with no flags returns only public fields. Each GameObject field gets a new
		// object named after the field under parent, with one SkinnedMeshRenderer holding the body
		// material at index 0 and the face material at index 1.
		foreach (FieldInfo field in owner.GetType().GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				Animator model = TestWorld.Add<Animator>(field.Name, parent);
				// Body starts at skin 0.5 and cloth 0.25; the customization test expects an
				// unsaved male face to report these same values.
				Material body = new Material("_vSkin", "_vCloth");
				body.name = "BodyMaterial";
				body.SetFloat("_vSkin", 0.5f);
				body.SetFloat("_vCloth", 0.25f);
				Material face = new Material("_vSkin", "_Level");
				face.name = "FacialMaterial";
				TestWorld.Add<SkinnedMeshRenderer>("Mesh", model.transform).materials = new[] { body, face };
				field.SetValue(owner, model.gameObject);
			}
		}
	}

	static Material Material(GameObject model, int index)
	{
		// Reads the first renderer found under the model; index 0 is the body, index 1 the face.
		return model.GetComponentInChildren<SkinnedMeshRenderer>().materials[index];
	}

	/// <summary>
	/// The sport page, the customization page and the face capture page; Pool is chosen.
	/// </summary>
	MSCharacterCustomizationManager OpenCustomization()
	{
		RegisterSportPage();
		RegisterPage<MSCharacterCustomizationManager>(Character, page =>
		{
			Transform t = page.transform;
			page.TitleLocKey = "MENU_CHARACTERCUSTOMIZATION_TITLE";
			page.skinSlider = TestWorld.Add<UISlider>("Skin", t);
			// Wires the sliders as an inspector would, so setting a slider's value in a test runs
			// the page handler.
			page.skinSlider.onChange.Add(new EventDelegate(page.OnSkinValueChanged));
			page.secondarySlider = TestWorld.Add<UISlider>("Cloth", t);
			page.secondarySlider.onChange.Add(new EventDelegate(page.OnSecondaryValueChanged));
			page.maleToggle = TestWorld.Add<UIToggle>("Male", t);
			page.femaleToggle = TestWorld.Add<UIToggle>("Female", t);
			// A shared group makes the toggles exclusive, so setting maleToggle to true turns
			// femaleToggle off.
			page.maleToggle.group = page.femaleToggle.group = 1;
			// Only the male toggle reports changes, so one gender switch plays SFX_Valid once.
			page.maleToggle.onChange.Add(new EventDelegate(page.OnGenderSwitchWithSound));
			page.photoButtonSprite = TestWorld.Add<UISprite>("Photo", t);
			AddModels(page, t);
		});
		RegisterPage<MSFaceCapturePanel>(Face, page =>
		{
			page.TitleLocKey = "MENU_FACECAPTURE_TITLE";
			page.feedbackObject = TestWorld.Add<UITexture>("Feedback", page.transform).gameObject;
			flash = TestWorld.Add<TweenAlpha>("Flash", page.transform);
			// Starts disabled so the test can see the shot turn it on.
			flash.enabled = false;
			flash.duration = 0.1f;
			flash.gameObject.AddComponent<CameraFlash>();
		});
		StartMenu(Root, Character, Face);
		// Pressing the pool sport button opens the customization page.
		Page<GameModeSelectionPanel>(Root).Buttons[2].SendMessage("OnClick");
		RunUntilShown(Character);
		return Page<MSCharacterCustomizationManager>(Character);
	}

	[Fact]
	public void NavigationShowsThePageWithBackButtonAndTitleAndGoesBack()
	{
		RegisterSportPage();
		RegisterPage<BasePanel>("MenuCredits", page => page.TitleLocKey = "MENU_CREDITS_TITLE");
		StartMenu(Root, "MenuCredits");
		// The root page starts without the back button and with its English title.
		Assert.False(back.activeSelf);
		Assert.Equal("CHOOSE A SPORT", title.text);

		GoTo("MenuCredits");
		Assert.False(Shown(Root));
		Assert.True(back.activeSelf);
		Assert.Equal("Back", backLabel.text);
		Assert.Equal("CREDITS", title.text);

		// Going back from the credits plays SFX_Back once and restores the root title.
		back.SendMessage("OnClick");
		RunUntilShown(Root);
		Assert.False(Shown("MenuCredits"));
		Assert.Equal("CHOOSE A SPORT", title.text);
		Assert.Equal(1, Played("SFX_Back"));

		// Going back from the root page does nothing: 30 frames later the root is still shown,
		// navigation is allowed, and no second back sound has played.
		root.GoBack();
		Host.Run(30, TestWorld.FrameTime);
		Assert.True(Shown(Root) && MenuRoot.CanNavigate);
		Assert.Equal(1, Played("SFX_Back"));
	}

	[Fact]
	public void ChoosingFrenchStoresItAndTheMenuThenOpensTheSportPage()
	{
		RegisterLanguagePages();
		StartMenu("MenuEntry", "MenuLanguageSelection", Root);
		RunUntilShown("MenuLanguageSelection");
		CarouselButton[] buttons = Page<LanguageSelectionPanel>("MenuLanguageSelection").Buttons;
		// The carousel shows three flags. Clicking button 0 shifts them by one, from fr, en, fr to
		// en, fr, en, so button 1 then holds French.
		Assert.Equal(new[] { "flag_fr", "flag_en", "flag_fr" }, buttons.Select(b => b.FirstSprite.spriteName));

		buttons[0].SendMessage("OnClick");
		Assert.Equal(new[] { "flag_en", "flag_fr", "flag_en" }, buttons.Select(b => b.FirstSprite.spriteName));
		buttons[1].SendMessage("OnClick");
		Assert.Equal("French", Localization.instance.currentLanguage);
		// The test expects the stored player id to read "French".
		Assert.Equal("French", new GameProfileHolder().GetCurrentProfile().GetPlayerId());

		// Choosing a language loads the menu mode scene a second time, and the sport page then
		// shows French titles such as "Natation".
		TestWorld.RunUntil(() => Host.LoadedLevels.Count(level => level == "MenuGameMode") == 2);
		RunUntilShown(Root);
		Assert.Equal("Natation", ((MSMenuGameSelectionButton)Page<GameModeSelectionPanel>(Root).Buttons[2]).titleLabel.text);

		// The next start, on the same save folder: the sport page, in French.
		string folder = Host.PersistentDataPath;
		// Reset clears the world. Restoring the same PersistentDataPath keeps the saved choice, so
		// the second start reaches the sport page in French.
		TestWorld.Reset();
		Host.PersistentDataPath = folder;
		RegisterLanguagePages();
		StartMenu("MenuEntry", "MenuLanguageSelection", Root);
		RunUntilShown(Root);
		Assert.Equal("CHOISISSEZ UN SPORT", title.text);
	}

	void RegisterLanguagePages()
	{
		RegisterPage<MenuEntryScene>("MenuEntry", page =>
		{
			page.NeedBackButton = false;
			// The entry page is left out of the back stack.
			page.StaysInStack = false;
		});
		RegisterPage<LanguageSelectionPanel>("MenuLanguageSelection", page =>
		{
			page.NeedBackButton = false;
			page.TitleLocKey = "MENU_LANGUAGESELECTION_TITLE";
			page.Buttons = new CarouselButton[3];
			for (int i = 0; i < 3; i++)
			{
				page.Buttons[i] = TestWorld.Add<LanguageSelectionButton>("Language" + i, page.transform);
				page.Buttons[i].FirstSprite = TestWorld.Add<UISprite>("Flag", page.Buttons[i].transform);
			}
		});
		RegisterSportPage();
	}

	[Fact]
	public void SportCarouselShowsEachModeWithItsScoreAndPoolOpensTheCustomization()
	{
		// Pool gets rank 1 and football rank 2; the asserts expect the gold and silver trophy
		// sprites for them, and no medal for unscored modes.
		ModeProfile pool = Profile().ModeProfiles["PoolGameMode"];
		pool.Scores.RawScore = "42.571";
		pool.Scores.Rank = 1;
		Profile().ModeProfiles["FootGameMode"].Scores.RawScore = "17";
		Profile().ModeProfiles["FootGameMode"].Scores.Rank = 2;

		OpenCustomization();
		MSMenuGameSelectionButton[] buttons = Page<GameModeSelectionPanel>(Root).Buttons.Cast<MSMenuGameSelectionButton>().ToArray();
		Assert.Equal(new[] { "Skiing", "Others", "Swimming", "Running", "Football" }, buttons.Select(b => b.titleLabel.text));
		// Raw score "42.571" is shown as "42 57"; button 1 shows "Locked" instead of a score.
		Assert.Equal(new[] { "No high score yet", "Locked", "42 57", "No high score yet", "17" }, buttons.Select(b => b.highscoreLabel.text));
		Assert.Equal(new[] { "", "", "MotionSport_hud_trophee_or", "", "MotionSport_hud_trophee_argent" }, buttons.Select(b => b.highscoreMedal.spriteName));
		Assert.Equal("Menu_PoolGameMode_Logo", buttons[2].logoSprite.spriteName);
		// The pool click records PoolGameMode as the requested mode and leaves the sport page
		// hidden.
		Assert.Equal("PoolGameMode", Singleton<GameServices>.Instance.SceneService.m_requestedGameMode);
		Assert.False(Shown(Root));
	}

	[Fact]
	public void CustomizationRestoresTheSavedPlayerAndSavesChanges()
	{
		ModeProfile pool = Profile().ModeProfiles["PoolGameMode"];
		// The saved player is female with face values 0.3 and 0.6; these should reappear on the
		// sliders and the female body material.
		pool.Gender = EGender.Female;
		pool.FemaleFace = new FaceRecord(0.3f, 0.6f);

		MSCharacterCustomizationManager page = OpenCustomization();
		// Both pool body models start active, while the run and photo models do not.
		Assert.True(page.poolFemaleModel.activeSelf && page.poolMaleModel.activeSelf);
		Assert.False(page.runFemaleModel.activeSelf || page.poolFemalePhotoModel.activeSelf);
		Assert.True(page.femaleToggle.value && !page.maleToggle.value);
		Assert.Equal(new[] { 0.3f, 0.6f }, new[] { page.skinSlider.value, page.secondarySlider.value });
		Assert.Equal(0.3f, Material(page.poolFemaleModel, 0).GetFloat("_vSkin"));
		Assert.Equal(new[] { 0.5f, 0.25f }, new[] { pool.MaleFace.SkinValue, pool.MaleFace.ClothValue });
		Assert.Equal(0, Played("SFX_Valid"));

		// The switch plays SFX_Valid once, stores Male in the profile, and moves the sliders to
		// the male face, 0.5 and 0.25.
		page.maleToggle.value = true;
		Assert.Equal(1, Played("SFX_Valid"));
		Assert.Equal(EGender.Male, pool.Gender);
		Assert.Equal(new[] { 0.5f, 0.25f }, new[] { page.skinSlider.value, page.secondarySlider.value });
		// The slider handlers write skin and cloth into the male model's body material.
		page.skinSlider.value = 0.9f;
		page.secondarySlider.value = 0.1f;
		Assert.Equal(0.9f, Material(page.poolMaleModel, 0).GetFloat("_vSkin"));
		Assert.Equal(0.1f, Material(page.poolMaleModel, 0).GetFloat("_vCloth"));

		// After the pool scene loads, a fresh GameProfileHolder reads the saved profile: the male
		// face holds the new values and the female face keeps 0.3 and 0.6.
		page.OnReadyButtonPressed();
		TestWorld.RunUntil(() => Application.loadedLevelName == "PoolGameMode");
		ModeProfile saved = new GameProfileHolder().GetGameProfile().ModeProfiles["PoolGameMode"];
		Assert.Equal(EGender.Male, saved.Gender);
		Assert.Equal(new[] { 0.9f, 0.1f, 0.3f, 0.6f }, new[] { saved.MaleFace.SkinValue, saved.MaleFace.ClothValue, saved.FemaleFace.SkinValue, saved.FemaleFace.ClothValue });
	}

	[Fact]
	public void FacePhotoIsTakenRemovedAndWornInTheSport()
	{
		MSCharacterCustomizationManager page = OpenCustomization();
		// A 200 x 100 shot with one red pixel at (10, 20).
		Texture2D picture = new Texture2D(200, 100);
		picture.SetPixel(10, 20, Color.red);
		FaceRecord male = Profile().ModeProfiles["PoolGameMode"].MaleFace;
		// The test expects the photo file at persistentDataPath with "MaleNoname" appended
		// directly.
		string photoFile = Application.persistentDataPath + "MaleNoname";
		Action<Texture2D> takePhoto = shot =>
		{
			// Opens the face page, puts the shot into its feedback texture, presses ready, checks
			// the flash, and then waits to return to customization.
			page.OnPhotoButtonPressed();
			RunUntilShown(Face);
			MSFaceCapturePanel face = Page<MSFaceCapturePanel>(Face);
			face.feedbackObject.GetComponent<UITexture>().mainTexture = shot;
			face.OnReadyButtonPressed();
			Assert.True(flash.enabled);
			RunUntilShown(Character);
		};
		// A null shot saves no photo and writes no file.
		takePhoto(null);
		Assert.False(male.HasPhoto || File.Exists(photoFile));
		takePhoto(picture);
		Assert.True(male.HasPhoto);
		// The stored photo is 124 x 90, and the pixel set at (10, 20) is read back at (10, 12).
		Assert.Equal(new[] { 124, 90 }, new[] { male.PhotoTexture.width, male.PhotoTexture.height });
		Assert.Equal(Color.red, male.PhotoTexture.GetPixel(10, 12));
		Assert.Equal("MotionSport_suppphoto", page.photoButtonSprite.spriteName);
		Assert.True(page.poolMalePhotoModel.activeSelf && !page.poolMaleModel.activeSelf);

		// A slider change keeps the file. Pressing the photo button again deletes the photo and
		// the file and restores the take-photo sprite.
		page.skinSlider.value = 0.8f;
		Assert.True(File.Exists(photoFile));
		page.OnPhotoButtonPressed();
		Assert.False(male.HasPhoto || File.Exists(photoFile));
		Assert.Equal("MotionSport_takephoto", page.photoButtonSprite.spriteName);

		MSPlayerModelManager player = null;
		// Registered before the ready press, so player is assigned while the pool scene loads,
		// with its model fields filled by AddModels.
		Host.RegisterScene("PoolGameMode", () =>
		{
			GameObject go = new GameObject("Player");
			go.SetActive(false);
			player = go.AddComponent<MSPlayerModelManager>();
			AddModels(player, go.transform);
			go.SetActive(true);
		});
		takePhoto(picture);
		page.OnReadyButtonPressed();
		TestWorld.RunUntil(() => Application.loadedLevelName == "PoolGameMode");
		// In the sport, the male photo model replaces the plain one, its face material carries the
		// photo, and the skin of 0.8, set before the photo was retaken, is kept.
		Assert.True(player.malePhotoModel.activeSelf && !player.maleModel.activeSelf);
		Assert.Same(male.PhotoTexture, Material(player.malePhotoModel, 1).mainTexture);
		Assert.Equal(0.8f, Material(player.malePhotoModel, 1).GetFloat("_vSkin"));
	}

	[Fact]
	public void CreditsBuildTheirLabelsThatScrollUpAndEndOneByOne()
	{
		RegisterSportPage();
		RegisterPage<BasePanel>("MenuCredits", page =>
		{
			MSCreditScrollingPanel scroll = TestWorld.Add<MSCreditScrollingPanel>("Scroll", page.transform);
			// Three credit items scrolling at 90 units per second and ending at offset 30.
			scroll.Items = new[] { "Code", "Art", "Music" }.Select(text => new CreditsItemDesc { Text = text }).ToArray();
			scroll.ScrollingSpeed = 90f;
			scroll.EndOffset = 30f;
		});
		StartMenu(Root, "MenuCredits");
		GoTo("MenuCredits");
		Func<UILabel[]> labels = () => pages["MenuCredits"].GetComponentsInChildren<UILabel>();
		Assert.Equal(new[] { "Code", "Art", "Music" }, labels().Select(l => l.text));
		Assert.All(labels(), l => Assert.Equal(UILabel.Effect.Shadow, l.effectStyle));
		float y = labels()[1].transform.localPosition.y;
		Host.Frame(TestWorld.FrameTime);
		// The expected 3-unit rise equals ScrollingSpeed 90 over a frame of 1/30 s.
		Assert.Equal(y + 3f, labels()[1].transform.localPosition.y, 3);

		// Labels are removed one at a time; the last one left is "Music", at or below EndOffset.
		TestWorld.RunUntil(() => labels().Length == 1);
		Assert.Equal("Music", labels()[0].text);
		Assert.True(labels()[0].transform.localPosition.y <= 30f);
		TestWorld.RunUntil(() => labels().Length == 0);
	}

	[Fact]
	public void ExitButtonOpensTheQuitPageWhoseNoGoesBackAndYesQuitsAFewFramesLater()
	{
		RegisterSportPage();
		RegisterPage<QuitPanel>("MenuQuit", page => page.TitleLocKey = "MENU_QUIT_TITLE");
		StartMenu(Root, "MenuQuit");
		// The exit button is hidden while the quit page shows and returns after No.
		root.SendMessage("GoToQuitQuery");
		RunUntilShown("MenuQuit");
		Assert.False(exit.activeSelf);
		pages["MenuQuit"].SendMessage("NoPushed");
		RunUntilShown(Root);
		Assert.True(exit.activeSelf);

		root.SendMessage("GoToQuitQuery");
		RunUntilShown("MenuQuit");
		pages["MenuQuit"].SendMessage("YesPushed");
		// Yes requests the quit on the third frame, not within the first two.
		Host.Run(2, TestWorld.FrameTime);
		Assert.False(Host.QuitRequested);
		Host.Frame(TestWorld.FrameTime);
		Assert.True(Host.QuitRequested);
	}

	void StartMenuWithPages(Action<BasePanel> buildA, Action<BasePanel> buildB)
	{
		RegisterSportPage();
		// The page type is inferred as BasePanel; a null builder leaves the page's defaults.
		RegisterPage("PageA", buildA);
		RegisterPage("PageB", buildB);
		StartMenu(Root, "PageA", "PageB");
	}

	[Theory]
	[InlineData(true, "PageA", false)]
	[InlineData(false, Root, false)]
	[InlineData(true, "PageA", true)]
	public void BackReachesTheLeftPageOnlyWhenItStaysInStack(bool staysInStack, string shownAfterBack, bool immediate)
	{
		// PageB never stays in the stack. The first back from PageB reaches PageA only when PageA
		// stays, and otherwise reaches the root; the second back always ends at the root.
		StartMenuWithPages(page => page.StaysInStack = staysInStack, page => page.StaysInStack = false);
		// Set before any navigation; the third case checks that immediate transitions give the
		// same result.
		root._immediateTransition = immediate;
		GoTo("PageA");
		GoTo("PageB");
		back.SendMessage("OnClick");
		RunUntilShown(shownAfterBack);
		back.SendMessage("OnClick");
		RunUntilShown(Root);
	}

	[Theory]
	[InlineData("PageA", "PageA")]
	[InlineData("Missing", Root)]
	public void BackReachesALoadedPageInsertedInTheStack(string inserted, string shownAfterBack)
	{
		StartMenuWithPages(null, null);
		GoTo("PageB");
		// A name inserted under PageB is reached by back only if it has a loaded scene; "Missing"
		// has none, so back goes to the root.
		root.InsertMenuInStack(inserted);
		back.SendMessage("OnClick");
		RunUntilShown(shownAfterBack);
		back.SendMessage("OnClick");
		RunUntilShown(Root);
	}

	[Fact]
	public void BackIsRefusedByAPageThatCannotGoBack()
	{
		// PageB refuses back: after 30 frames it is still shown, navigation is allowed, and
		// SFX_Back never plays.
		StartMenuWithPages(null, page => page.CanGoBack = false);
		GoTo("PageB");
		back.SendMessage("OnClick");
		Host.Run(30, TestWorld.FrameTime);
		Assert.True(Shown("PageB") && MenuRoot.CanNavigate);
		Assert.False(Shown(Root));
		Assert.Equal(0, Played("SFX_Back"));
	}
}
