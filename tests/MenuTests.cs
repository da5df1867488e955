/*
 * Tests that drive the menu scenes through the Play helpers and check the loaded scene,
 * PlayerPrefs, the GUI calls drawn and the log. Each test begins with Play.Start, which resets
 * Host, registers the scenes and loads one. It then advances frames and clicks drawn items by
 * their texture or text. Level progress lives in the "LevelSelectMenu" string array, one
 * five-digit comma-separated entry per level, and the tests rewrite it to unlock sections and
 * levels. Level loads are routed through "ToLoad" and the "Loading Scene".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Reads the active scene through the legacy Application.loadedLevelName, so asserts right
	/// after a click see any scene switch that click caused.
	/// </summary>
	static string Scene { get { return Application.loadedLevelName; } }

	/// <summary>ToLoad names the scene, and the next frame goes through "Loading Scene" to it.</summary>
	static void LoadsThroughTheLoadingScene(string scene)
	{
		// Expects the click that triggered the load to have already stored the target; the ""
		// default makes a missing key fail here.
		Assert.Equal(scene, PlayerPrefs.GetString("ToLoad", ""));
		Play.Frames(1);
		// The log line proves the route went through the loading scene and not straight to the
		// target.
		Assert.True(Play.Logged("[load] Loading Scene"));
		Assert.Equal(scene, Scene);
	}

	/// <summary>
	/// Marks each given index as passed with "1,1,0,0,0"; the read passes "0,0,0,0,0" and 50, so it
	/// also works before the main menu has seeded the array.
	/// </summary>
	static void Entries(params int[] passed)
	{
		string[] levels = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "0,0,0,0,0", 50);
		foreach (int i in passed) levels[i] = "1,1,0,0,0";
		SafePlayerPrefsX.SetStringArray("LevelSelectMenu", levels);
	}

	[Fact]
	public void FirstStartSeedsFiftyLevelEntriesAndTheSettings()
	{
		Play.Start("Main Menu");
		// Two frames are given for seeding; the assertions below fail if the array is still
		// missing.
		Play.Frames(2);
		string[] levels = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "", 0);
		Assert.Equal(50, levels.Length);
		for (int i = 0; i < 50; i++)
			Assert.Equal(i == 0 || i == 15 || i == 30 ? "1,0,0,0,0" : "0,0,0,0,0", levels[i]);
		// The -1 default tells a missing key apart from a stored 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("Music", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("JoystickPos", -1));
		Play.NoErrors();
	}

	[Fact]
	public void MainMenuPlaysMusicBouncesTheCharacterAndPlayOpensSectionSelect()
	{
		Play.Start("Main Menu");
		Play.Frames(120);
		Assert.True(Play.Get<AudioSource>("Main Menu").isPlaying);
		MenuPlayer character = Play.Get<MenuPlayer>("Menu Player");
		Assert.True(character.jumpSound.plays >= 2);
		// The start values lie outside the expected range, so the first sample replaces both.
		float low = 9, high = -9;
		// Takes one sample per frame for 60 frames; the increment clause advances a frame after
		// each sample.
		for (int i = 0; i < 60; i++, Play.Frames(1))
		{
			low = System.Math.Min(low, character.transform.position.y);
			high = System.Math.Max(high, character.transform.position.y);
		}
		// The bounce must dip below 1.1 and rise above 3; on failure the message shows both
		// extremes.
		Assert.True(low < 1.1f && high > 3, low + " " + high);
		Play.Click("playTexture");
		Assert.Equal("Section Select Menu", Scene);
		Play.NoErrors();
	}

	[Fact]
	public void SecondStartKeepsChangedEntriesAndSettings()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Entries(14);
		PlayerPrefs.SetInt("Sound", 0);
		// Host.Load without Host.Reset keeps prefs, so this checks that a second start does not
		// overwrite entry 14 or Sound.
		Host.Load("Main Menu");
		Play.Frames(2);
		Assert.Equal("1,1,0,0,0", SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "", 0)[14]);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
		Assert.True(Play.Shows("soundImgOff"));
	}

	[Fact]
	public void SoundAndMusicButtonsToggleTheirSettingAndImage()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Play.Click("soundImg");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
		Assert.True(Play.Shows("soundImgOff") && !Play.Shows("soundImg"));
		AudioSource jump = Play.Get<MenuPlayer>("Menu Player").jumpSound;
		int plays = jump.plays;
		Play.Frames(120);
		// With sound off, the jump sound's play count must stay the same over 120 frames.
		Assert.Equal(plays, jump.plays);
		Play.Click("soundImgOff");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound", -1));
		Assert.True(Play.Shows("soundImg"));

		AudioSource music = Play.Get<AudioSource>("Main Menu");
		Play.Click("musicImg");
		Play.Frames(5);
		Assert.False(music.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("Music", -1));
		Assert.True(Play.Shows("musicImgOff"));
		Play.Click("musicImgOff");
		Assert.True(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Music", -1));
		Assert.True(Play.Shows("musicImg"));
	}

	[Fact]
	public void InfoBoxStaysUntilTheNextPressAndTheButtonsWaitAfterClosing()
	{
		Play.Start("Main Menu");
		Play.Frames(20);
		// The rects are captured before the info box opens, because the buttons are not drawn
		// while it is shown.
		Host.GuiCall info = Play.Drawn("infoImg"), scores = Play.Drawn("highScore");
		Play.Click("infoImg");
		Play.Frames(60);
		Assert.Contains(Host.Gui, c => c.kind == "Box" && c.content.Contains("Sam Rivers"));
		Assert.False(Play.Shows("playTexture"));
		Play.Press(info.rect);
		Assert.True(Play.Shows("playTexture"));
		Assert.DoesNotContain(Host.Gui, c => c.kind == "Box");
		// A press right after closing must be ignored; after 20 more frames, the same press opens
		// the high scores.
		Play.Press(scores.rect);
		Assert.DoesNotContain(Host.Gui, c => c.kind == "Box");
		Play.Frames(20);
		Play.Press(scores.rect);
		Assert.True(Play.Shows("highScoreTxtr"));
	}

	[Fact]
	public void HighScoreShowsNineRowsWithDashesForAnEmptySlot()
	{
		Play.Start("Main Menu");
		// Scores are written before any frame runs, so the menu reads them when the list opens.
		SafePlayerPrefsX.SetStringArray("Scores", new[] { "42.5", "7", "0", "0", "0", "0", "0", "0", "0" });
		SafePlayerPrefsX.SetStringArray("Scores Name", new[] { "Ann", "Bob", "--", "--", "--", "--", "--", "--", "--" });
		Play.Frames(20);
		Play.Click("highScore");
		string[] rows = Host.Gui.Where(c => c.kind == "Label").Select(c => c.content).ToArray();
		Assert.Equal(9, rows.Length);
		// A name is padded to 24 characters, then " : " and the score; "7" must appear as "7.0".
		Assert.Equal("\"" + "Ann".PadRight(24) + " : 42.5\"", rows[0]);
		Assert.Equal("\"" + "Bob".PadRight(24) + " : 7.0\"", rows[1]);
		// An empty slot shows "--" padded to 25 characters, then " : --".
		Assert.All(rows.Skip(2), r => Assert.Equal("\"" + "--".PadRight(25) + " : --\"", r));
		// A click at (10, 10) lands outside the score panel and must close it.
		Host.Click(10, 10);
		Play.Frames(2);
		Assert.False(Play.Shows("highScoreTxtr"));
	}

	[Fact]
	public void EndlessGoesThroughTheLoadingScene()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Play.Click("endlessTexture");
		LoadsThroughTheLoadingScene("Endless");
	}

	[Fact]
	public void MoreAppsTurnsTheButtonsOffAndEscapeClosesItBeforeQuitting()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Play.Click("moreAppsTexture");
		Assert.True(Play.Logged("[chartboost] showMoreApps"));
		// After more apps opens, every GUI call is drawn disabled, so the play click below does
		// nothing.
		Assert.All(Host.Gui, c => Assert.False(c.enabled));
		Play.Click("playTexture");
		Assert.Equal("Main Menu", Scene);
		// The first Escape closes more apps and re-enables the buttons; only the second one quits.
		Host.KeyUp(KeyCode.Escape);
		Play.Frames(2);
		Assert.False(Host.HasQuit);
		Assert.True(Play.Drawn("playTexture").enabled);
		Host.KeyUp(KeyCode.Escape);
		Play.Frames(1);
		Assert.True(Host.HasQuit);
	}

	static string[] Badges()
	{
		// Keeps badge textures but not the section buttons, tagged with their x, so each badge
		// maps to a section: 192, 576 and 960 are sections 1 to 3.
		return Host.Gui.Where(c => c.content.EndsWith("Txtr") && !c.content.StartsWith("section"))
			.Select(c => c.content + "@" + c.rect.x).ToArray();
	}

	[Fact]
	public void SectionSelectOnAFreshStartOpensOnlySectionOne()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Play.Click("playTexture");
		Play.Frames(1);
		// On a fresh start, sections 2 and 3 are locked and section 1 has no badge.
		Assert.Equal(new[] { "lockTxtr@576", "lockTxtr@960" }, Badges());
		Play.Click("section2Txtr");
		Play.Click("section3Txtr");
		Assert.Equal("Section Select Menu", Scene);
		Play.Click("section1Txtr");
		Assert.Equal("Level Select Menu 1", Scene);
	}

	[Fact]
	public void SectionsUnlockByEntries14And29AndBadgeByEntry49()
	{
		Play.Start("Section Select Menu");
		Entries(14);
		Play.Frames(1);
		// Passing entry 14, the last level of section 1, badges section 1 as passed and opens
		// section 2 without a badge.
		Assert.Equal(new[] { "passedTxtr@192", "lockTxtr@960" }, Badges());
		Play.Click("section3Txtr");
		Play.Click("section2Txtr");
		Assert.Equal("Level Select Menu 2", Scene);

		Host.Load("Section Select Menu");
		Entries(29);
		Play.Frames(1);
		// Entry 29 opens section 3, which shows openTxtr while it has no pass.
		Assert.Equal(new[] { "passedTxtr@192", "passedTxtr@576", "openTxtr@960" }, Badges());
		Play.Click("section3Txtr");
		Assert.Equal("Level Select Menu 3", Scene);

		Host.Load("Section Select Menu");
		Entries(49);
		Play.Frames(1);
		Assert.Equal(new[] { "passedTxtr@192", "passedTxtr@576", "passedTxtr@960" }, Badges());
		Play.Click("backButton");
		Assert.Equal("Main Menu", Scene);
		Play.NoErrors();
	}

	[Fact]
	public void LevelPagesShowTheirLevelsInRowsOfFiveAndPageThreeStartsHigher()
	{
		Play.Start("Main Menu");
		Play.Frames(1);
		// Each triple holds the first level, the last level and the expected row count; page
		// three's 20 levels need four rows.
		int[][] pages = { new[] { 1, 15, 3 }, new[] { 16, 30, 3 }, new[] { 31, 50, 4 } };
		float[] top = new float[3], bottom = new float[3];
		for (int p = 0; p < 3; p++)
		{
			Host.Load("Level Select Menu " + (p + 1));
			Play.Frames(2);
			var labels = Host.Gui.Where(c => c.kind == "Label").ToList();
			Assert.Equal(Enumerable.Range(pages[p][0], pages[p][1] - pages[p][0] + 1).Select(n => "\"" + n + "\""), labels.Select(c => c.content));
			var rows = labels.GroupBy(c => c.rect.y).ToList();
			Assert.Equal(pages[p][2], rows.Count);
			Assert.All(rows, r => Assert.Equal(5, r.Count()));
			top[p] = rows[0].Key;
			// The page bottom is the last row's y plus one label's height.
			bottom[p] = rows.Last().Key + labels[0].rect.height;
			var images = Host.Gui.Where(c => c.content.StartsWith("levelImage")).Select(c => c.content).ToList();
			Assert.Equal("levelImage0", images[0]);
			Assert.All(images.Skip(1), i => Assert.Equal("levelImageLock", i));
		}
		Assert.Equal(top[0], top[1]);
		// Page three must start higher than the others so that its four rows fit on screen.
		Assert.True(top[2] < top[0] && bottom[2] <= Screen.height, top[2] + " " + bottom[2]);
	}

	[Fact]
	public void OpenLevelLoadsThroughLoadingPassedShowsItsImageLockedDoesNothing()
	{
		Play.Start("Level Select Menu 1");
		string[] levels = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "0,0,0,0,0", 50);
		levels[0] = "1,1,0,0,0";
		levels[1] = "1,0,0,0,0";
		SafePlayerPrefsX.SetStringArray("LevelSelectMenu", levels);
		Play.Frames(1);
		// A passed level shows levelImage1, an open level levelImage0 and a locked level
		// levelImageLock.
		Assert.Equal(new[] { "levelImage1", "levelImage0", "levelImageLock" },
			Host.Gui.Where(c => c.content.StartsWith("levelImage")).Select(c => c.content).Take(3));
		Play.Click("\"3\"");
		Assert.Equal("Level Select Menu 1", Scene);
		// Clicking locked level 3 neither changes the scene nor sets ToLoad.
		Assert.False(PlayerPrefs.HasKey("ToLoad"));
		Play.Click("\"2\"");
		LoadsThroughTheLoadingScene("Level 2");
	}

	[Fact]
	public void BackFromLevelSelectGoesThroughLoadingToSectionSelect()
	{
		Play.Start("Level Select Menu 2");
		Play.Frames(1);
		Play.Click("backButton");
		LoadsThroughTheLoadingScene("Section Select Menu");
	}

	[Fact]
	public void LevelOneShowsTheThreeStoryImagesThenLoadsTheLevel()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		Host.Load("Level Select Menu 1");
		Play.Frames(1);
		Play.Click("\"1\"");
		Assert.Equal("Level 1", PlayerPrefs.GetString("ToLoad", ""));
		// Level 1 first stores its target and then shows the story scene instead of loading.
		Assert.Equal("Story Scene", Scene);
		for (int image = 1; image <= 3; image++)
		{
			if (image > 1) Play.Click("nextButton");
			Play.Frames(1);
			for (int i = 1; i <= 3; i++)
				Assert.Equal(i == image, Play.Get<GUITexture>("Story Image " + i).enabled);
		}
		// A press on next after the third image loads level 1 through the loading scene.
		Play.Click("nextButton");
		Play.Frames(2);
		Assert.True(Play.Logged("[load] Loading Scene"));
		Assert.Equal("Level 1", Scene);
		Play.NoErrors();
	}

	[Theory]
	[InlineData("Level 3", "Level 3")]
	[InlineData("End Story Scene", "Main Menu")]
	public void LoadingOpensToLoadOrFallsBackToTheMainMenu(string toLoad, string opened)
	{
		Play.Start("Loading Scene");
		PlayerPrefs.SetString("ToLoad", toLoad);
		Play.Frames(1);
		Assert.Equal(opened, Scene);
		// The loading scene opens a registered target; otherwise an error naming the target is
		// logged and the main menu opens instead.
		Assert.Equal(toLoad != opened, Host.Log.Any(l => l.StartsWith("[error] Level '" + toLoad + "'")));
	}
}
