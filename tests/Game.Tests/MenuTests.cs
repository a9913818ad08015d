/*
 * Drives the menu scene through Harness and checks the UI, saved preferences and native calls that
 * result. A test calls Harness.Start, optionally with a data directory and command-line style
 * options, then passes commands such as "wait N", "call Object Method args" and "key Escape" to
 * Harness.Do. It then reads static state from GeneralSettings, Variables, PlayerPrefs,
 * AndroidNativeFunctions.Calls and StandIn. Tests that reuse a directory from Harness.NewDataDir
 * start twice, to check what the second run keeps from the first. Many tests end by requiring
 * StandIn.Errors to be empty, so any error recorded during the run fails them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looked up again on each use, so after a scene change it returns the controller of the scene
	/// now loaded, not one from before.
	/// </summary>
	static GameControllerMenu Controller => Object.FindObjectOfType<GameControllerMenu>();
	/// <summary>
	/// A name counts as shown when Harness.Find returns anything for it; the tests read which menus
	/// are open or closed this way.
	/// </summary>
	static bool On(string name) => Harness.Find(name) != null;
	/// <summary>
	/// Counts exact matches in the native call log, so a call made twice gives 2; used where a call
	/// must happen exactly once.
	/// </summary>
	static int CallCount(string call) => AndroidNativeFunctions.Calls.Count(c => c == call);

	// A run with the tutorial done, from the logo's start button to the level menu.
	static void ToLevelMenu(string dir = null, params string[] options)
	{
		Harness.Start(dir, options);
		// The flag is set after Start but before the start button is pressed; without it the
		// button opens the Tutorial scene, as LogoStartOpensTutorialThenLevelMenu shows.
		GeneralSettings.isTutorial = 1;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
	}

	[Fact]
	public void HostStartReachesMenu()
	{
		// Start returns a writer that collects harness output; the "show" command prints the
		// scene, so the menu texts can be matched as plain text.
		StringWriter w = Harness.Start();
		Harness.Do("wait 3", "show");
		string s = w.ToString();
		Assert.Contains("scene Menu", s);
		Assert.Contains("Title \"HIDDEN OBJECT\", GameName \"BIG CITIES\", StartButton \"START\"", s);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void StartRestoresProgressAndReturnsFromGameToLevelMenu()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		Harness.Do("wait 3");
		// The first run on a fresh directory counts one app start and clears firstRun.
		Assert.Equal(1, GeneralSettings.numberOfAppStarts);
		Assert.True(On("Logo") && !Variables.firstRun);
		PlayerPrefs.SetInt("coins", 345);
		PlayerPrefs.SetInt("starsWonInLevel1", 3);
		PlayerPrefs.SetInt("pointsInLevel1", 65000);
		PlayerPrefs.SetInt("isTutorial", 1);
		// Saving here lets the second Start with the same directory load this progress.
		PlayerPrefs.Save();

		Harness.Start(dir);
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		// The start counter is kept between runs, so it goes from 1 to 2.
		Assert.Equal(2, GeneralSettings.numberOfAppStarts);
		Assert.Equal("345", Controller.coins.text);
		Assert.Equal("Points to next star:15,000", Controller.levelsTexts.pointsToNextStars[0].text);
		// PlayerPrefs keys count levels from 1, while the arrays and PlayLevel count from 0.
		// pointsInLevel1 therefore appears at index 0, and PlayLevel 1 opens the second level.
		Harness.Do("call LevelMenu PlayLevel 1", "wait 4");
		Assert.Equal("Level", StandIn.ActiveScene);
		// Escape in the level opens the pause menu, and its Quit returns to the level menu rather
		// than to the logo.
		Harness.Do("key Escape", "wait 1", "call PauseMenu QuitButton", "wait 2");
		Assert.Equal("Menu", StandIn.ActiveScene);
		Assert.True(On("LevelMenu") && !On("Logo"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void ConsentFormSavesAndSendsTheChoice()
	{
		// With the "--eea" option and no saved consent, the consent form opens on start.
		Harness.Start(null, "--eea");
		Harness.Do("wait 2");
		Assert.True(On("PolicyHolder"));
		// Each choice is stored at once: non-personalized ads as 1, personalized as 2.
		Harness.Do("call ConsentPolicyForm nonPersonalizedAds");
		Assert.Equal(1, PlayerPrefs.GetInt("consentStatus"));
		Harness.Do("call ConsentPolicyForm personalizedAds");
		Assert.Equal(2, PlayerPrefs.GetInt("consentStatus"));
		Harness.Do("call ConsentPolicyForm nonPersonalizedAds", "call ConsentPolicyForm CloseConsentPolicyForm", "wait 1");
		// Only the last choice made before closing is sent to the native side. Closing also hides
		// the form and lets the logo show.
		Assert.Contains("saveConsentStatus(1)", AndroidNativeFunctions.Calls);
		Assert.False(On("PolicyHolder"));
		Assert.True(On("Logo") && !Variables.firstRun);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void ConsentFormOpensOnlyInEeaWithoutConsent()
	{
		Harness.Start();
		Harness.Do("wait 2");
		// Without "--eea", the form does not open.
		Assert.False(On("PolicyHolder"));
		string dir = Harness.NewDataDir();
		Harness.Start(dir, "--eea");
		Harness.Do("wait 2", "call ConsentPolicyForm CloseConsentPolicyForm");
		// Closing the form without a choice sends and stores 2.
		Assert.Contains("saveConsentStatus(2)", AndroidNativeFunctions.Calls);
		Harness.Start(dir, "--eea");
		Harness.Do("wait 2");
		Assert.False(On("PolicyHolder"));
		// The stored status is read back on the next run in the same directory, so the form is not
		// shown again.
		Assert.Equal(2, GeneralSettings.consentStatus);
	}

	[Fact]
	public void LogoStartOpensTutorialThenLevelMenu()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		// A fresh directory has no tutorial flag, so the start button goes to the Tutorial scene,
		// and that path requests no start interstitial.
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		Assert.Equal("Tutorial", StandIn.ActiveScene);
		Assert.DoesNotContain("ShowAdMobStartInterstitial()", AndroidNativeFunctions.Calls);

		ToLevelMenu(dir);
		Assert.Equal("Menu", StandIn.ActiveScene);
		Assert.True(On("LevelMenu") && On("SettingsSubMenu") && !On("Logo"));
		// The run that reaches the level menu requests the start interstitial exactly once.
		Assert.Equal(1, CallCount("ShowAdMobStartInterstitial()"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void LevelMenuShowsProgressAndPlaysUnlockedLevels()
	{
		Harness.Start();
		// Progress is written to the static arrays after Start but before the 3 s wait, in time
		// for the menu to build its texts from it.
		GeneralSettings.isTutorial = 1;
		GeneralSettings.starsWonInLevel[0] = 3;
		GeneralSettings.points[0] = 65000;
		GeneralSettings.starsWonInLevel[1] = 2;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		LevelsTexts t = Controller.levelsTexts;
		Assert.Equal("Level 1", t.levelLabels[0].text);
		// Labels are numbered from 1, so the 30 entries run from "Level 1" at index 0 to "Level
		// 30" at index 29.
		Assert.Equal("Level 30", t.levelLabels[29].text);
		Assert.Equal("Points to next star:15,000", t.pointsToNextStars[0].text);
		Assert.Equal("Points to next star:20,000", t.pointsToNextStars[1].text);
		// The first locked level states its star requirement, and later ones show only "Locked".
		// The lock overlays are active only from index 2 onward.
		Assert.Equal("You need 1 star to unlock this level", t.lockTexts[2].text);
		Assert.Equal("Locked", t.lockTexts[3].text);
		Assert.Equal(new[] { false, false, true, true }, t.lockTexts.Take(4).Select(l => l.gameObject.activeSelf));
		// Playing a locked level does nothing, so the scene stays Menu.
		Harness.Do("call LevelMenu PlayLevel 2", "wait 1");
		Assert.Equal("Menu", StandIn.ActiveScene);
		Harness.Do("call LevelMenu PlayLevel 0", "wait 1");
		Assert.Equal("Level", StandIn.ActiveScene);
		Assert.Equal(0, GeneralSettings.currentLevel);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void LevelMenuTextsForAllStarsAndPluralUnlock()
	{
		Harness.Start();
		GeneralSettings.isTutorial = 1;
		GeneralSettings.starsWonInLevel[0] = 5;
		GeneralSettings.points[0] = 100000;
		GeneralSettings.starsWonInLevel[1] = 1;
		GeneralSettings.points[1] = 99999;
		// The start button is not pressed here: the level texts are already filled during the logo
		// wait.
		Harness.Do("wait 3");
		LevelsTexts t = Controller.levelsTexts;
		// Five stars is the top count and gives "You won all stars". With 99999 points the second
		// level is 1 point short. A requirement of 3 uses the plural "stars".
		Assert.Equal("You won all stars", t.pointsToNextStars[0].text);
		Assert.Equal("Points to next star:1", t.pointsToNextStars[1].text);
		Assert.Equal("You need 3 stars to unlock this level", t.lockTexts[2].text);
		Assert.Equal(new[] { 1, 1, 0 }, Variables.isLevelUnlocked.Take(3));
	}

	[Fact]
	public void SettingsTogglesMusicSoundAndNotifications()
	{
		ToLevelMenu();
		// Music and sound buttons each toggle their state. The new value is saved to PlayerPrefs,
		// the button sprite is swapped, and the menu music stops or starts to match.
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "wait 1");
		SettingsMenu settings = Object.FindObjectOfType<SettingsMenu>();
		SoundManager sound = SoundManager.Instance;
		Assert.True(sound.backgroundMenuMusic.isPlaying);
		Harness.Do("call Settings BackgroundMusicButton", "call Settings ClickSoundButton");
		Assert.Equal((0, 0), (sound.musicOnOff, sound.soundOnOff));
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("musicOnOff"), PlayerPrefs.GetInt("soundOnOff")));
		Assert.Same(settings.musicOff.sprite, settings.settingsMusicButton.sprite);
		Assert.Same(settings.soundOff.sprite, settings.settingsSoundButton.sprite);
		Assert.False(sound.backgroundMenuMusic.isPlaying);
		Harness.Do("call Settings BackgroundMusicButton", "call Settings NotificationsOnOff");
		Assert.Equal(1, PlayerPrefs.GetInt("musicOnOff"));
		Assert.Same(settings.musicOn.sprite, settings.settingsMusicButton.sprite);
		Assert.True(sound.backgroundMenuMusic.isPlaying);
		// Notifications start on, so one press turns them off, changes the label and sends False
		// to the native side.
		Assert.Equal("NOTIFICATIONS OFF", settings.notificationsButtonText.text);
		Assert.Contains("SendFirebaseNotifications(False)", AndroidNativeFunctions.Calls);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void SocialPagesPayOnceAcrossRuns()
	{
		string dir = Harness.NewDataDir();
		// The "--installed" option lists the app package, so the Facebook page opens through the
		// app link. On the second run, without the option, it opens in the browser instead.
		ToLevelMenu(dir, "--installed", "com.facebook.katana");
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "wait 1");
		Harness.Do("call Settings TwitterLikePage", "call Settings InstagramLikePage", "call Settings TwitterLikePage", "call Settings FacebookLikePage");
		// Three distinct pages give 300 coins in all, and the repeated Twitter visit adds nothing.
		Assert.Equal(300, GeneralSettings.coins);
		Assert.Equal(new[] { "https://twitter.com/SampleStudio", "https://www.instagram.com/sample.studio/", "https://twitter.com/SampleStudio", "fb://page/100000000000001" }, StandIn.OpenedUrls);
		Assert.Equal(1, PlayerPrefs.GetInt("isFBPageLiked"));
		SettingsCoinsSubMenu sub = Object.FindObjectOfType<SettingsCoinsSubMenu>();
		Assert.False(sub.twitterCoins.activeSelf || sub.instagramCoins.activeSelf);

		ToLevelMenu(dir);
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "wait 1", "call Settings InstagramLikePage", "call Settings FacebookLikePage");
		// Page rewards are remembered across runs, so visiting again on the second run leaves the
		// coins at 300.
		Assert.Equal(300, GeneralSettings.coins);
		Assert.Equal("https://www.facebook.com/Sample.Studio", StandIn.OpenedUrls.Last());
		sub = Object.FindObjectOfType<SettingsCoinsSubMenu>();
		Assert.False(sub.twitterCoins.activeSelf);
	}

	[Fact]
	public void SettingsClearsCacheAndReplaysTutorial()
	{
		ToLevelMenu();
		string cache = Caching.currentCacheForWriting.path;
		File.WriteAllText(Path.Combine(cache, "crosspromo.unity3d"), "x");
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "wait 1", "call Settings ClearAllCashe");
		// ClearAllCashe empties the current cache folder, including the file written above.
		Assert.Empty(Directory.GetFileSystemEntries(cache));
		Harness.Do("call Settings LoadTutorial", "wait 1");
		Assert.Equal("Tutorial", StandIn.ActiveScene);
		// LoadTutorial resets the tutorial flag to 0 before opening the Tutorial scene.
		Assert.Equal(0, GeneralSettings.isTutorial);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void EscapeAsksToLeaveAndAnswersQuitOrStay()
	{
		ToLevelMenu();
		Harness.Do("key Escape", "wait 0.2");
		CharacterMenu dialog = Object.FindObjectOfType<CharacterMenu>();
		string full = "Do you want to leave this game?", typed = dialog.frameText.text;
		Assert.Equal(Enums.CharacterMenuPhases.SHOW_4, dialog.CharacterMenuPhases);
		// After 0.2 s the question is still being typed: the text is a proper prefix longer than
		// one character, and the Yes/No buttons are not shown yet.
		Assert.True(typed.Length > 1 && typed.Length < full.Length && full.StartsWith(typed), typed);
		Assert.False(On("YesNoButtons"));
		Harness.Do("call CharacterMenu SkipText");
		// SkipText completes the text at once and brings up the buttons.
		Assert.Equal(full, dialog.frameText.text);
		Assert.True(On("YesNoButtons"));
		// Answer 0 stays in the game and closes the dialog. Answer 1 asks the app to quit; waiting
		// 2 s before it, instead of skipping, lets the typing finish on its own.
		Harness.Do("call CharacterMenu QuitGameButton 0", "wait 1");
		Assert.True(On("LevelMenu") && !On("CharacterMenu") && !StandIn.QuitRequested);
		Harness.Do("key Escape", "wait 2", "call CharacterMenu QuitGameButton 1");
		Assert.True(StandIn.QuitRequested);
		Assert.Empty(StandIn.Errors);
	}

	// The second app start downloads the cross-promotion bundle in the menu.
	static void ToLevelMenuWithCrossPromotion()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		// The short first run only records an app start in this directory, so the run inside
		// ToLevelMenu is the second start.
		Harness.Do("wait 1");
		ToLevelMenu(dir);
		Harness.Do("wait 6");
		Assert.NotNull(AssetsController.Instance.getAssetBundle());
	}

	[Fact]
	public void QuitDialogWithCrossPromotionOffersGamesFirst()
	{
		ToLevelMenuWithCrossPromotion();
		// Once the bundle is loaded, Escape first offers the cross-promoted games instead of the
		// leave question.
		Harness.Do("key Escape", "call CharacterMenu SkipText");
		CharacterMenu dialog = Object.FindObjectOfType<CharacterMenu>();
		Assert.Equal("Are you ready for our new games?", dialog.frameText.text);
		Assert.True(On("CrosPromoMenu"));
		// Answering 1 to the games question opens the cross-promotion menu and sets its flag; it
		// does not quit.
		Harness.Do("call CharacterMenu QuitGameButton 1", "wait 1");
		Assert.True(GeneralSettings.crossPromoQuitMenuActive && On("CrosPromoMenu") && !On("CharacterMenu") && !StandIn.QuitRequested);
		Harness.Do("key Escape", "call CharacterMenu SkipText");
		Assert.Equal("Do you want to leave this game?", dialog.frameText.text);
		// Escape from the cross-promotion menu asks the plain leave question. Answering 0 there
		// returns to the level menu and clears the flag.
		Harness.Do("call CharacterMenu QuitGameButton 0", "wait 1");
		Assert.True(On("LevelMenu") && !On("CrosPromoMenu") && !GeneralSettings.crossPromoQuitMenuActive && !StandIn.QuitRequested);
		// On the games question, answer 0 quits the app, while answer 1 opened the games menu: the
		// meaning of an answer depends on which question is shown.
		Harness.Do("key Escape", "call CharacterMenu SkipText", "call CharacterMenu QuitGameButton 0");
		Assert.True(StandIn.QuitRequested);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void EscapeStepsBackThroughTheMenus()
	{
		ToLevelMenu();
		// Escape closes the topmost submenu first, so Language and Feedback each fall back to
		// Settings.
		Harness.Do("call GameControllerMenu SettingsFromWorldsOrLevels", "wait 1", "call Canvas ShowMenu Language", "wait 1", "key Escape", "wait 1");
		Assert.True(On("Settings") && !On("Language"));
		Harness.Do("call Canvas ShowMenu Feedback", "wait 1", "key Escape", "wait 1");
		Assert.True(On("Settings") && !On("Feedback"));
		Harness.Do("key Escape", "wait 1");
		Assert.True(On("LevelMenu") && On("SettingsSubMenu") && !On("Settings"));
		// Escape from the menu opened by VideoForCoinsBtn leads to VideoForCoinsMenu. Escape from
		// there returns to the level menu and sends video event 1.
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1", "key Escape", "wait 1");
		Assert.True(On("VideoForCoinsMenu") && !On("InAppMenu"));
		Harness.Do("key Escape", "wait 1");
		Assert.True(On("LevelMenu") && !On("VideoForCoinsMenu"));
		Assert.Contains("SendVideoEvent(1)", AndroidNativeFunctions.Calls);
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1");
		GeneralSettings.isInAppBought = true;
		Harness.Do("key Escape", "wait 1");
		// If isInAppBought is set while that menu is open, Escape goes straight to the level menu
		// and clears the flag.
		Assert.True(On("LevelMenu") && !On("InAppMenu") && !GeneralSettings.isInAppBought);
		Assert.Empty(StandIn.Errors);
	}

	// A return from a game (as PauseMenu.QuitButton leaves it) with the given progress: does rate-us open?
	static bool RateUsAfterGame(int appStarts, int games, int level = 0, int stars = 0, int rated = 1)
	{
		Harness.Start();
		// These statics are overwritten after Start but within the 2 s wait, so the menu handles
		// them as the state left by a finished game.
		Variables.firstRun = false;
		Variables.isLoadingFromGame = true;
		GeneralSettings.isTutorial = 1;
		GeneralSettings.europeanEconomicArea = 1;
		GeneralSettings.numberOfAppStarts = appStarts;
		GeneralSettings.gamesInSession = games;
		GeneralSettings.currentLevel = level;
		GeneralSettings.isGameRated = rated;
		// Every level before the given index gets 3 stars, and the given level gets the requested
		// count; level is a zero-based index.
		for (int i = 0; i <= level; i++)
			GeneralSettings.starsWonInLevel[i] = i == level ? stars : 3;
		Harness.Do("wait 2");
		Assert.Empty(StandIn.Errors);
		return On("RateUsMenu");
	}

	[Fact]
	public void RateUsOpensAfterFirstGameOfEarlyStartsOrFifthLevelWithFiveStars()
	{
		// Rate-us opens after the first game of a session when the app has started 2 or 3 times.
		// It stays closed on the first or fourth start, after a second game, or when isGameRated
		// is 0.
		Assert.True(RateUsAfterGame(2, 1));
		Assert.True(RateUsAfterGame(3, 1));
		Assert.False(RateUsAfterGame(1, 1));
		Assert.False(RateUsAfterGame(4, 1));
		Assert.False(RateUsAfterGame(2, 2));
		Assert.False(RateUsAfterGame(2, 1, rated: 0));
		// With 5 starts and 2 games, 5 stars in index 4 or 9 (levels 5 and 10) opens it. Four
		// stars, or index 5, does not.
		Assert.True(RateUsAfterGame(5, 2, 4, 5));
		Assert.True(RateUsAfterGame(5, 2, 9, 5));
		Assert.False(RateUsAfterGame(5, 2, 4, 4));
		Assert.False(RateUsAfterGame(5, 2, 5, 5));
		// ShowMainMenu, called after the last run, closes rate-us and shows the level menu.
		Harness.Do("call GameControllerMenu ShowMainMenu", "wait 1");
		Assert.True(On("LevelMenu") && !On("RateUsMenu"));
	}

	[Fact]
	public void EndOfGameSuggestionsOpenOnceAfterLastLevelWithFiveStars()
	{
		ToLevelMenuWithCrossPromotion();
		for (int i = 0; i < 29; i++)
			GeneralSettings.starsWonInLevel[i] = 3;
		// The last level needs 5 stars, and the check reads its stored stars. Playing level 0 is
		// therefore enough to trigger the end-of-game suggestions when returning.
		GeneralSettings.starsWonInLevel[29] = 5;
		Variables.isLevelUnlocked[29] = 1;
		Harness.Do("call LevelMenu PlayLevel 0", "wait 4", "key Escape", "wait 1", "call PauseMenu QuitButton", "wait 2");
		CharacterMenu dialog = Object.FindObjectOfType<CharacterMenu>();
		Assert.True(On("CrosPromoMenu") && On("CharacterMenu") && Controller.crossPromoBackButton.activeSelf);
		Assert.Equal(Enums.CharacterMenuPhases.SHOW_5, dialog.CharacterMenuPhases);
		Harness.Do("call CharacterMenu SkipText");
		Assert.StartsWith("Congratulations, you successfully completed the game.", dialog.frameText.text);
		// The completion event for level 30 is sent once here, and the second return neither
		// reopens the suggestions nor sends it again.
		Assert.Equal(1, CallCount("SendFirebaseEvent(30)"));
		Harness.Do("call GameControllerMenu CrossPromoMenuBackButton", "call LevelMenu PlayLevel 0", "wait 4", "key Escape", "wait 1", "call PauseMenu QuitButton", "wait 2");
		Assert.True(On("LevelMenu") && !On("CrosPromoMenu"));
		Assert.Equal(1, CallCount("SendFirebaseEvent(30)"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void WifiMenuOpensWhenOffline()
	{
		// A server address that cannot be reached makes the menu's downloads fail, which shows the
		// Wi-Fi icon.
		ToLevelMenu(null, "--server", "file:///nonexistent/");
		Harness.Do("wait 2");
		Assert.True(On("WifiIcon"));
		Harness.Do("call GameControllerMenu ClickOnTurnWiFiOnIcon", "wait 1");
		// The Wi-Fi menu takes the place of the settings submenu, and its button asks the native
		// side to turn Wi-Fi on before returning to the level menu.
		Assert.True(On("TurnWiFiOnMenu") && !On("SettingsSubMenu"));
		Harness.Do("call GameControllerMenu TurnWiFiOnMenuButton", "wait 1");
		Assert.Contains("TurnOnWiFi()", AndroidNativeFunctions.Calls);
		Assert.True(On("LevelMenu") && !On("TurnWiFiOnMenu"));
		Assert.Empty(StandIn.Errors);
		ToLevelMenu();
		Harness.Do("wait 2");
		// With the default server, no icon appears and the settings submenu stays.
		Assert.False(On("WifiIcon"));
		Assert.True(On("SettingsSubMenu"));
	}
}
