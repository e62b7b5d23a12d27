/*
 * Tests for saving and loading the player profile. Most tests edit the profile held by the
 * GameServices singleton, save it, and read it back through a newly created GameProfileHolder, so
 * the checks see only what was loaded rather than the objects just edited. The other tests cover
 * booting with no save file or a truncated one, the separate file that holds a face photo, and the
 * achievement counters written with TinyXmlWriter and read back with TinyXmlReader. The last two
 * check how ScoreRecord formats a time and which medal sprite a rank gives.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Core;
using Xunit;

public class ProfileTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from TestWorld.Reset() and
	/// not from whatever an earlier test left behind.
	/// </summary>
	public ProfileTests()
	{
		TestWorld.Reset();
	}

	/// <summary>
	/// The boot test overwrites this save file, and the achievement test reuses the same path for
	/// its XML.
	/// </summary>
	static string SavePath
	{
		get { return Application.persistentDataPath + "/Profile0.sav"; }
	}

	/// <summary>
	/// Builds a 4x4 texture whose red channel rises with the pixel index, so every pixel differs
	/// and a pixel compared after a reload shows the image came back in place. For example, pixel
	/// (1, 2) has index 9, giving red 9 * 15 / 255 = 135/255. The multiplication is done in
	/// integers before the float division.
	/// </summary>
	static Texture2D Photo()
	{
		Texture2D photo = new Texture2D(4, 4);
		for (int i = 0; i < 16; i++)
		{
			photo.SetPixel(i % 4, i / 4, new Color(i * 15 / 255f, 0f, 1f, 1f));
		}
		return photo;
	}

	[Fact]
	public void WhatThePlayerChoseIsKeptBetweenRuns()
	{
		TestWorld.LoadMode("PoolGameMode");
		GameServices services = Singleton<GameServices>.Instance;
		GameProfile profile = services.profileService.GetGameProfile();
		ModeProfile pool = profile.ModeProfiles["PoolGameMode"];
		pool.Gender = EGender.Female;
		pool.FemaleFace = new FaceRecord(0.3f, 0.7f);
		pool.FemaleFace.SetFaceImage(Photo());
		// The raw score "42.57" is expected back below as the shown time "42 57", and rank 2 as
		// the silver sprite.
		pool.Scores = new ScoreRecord("42.57", 2);
		profile.ModeProfiles["SkiGameMode"].Scores = new ScoreRecord("480", 1);
		profile.StoreLocaleSystemLanguage("French");
		services.profileService.SaveCurrentProfile();

		// A fresh holder, not the one inside GameServices, so the assertions check what this
		// holder reads.
		GameProfile loaded = new GameProfileHolder().GetGameProfile();

		ModeProfile loadedPool = loaded.ModeProfiles["PoolGameMode"];
		Assert.Equal(EGender.Female, loadedPool.Gender);
		Assert.Equal(0.3f, loadedPool.FemaleFace.SkinValue);
		Assert.Equal(0.7f, loadedPool.FemaleFace.ClothValue);
		Assert.True(loadedPool.FemaleFace.HasPhoto);
		Assert.Equal(4, loadedPool.FemaleFace.PhotoTexture.width);
		Assert.Equal(Photo().GetPixel(1, 2), loadedPool.FemaleFace.PhotoTexture.GetPixel(1, 2));
		// Only the female face got a photo, so the male face of the same mode must load without
		// one.
		Assert.False(loadedPool.MaleFace.HasPhoto);
		Assert.Equal("42 57", loadedPool.Scores.GetCompletionTime());
		Assert.Equal("MotionSport_hud_trophee_argent", loadedPool.Scores.GetMedalType());
		Assert.Equal("PoolGameMode", loadedPool.Scores.ModeKey);
		Assert.Equal("480", loaded.ModeProfiles["SkiGameMode"].Scores.RawScore);
		Assert.Equal("MotionSport_hud_trophee_or", loaded.ModeProfiles["SkiGameMode"].Scores.GetMedalType());
		Assert.Equal("French", loaded.GetPlayerId());
	}

	/// <summary>
	/// With null no file is written at all. The second case is a save file cut off inside an
	/// element, so it is not well-formed XML.
	/// </summary>
	[Theory]
	[InlineData(null)]
	[InlineData("<Profile><Name>Half")]
	public void WithoutAReadableFileTheDefaultProfileStartsTheGame(string fileContent)
	{
		if (fileContent != null)
		{
			File.WriteAllText(SavePath, fileContent);
		}
		// An entry point with an empty boot scene list. Frames then run until the menu mode is the
		// loaded level, and the profile it booted with must be the default one.
		new GameObject("Boot").AddComponent<EntryPoint>().BootSceneSequence = new List<string>();
		TestWorld.RunUntil(() => Application.loadedLevelName == "MenuGameMode");

		GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
		Assert.Equal("Noname", profile.Name);
		Assert.Equal(EGender.Male, profile.Gender);
		// A mode that was never played has an empty raw score in the default profile.
		Assert.Equal(string.Empty, profile.ModeProfiles["RunGameMode"].Scores.RawScore);
		Assert.True(string.IsNullOrEmpty(profile.GetPlayerId()));
	}

	[Fact]
	public void AFacePhotoLivesInItsOwnFile()
	{
		GameProfileHolder holder = Singleton<GameServices>.Instance.profileService;
		holder.GetGameProfile().ModeProfiles["FootGameMode"].MaleFace.SetFaceImage(Photo());
		holder.SaveCurrentProfile();

		// The photo is expected at the data path followed directly by "Male" and the default
		// profile name "Noname".
		string photoPath = Application.persistentDataPath + "Male" + "Noname";
		Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(photoPath)));

		// Once the photo file is deleted, a fresh load must report no photo, so the photo comes
		// from that file and not from the profile file.
		File.Delete(photoPath);
		Assert.False(new GameProfileHolder().GetGameProfile().ModeProfiles["FootGameMode"].MaleFace.HasPhoto);
	}

	[Fact]
	public void AchievementCountersSurviveSaveAndLoad()
	{
		// Every counter gets a distinct nonzero value, so a value read into the wrong field would
		// show.
		AchievementManager saved = new AchievementManager();
		saved.BronzeStarData = 3;
		saved.SilverStarData = 2;
		saved.GoldStarData = 1;
		saved.WorldTravelerData = new bool[] { true, false, true };
		saved.MellatroTechnique.AddRange(new[] { 4, 8 });
		saved.HFICaloriesData = 123.5f;
		saved.TotalDancerData = 7;
		saved.BronzeClassData = 5;
		saved.SilverClassData = 6;
		saved.GoldClassData = 9;
		saved.NbWeekDaysData = 4;
		saved.NbMonthHoursData = 12;
		// The writer is closed before the reader opens the same path.
		TinyXmlWriter writer = new TinyXmlWriter(SavePath, false);
		saved.Save(writer);
		writer.Close(false);

		AchievementManager loaded = new AchievementManager();
		// A value is placed in the list before loading, and the expected list is only {4, 8}, so
		// Load replaces the list contents rather than appending.
		loaded.MellatroTechnique.Add(99);
		loaded.Load(new TinyXmlReader(SavePath, false));

		Assert.Equal(new[] { 3, 2, 1 }, new[] { loaded.BronzeStarData, loaded.SilverStarData, loaded.GoldStarData });
		Assert.Equal(new[] { true, false, true }, loaded.WorldTravelerData);
		Assert.Equal(new List<int> { 4, 8 }, loaded.MellatroTechnique);
		Assert.Equal(123.5f, loaded.HFICaloriesData);
		Assert.Equal(7, loaded.TotalDancerData);
		Assert.Equal(new[] { 5, 6, 9 }, new[] { loaded.BronzeClassData, loaded.SilverClassData, loaded.GoldClassData });
		Assert.Equal(new[] { 4, 12 }, new[] { loaded.NbWeekDaysData, loaded.NbMonthHoursData });
	}

	/// <summary>
	/// Times are rounded to hundredths and shown as seconds, a space, then two digits. 29.5 gives
	/// "29 50", and 0.999 rounds up to "1 00".
	/// </summary>
	[Theory]
	[InlineData(42.57f, "42 57")]
	[InlineData(29.5f, "29 50")]
	[InlineData(7f, "7 00")]
	[InlineData(0.999f, "1 00")]
	public void TimesShowSecondsAndHundredths(float time, string shown)
	{
		Assert.Equal(shown, ScoreRecord.FormatTime(time));
	}

	/// <summary>
	/// Rank 1 gives gold and rank 3 bronze, while both 4 and 0 give the chocolate sprite.
	/// </summary>
	[Theory]
	[InlineData(1, "MotionSport_hud_trophee_or")]
	[InlineData(3, "MotionSport_hud_trophee_bronze")]
	[InlineData(4, "MotionSport_hud_trophee_chocolat")]
	[InlineData(0, "MotionSport_hud_trophee_chocolat")]
	public void TheRankGivesTheMedal(int rank, string sprite)
	{
		ScoreRecord record = new ScoreRecord();
		record.Rank = rank;
		Assert.Equal(sprite, record.GetMedalType());
	}
}
