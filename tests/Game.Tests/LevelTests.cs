/*
 * Drives the game's level, tutorial and download flows end to end through the host's text commands
 * ("tap x y", "wait s", "call Object Method", "key K") and checks scores, saved PlayerPrefs, scene
 * names and device calls. Each test begins with Harness.Start, which puts the game's static fields
 * back to their first values. Tests that need a particular starting state then set static fields
 * such as GeneralSettings.isTutorial before the first command. Tests run one at a time because
 * they share this static state. Taps are screen pixels, and most tests end by asserting that
 * StandIn.Errors is empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	// Left-picture tap points of Object_1..5 (add 640 for the right picture).
	static readonly string[] objects = { "140 504", "464 576", "104 180", "428 252", "536 108" };

	/// <summary>
	/// level is the zero-based index PlayLevel takes: 0 saves under the "…InLevel1" keys and 1
	/// shows level2 art. The first wait lets Loading hand over to Menu before its start button is
	/// called.
	/// </summary>
	static void StartLevel(int level = 0)
	{
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2", "call LevelMenu PlayLevel " + level, "wait 3");
	}

	/// <summary>
	/// Finds all five objects in order on the left picture, so the combo runs up to X5, then waits
	/// 20 s for the results and continues back to the level menu.
	/// </summary>
	static void WinAndContinue()
	{
		Harness.Do(objects.Select(p => "tap " + p).ToArray());
		Harness.Do("wait 20", "call HighScoreMenu ContinueBtn", "wait 3");
	}

	/// <summary>
	/// Null when no active object has the name, which is how the tests check that a text or menu is
	/// hidden.
	/// </summary>
	static string Text(string name) => Harness.Find(name)?.GetComponent<Text>().text;
	/// <summary>
	/// Tests read false as "already found or hinted", since the game turns off a found object's
	/// collider. Throws when the object is missing or inactive.
	/// </summary>
	static bool Enabled(string name) => Harness.Find(name).GetComponent<Collider2D>().enabled;
	/// <summary>
	/// Counts every interstitial request in the device call log, so the value is cumulative across
	/// games.
	/// </summary>
	static int Ads() => AndroidNativeFunctions.Calls.Count(c => c.StartsWith("StartShowInterstitial"));

	[Fact]
	public void TapsFindObjectsWithCombosAndFiveWrongTapsPauseForFiveSeconds()
	{
		Harness.Start();
		// Marks the tutorial as done, so the menu's start button leads to the level menu instead
		// of the Tutorial scene.
		GeneralSettings.isTutorial = 1;
		StartLevel();
		Assert.Equal((true, "5"), (Variables.startGame, Text("NumberOfObjects")));
		Assert.Null(Harness.Find("HolderReady"));
		Harness.Do("tap 140 504");
		Assert.Equal(("1", "X1", 10000), (Text("Score"), Text("BingoMultiplier"), GeneralSettings.pointsSum));
		// 1104 576 is Object_2 on the right picture (464 + 640). Found inside the combo at X2, it
		// adds 20000: 10000 + 20000 = 30000.
		Harness.Do("tap 1104 576");
		Assert.Equal(("2", "X2", 30000), (Text("Score"), Text("BingoMultiplier"), GeneralSettings.pointsSum));
		// Each find leaves one Hint-tagged mark on each picture's canvas, so two finds give two
		// marks per canvas.
		Assert.Equal(new[] { "CanvasLeft", "CanvasRight", "CanvasLeft", "CanvasRight" }.OrderBy(s => s), GameObject.FindGameObjectsWithTag("Hint").Select(h => h.transform.parent.name).OrderBy(s => s));
		// After 3.5 s the combo has lapsed, so Object_3 scores at X1 again: 30000 + 10000 = 40000.
		Harness.Do("wait 3.5", "tap 104 180");
		Assert.Equal(("3", "X1", 40000), (Text("Score"), Text("BingoMultiplier"), GeneralSettings.pointsSum));
		Harness.Do("tap 600 400", "tap 600 400", "tap 600 400", "tap 600 400");
		Assert.Null(Harness.Find("PenaltyPauseMenu"));
		// The fifth miss starts the penalty pause. After 1.5 s its countdown shows 3 and play is
		// stopped.
		Harness.Do("tap 600 400", "wait 1.5");
		Assert.Equal(("3", false, true), (Text("TimeForPenalty"), Variables.startGame, Variables.penaltyPauseOn));
		Assert.Null(Harness.Find("PenaltyContinueButton"));
		// A find during the penalty scores nothing. Once the countdown ends, the continue button
		// replaces the numbers.
		Harness.Do("tap 428 252", "wait 4");
		Assert.Equal(40000, GeneralSettings.pointsSum);
		Assert.NotNull(Harness.Find("PenaltyContinueButton"));
		Assert.Null(Harness.Find("Numbers"));
		Harness.Do("call GameController ResumeGame", "wait 1", "tap 428 252");
		Assert.Equal("4", Text("Score"));
		Assert.Null(Harness.Find("PenaltyPauseMenu"));
		Harness.Do("tap 600 400", "tap 600 400", "tap 600 400", "tap 600 400", "tap 600 400", "wait 1.5");
		Assert.Equal("3", Text("TimeForPenalty"));
		Assert.Null(Harness.Find("PenaltyContinueButton"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void WrongTapsEndTheComboAndCountOnlyWithinTwoSeconds()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		StartLevel();
		// Tapping the already found Object_1 again acts as a wrong tap and ends the combo, so
		// Object_2 scores at X1: 10000 + 10000 = 20000.
		Harness.Do("tap 140 504", "tap 140 504", "tap 464 576");
		Assert.Equal(("2", "X1", 20000), (Text("Score"), Text("BingoMultiplier"), GeneralSettings.pointsSum));
		// There are five misses in all, but never five within two seconds, so no penalty follows.
		Harness.Do("tap 600 400", "tap 600 400", "tap 600 400", "wait 2.1", "tap 600 400", "tap 600 400");
		Assert.Null(Harness.Find("PenaltyPauseMenu"));
		Assert.True(Variables.startGame);
	}

	[Fact]
	public void HintMarksTheNextObjectForFiftyCoinsElseOpensTheShop()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		StartLevel();
		// A fresh run has 100 coins. The hint takes 50 and saves the result at once. It marks
		// Object_1 as found without points and disables its collider.
		Harness.Do("call GameController Hint");
		Assert.Equal((50, 50, "1", 0), (GeneralSettings.coins, PlayerPrefs.GetInt("coins"), Text("Score"), GeneralSettings.pointsSum));
		Assert.False(Enabled("Object_1"));
		GameObject[] marks = GameObject.FindGameObjectsWithTag("Hint");
		Assert.Equal(new[] { "CanvasLeft", "CanvasRight" }, marks.Select(m => m.transform.parent.name).OrderBy(s => s));
		Assert.All(marks, m => Assert.Equal(Harness.Find("Object_1").transform.position, m.transform.position));
		// Object_2 is found by tap (10000 at X1). The next hint takes the last 50 coins and marks
		// Object_3, the next unfound object.
		Harness.Do("tap 464 576", "call GameController Hint");
		Assert.Equal((0, "3", 10000), (GeneralSettings.coins, Text("Score"), GeneralSettings.pointsSum));
		Assert.False(Enabled("Object_3"));
		Assert.True(Enabled("Object_4"));
		// With 0 coins a hint marks nothing and spends nothing. It opens the shop and stops play
		// instead.
		Harness.Do("call GameController Hint", "wait 1");
		Assert.Equal(0, GeneralSettings.coins);
		Assert.True(Enabled("Object_4"));
		Assert.NotNull(Harness.Find("InAppMenu"));
		Assert.False(Variables.startGame);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void HintEventsGoToTheDeviceAtTheTenthHintOfADay()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		GeneralSettings.coins = 1000;
		// Today's day with 8 hints already counted, so the next two hints are the ninth and tenth
		// of the day.
		PlayerPrefs.SetInt("dayInMonth", DateTime.Now.Day);
		PlayerPrefs.SetInt("hints", 8);
		StartLevel();
		Harness.Do("call GameController Hint");
		Assert.Equal(9, PlayerPrefs.GetInt("hints"));
		Assert.DoesNotContain(AndroidNativeFunctions.Calls, c => c.StartsWith("SendHintEvent"));
		Harness.Do("call GameController Hint");
		Assert.Equal(10, PlayerPrefs.GetInt("hints"));
		Assert.Contains("SendHintEvent(10)", AndroidNativeFunctions.Calls);
		// Day % 28 + 1 never equals today's day (5 gives 6, 28 gives 1, 31 gives 4), so the stored
		// day looks stale. The next hint restarts the count at 1 and stores today's day.
		PlayerPrefs.SetInt("dayInMonth", DateTime.Now.Day % 28 + 1);
		Harness.Do("call GameController Hint");
		Assert.Equal((1, DateTime.Now.Day), (PlayerPrefs.GetInt("hints"), PlayerPrefs.GetInt("dayInMonth")));
	}

	[Fact]
	public void PauseResumeByButtonAndEscapeToggleSoundAndMusicAndQuit()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		StartLevel();
		SoundManager sm = SoundManager.Instance;
		// While paused, the menu music plays and the level's SceneHolder(Clone) is not active.
		Harness.Do("call GameController PauseGame", "wait 1.5");
		Assert.Equal((true, false, true), (Variables.pauseOn, Variables.startGame, sm.backgroundMenuMusic.isPlaying));
		Assert.NotNull(Harness.Find("PauseMenu"));
		Assert.Null(Harness.Find("SceneHolder(Clone)"));
		Harness.Do("call PauseMenu ClickSoundButton", "call PauseMenu BackgroundMusicButton");
		// Each toggle saves 0 to PlayerPrefs at once, and music off stops the menu music.
		Assert.Equal((0, 0, 0, 0), (sm.soundOnOff, PlayerPrefs.GetInt("soundOnOff"), sm.musicOnOff, PlayerPrefs.GetInt("musicOnOff")));
		Assert.False(sm.backgroundMenuMusic.isPlaying);
		Harness.Do("call PauseMenu BackgroundMusicButton");
		Assert.Equal((1, 1, true), (sm.musicOnOff, PlayerPrefs.GetInt("musicOnOff"), sm.backgroundMenuMusic.isPlaying));
		Harness.Do("call GameController ResumeGame", "wait 1", "tap 140 504");
		Assert.Equal((true, false, "1"), (Variables.startGame, Variables.pauseOn, Text("Score")));
		Assert.Null(Harness.Find("PauseMenu"));
		// Escape opens and closes the pause menu just as the buttons do.
		Harness.Do("key Escape", "wait 1");
		Assert.True(Variables.pauseOn);
		Assert.NotNull(Harness.Find("PauseMenu"));
		Harness.Do("key Escape", "wait 1", "tap 464 576");
		Assert.Equal((true, "2"), (Variables.startGame, Text("Score")));
		// A closing clip that ends before it hides the menu; the game is resumed before the menu has opened.
		StandIn.SetStateLength(Harness.Find("GameController").GetComponent<GameControllerBaseClass>().menus.pauseMenu.GetComponent<Animator>(), 0.4f);
		Harness.Do("call GameController PauseGame", "wait 0.2", "call GameController ResumeGame", "wait 1", "tap 104 180");
		Assert.Equal((true, "3"), (Variables.startGame, Text("Score")));
		// Quitting passes through the Loading scene and reaches Menu, with the level menu open, 2
		// s later.
		Harness.Do("call GameController PauseGame", "wait 1", "call PauseMenu QuitButton");
		Assert.Equal("Loading", StandIn.ActiveScene);
		Harness.Do("wait 2");
		Assert.Equal("Menu", StandIn.ActiveScene);
		Assert.NotNull(Harness.Find("LevelMenu"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void WinShowsNewHighScoreAndStarsAndContinueSavesAndReturnsToTheLevelMenu()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		StartLevel();
		// An unbroken combo scores 10000 × (1 + 2 + 3 + 4 + 5) = 150000, a new high score with all
		// five stars.
		Harness.Do(objects.Select(p => "tap " + p).ToArray());
		Harness.Do("wait 20");
		Assert.NotNull(Harness.Find("NewHighScore"));
		Assert.Equal(("Points Won:150,000", "You won all stars", 120), (Text("PointsWon"), Text("PointsToNextStar"), GeneralSettings.coins));
		Assert.All(Enumerable.Range(1, 5), i => Assert.NotNull(Harness.Find("BigStar" + i)));
		Assert.NotNull(Harness.Find("BtnContinue"));
		Harness.Do("call HighScoreMenu ContinueBtn");
		// The first game of the session shows no interstitial. Coins go from 100 to 120 with the
		// win.
		Assert.Equal((5, 150000, 150000, 1, 120), (PlayerPrefs.GetInt("starsWonInLevel1"), PlayerPrefs.GetInt("pointsInLevel1"), PlayerPrefs.GetInt("highScoreInLevel1"), PlayerPrefs.GetInt("gameNumber1"), PlayerPrefs.GetInt("coins")));
		Assert.Equal(0, Ads());
		Harness.Do("wait 3");
		Assert.Equal("Menu", StandIn.ActiveScene);
		Assert.Equal("You won all stars", Harness.Find("Level1").transform.Find("NextStar").GetComponent<Text>().text);
		// The win unlocks level index 1.
		Assert.Equal(1, Variables.isLevelUnlocked[1]);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void ResultsWithoutANewHighScoreShowPointsWonAndTheStarsReached()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		(GeneralSettings.coins, GeneralSettings.points[0], GeneralSettings.highScoreInLevel[0]) = (200, 15000, 200000);
		StartLevel();
		// Four hints mark Object_1 to Object_4 for no points, so only the tapped Object_5 scores,
		// at X1: 10000.
		Harness.Do("call GameController Hint", "call GameController Hint", "call GameController Hint", "call GameController Hint", "tap 536 108", "wait 20");
		Assert.Null(Harness.Find("NewHighScore"));
		Assert.Equal(("Points Won:10,000", "Points to next star:15,000"), (Text("PointsWon"), Text("PointsToNextStar")));
		Assert.NotNull(Harness.Find("BigStar1"));
		Assert.Null(Harness.Find("BigStar2"));
		Harness.Do("call HighScoreMenu ContinueBtn");
		// Saved points add up over plays (15000 + 10000 = 25000), while the high score stays
		// 200000.
		Assert.Equal((1, 25000, 200000), (PlayerPrefs.GetInt("starsWonInLevel1"), PlayerPrefs.GetInt("pointsInLevel1"), PlayerPrefs.GetInt("highScoreInLevel1")));
	}

	[Fact]
	public void InterstitialOnlyOnTheThirdAndFifthGameOfTheSessionWithTheAdsOrder()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		StartLevel();
		var shown = new System.Collections.Generic.List<int>();
		for (int game = 1; game <= 5; game++)
		{
			WinAndContinue();
			shown.Add(Ads());
			Harness.Do("call LevelMenu PlayLevel 0", "wait 3");
		}
		// Because the count is cumulative, these values mean ads came after the third and fifth
		// games only.
		Assert.Equal(new[] { 0, 0, 1, 1, 2 }, shown);
		Assert.Equal(new[] { "StartShowInterstitial(admob)", "StartShowInterstitial(facebook)" }, AndroidNativeFunctions.Calls.Where(c => c.StartsWith("StartShowInterstitial")));

		// A new run with an unreachable server: the session's third game (gamesInSession 2 to 3)
		// shows no ad and still returns to Menu.
		Harness.Start(null, "--server", "file:///nonexistent/");
		GeneralSettings.isTutorial = 1;
		GeneralSettings.gamesInSession = 2;
		StartLevel();
		WinAndContinue();
		Assert.Equal((3, 0, "Menu"), (GeneralSettings.gamesInSession, Ads(), StandIn.ActiveScene));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void TutorialTeachesFindingAndTheHintThenSavesItsEnd()
	{
		Harness.Start();
		// Without isTutorial set, the start button opens the Tutorial scene.
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2.5");
		string typed = Text("FrameText");
		Assert.Equal("Tutorial", StandIn.ActiveScene);
		// After 2.5 s the sentence is only partly typed out.
		Assert.True(typed.Length > 10 && typed.Length < LanguageManager.tutorialSentenceFTD.Length && LanguageManager.tutorialSentenceFTD.StartsWith(typed));
		Harness.Do("call TutorialMenu SkipText");
		Assert.Equal(LanguageManager.tutorialSentenceFTD, Text("FrameText"));
		Harness.Do("call TutorialMenu PlayFocusBtn", "wait 1");
		Assert.NotNull(Harness.Find("TapHandLeft"));
		Harness.Do("tap 140 504", "wait 1.5", "call TutorialMenu SkipText");
		Assert.Equal(("1", 10000, LanguageManager.tutorialSentenceHintFTD), (Text("Score"), GeneralSettings.pointsSum, Text("FrameText")));
		Harness.Do("call TutorialMenu PlayFocusBtn", "wait 1", "call GameController Hint");
		// The tutorial's hint shows -50 but leaves coins at 100 and adds no points while it marks
		// Object_2.
		Assert.Equal((100, "-50", "2", 10000), (GeneralSettings.coins, Text("CoinsForHint"), Text("Score"), GeneralSettings.pointsSum));
		Assert.False(Enabled("Object_2"));
		Vector2 at = Harness.Find("CameraLeft").GetComponent<Camera>().WorldToViewportPoint(Harness.Find("Object_2").transform.position);
		// The focus frame is anchored at Object_2's viewport point in the left camera.
		Assert.Equal(at, Harness.Find("TutorialFocusLeft").GetComponent<RectTransform>().anchorMin);
		Harness.Do("wait 3.5", "call TutorialMenu SkipText");
		Assert.Equal(LanguageManager.tutorialSentenceDefaultFTD, Text("FrameText"));
		Harness.Do("call TutorialMenu PlayFocusBtn", "tap 600 400", "wait 0.5");
		Assert.Equal("2", Text("Score"));
		StandIn.SetStateLength(Harness.Find("GameController").GetComponent<GameControllerTutorial>().menus.pauseMenu.GetComponent<Animator>(), 0.4f);
		Harness.Do("call GameController PauseGame", "wait 0.2", "call GameController ResumeGame", "wait 1");
		Assert.True(Variables.startGame);
		// After Object_3 is tapped, two hints in a row mark only Object_4 and leave Object_5 open.
		Harness.Do("tap 104 180", "wait 0.5", "call GameController Hint", "call GameController Hint");
		Assert.Equal(("4", false), (Text("Score"), Enabled("Object_4")));
		Assert.True(Enabled("Object_5"));
		// 1176 108 is Object_5 on the right picture (536 + 640). This last find brings the
		// results.
		Harness.Do("tap 1176 108", "wait 21");
		Assert.NotNull(Harness.Find("BtnContinue"));
		Harness.Do("call HighScoreMenu ContinueBtn");
		// Continue saves the tutorial as done and goes through Loading to the level menu. Settings
		// can still reopen the Tutorial afterwards.
		Assert.Equal((1, 1, "Loading"), (GeneralSettings.isTutorial, PlayerPrefs.GetInt("isTutorial"), StandIn.ActiveScene));
		Harness.Do("wait 3");
		Assert.NotNull(Harness.Find("LevelMenu"));
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "call Settings LoadTutorial", "wait 1");
		Assert.Equal("Tutorial", StandIn.ActiveScene);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void TutorialFocusMovesToTheFirstObjectAndOpensItForTaps()
	{
		Harness.Start();
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		GameControllerTutorial gc = Harness.Find("GameController").GetComponent<GameControllerTutorial>();
		// Every collider is turned off and Object_1's pivot is moved 2 units right, so the focus
		// must travel to it and reopen the objects.
		foreach (GameObject o in gc.hiddenObjectsInThisGame)
			o.GetComponent<Collider2D>().enabled = false;
		Transform pivot = gc.hiddenObjectsInThisGame[0].transform.Find("AnimationHolder/Pivot");
		pivot.position += new Vector3(2, 0, 0);
		Harness.Do("call TutorialFocus StartMoveFocusToObject", "wait 1.5");
		Assert.True(Enabled("TutorialFocus"));
		Assert.Null(Harness.Find("TapHand"));
		Harness.Do("wait 2");
		Transform focus = Harness.Find("TutorialFocus").transform;
		// After 3.5 s in all, the focus has reached the moved pivot, every object's collider is
		// back on, and the focus's own collider is off.
		Assert.True(Vector3.Distance(focus.position, pivot.position) <= 1);
		Assert.All(gc.hiddenObjectsInThisGame, o => Assert.True(o.GetComponent<Collider2D>().enabled));
		Assert.False(Enabled("TutorialFocus"));
		Assert.Equal(focus.Find("positionForTapHand").position, Harness.Find("TapHand").transform.position);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void NextLevelsArtIsDownloadedDuringALevelAndUsedWhenItIsPlayed()
	{
		// Both app runs share this data folder, and level 3's bundle is cached under its Caching
		// folder.
		string dir = Harness.NewDataDir(), cached = Path.Combine(dir, "Caching", "Level 3.unity3d");
		Harness.Start(dir);
		Harness.Start(dir); // downloads start from the second app start
		GeneralSettings.isTutorial = Variables.isLevelUnlocked[1] = 1;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2");
		Assert.False(File.Exists(cached));
		// Level index 1 shows level2 art and caches the next level's bundle while it is played.
		Harness.Do("call LevelMenu PlayLevel 1", "wait 3");
		Assert.Equal("Level", StandIn.ActiveScene);
		Assert.True(File.Exists(cached));
		Assert.Equal("level2_left", Harness.Find("PictureLeft").GetComponent<SpriteRenderer>().sprite.name);
		Variables.isLevelUnlocked[2] = 1;
		Harness.Do("call GameController PauseGame", "wait 1", "call PauseMenu QuitButton", "wait 3", "call LevelMenu PlayLevel 2", "wait 3");
		Assert.Equal("Level", StandIn.ActiveScene);
		Assert.Equal(("level3_left", "level3_right"), (Harness.Find("PictureLeft").GetComponent<SpriteRenderer>().sprite.name, Harness.Find("PictureRight").GetComponent<SpriteRenderer>().sprite.name));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void ADownloadWhoseLevelIsLeftStillEndsAndItsArtIsUsed()
	{
		string dir = Harness.NewDataDir();
		using (var server = new Server(0, Host.ServerFolder()))
		{
			Harness.Start(dir, "--server", server.Url);
			Harness.Start(dir, "--server", server.Url); // downloads start from the second app start
			GeneralSettings.isTutorial = Variables.isLevelUnlocked[1] = Variables.isLevelUnlocked[2] = 1;
			Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2");
			// From here on, every answer comes 3 s late.
			server.Delay = 3000;
			// Level 2 asks for level 3's art; the level is left while the server is still answering.
			Harness.Do("call LevelMenu PlayLevel 1", "wait 3", "call GameController PauseGame", "call PauseMenu QuitButton", "wait 3");
			Assert.Equal("Menu", StandIn.ActiveScene);
			Harness.Do("call LevelMenu PlayLevel 2");
			// Until lets real time pass, so the download begun in level 2 can end; its art is then
			// used.
			Harness.Until(() => StandIn.ActiveScene == "Level");
			Harness.Do("wait 1");
			Assert.Equal("level3_left", Harness.Find("PictureLeft").GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void AStartWithoutTheServerDownloadsOnceItAnswers()
	{
		// Created without listening, so the app starts while nothing answers on the server's port.
		using (var server = new Server(0, Host.ServerFolder(), false))
		{
			Harness.Start(null, "--server", server.Url);
			GeneralSettings.isTutorial = Variables.isLevelUnlocked[2] = 1;
			Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2");
			// The server answers only from here on, and the next level still gets its art.
			server.Listen();
			Harness.Do("call LevelMenu PlayLevel 2", "wait 3");
			Assert.Equal("Level", StandIn.ActiveScene);
			Assert.Equal("level3_left", Harness.Find("PictureLeft").GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void ALevelWhoseArtCannotBeHadLeadsBackToTheMenu()
	{
		Harness.Start(null, "--server", "file:///nonexistent/");
		GeneralSettings.isTutorial = Variables.isLevelUnlocked[2] = 1;
		StartLevel(2);
		// Without its art, level index 2 leads back to Menu with the level menu open, and
		// currentLevel stays 2.
		Assert.Equal((2, "Menu"), (GeneralSettings.currentLevel, StandIn.ActiveScene));
		Assert.NotNull(Harness.Find("LevelMenu"));
		Assert.Empty(StandIn.Errors);
	}
}
