/*
 * Drives the app through Harness text commands and checks the shop, rewarded video, interstitial
 * ads, cross-promotion and language switching by reading game state, UI text, the saved
 * PlayerPrefs file and recorded native calls. Menu brings a run to the level menu, and Level goes
 * on into level 0 with a chosen coin count. Store results never arrive by themselves: Raise fires
 * OpenIABEventManager's private static event delegates through reflection, so each purchase or
 * inventory answer is played by the test. Coin checks start from 100 and use pack values that
 * follow from the sums: small 150, medium 1000, large 2300.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Value for the server option under which the ads order and the bundle download both fail, as
	/// the offline tests below expect.
	/// </summary>
	const string Nowhere = "http://127.0.0.1:1/";

	// A run of the app on the level menu (tutorial done).
	static StringWriter Menu(string dir = null, params string[] options)
	{
		StringWriter output = Harness.Start(dir, options);
		// Set after Start and before the logo start button is pressed, so the press leads to the
		// level menu, as the method's own comment states.
		GeneralSettings.isTutorial = 1;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2");
		return output;
	}

	static void Level(int coins, params string[] options)
	{
		// Coins are set after the menu run so that the run's own start-up cannot replace them;
		// with 10 coins, Hint opens the store in the in-level test.
		Menu(null, options);
		GeneralSettings.coins = coins;
		Harness.Do("call LevelMenu PlayLevel 0", "wait 3");
	}

	// The store turns paid or answers only here: its events raised from test code.
	static void Raise(string name, params object[] args)
	{
		// GetValue gives null when no handler is subscribed, and the assert then fails the test
		// instead of letting the event do nothing; DynamicInvoke needs arguments matching the
		// delegate, such as an int code and a string for purchaseFailedEvent.
		var handlers = (Delegate)typeof(OpenIABEventManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.NotNull(handlers);
		handlers.DynamicInvoke(args);
	}

	/// <summary>
	/// State 0 is the one that gets credited; the already-owned test passes 1 for medium, and that
	/// pack adds nothing.
	/// </summary>
	static Purchase Pack(string size, int state = 0) => new Purchase { Sku = "ftdchristmas" + size + "pack", PurchaseState = state };

	// What the PlayerPrefs file holds (written on Save).
	static int Saved(string dir, string key) => JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"))).RootElement.GetProperty("ints").GetProperty(key).GetInt32();

	static string Text(string name) => Harness.Find(name).GetComponent<Text>().text;

	/// <summary>
	/// Recorded calls keep their order, so filtering by prefix still lets tests compare the exact
	/// sequence.
	/// </summary>
	static string[] Calls(string prefix) => AndroidNativeFunctions.Calls.Where(c => c.StartsWith(prefix)).ToArray();

	[Fact]
	public void Shop_ShowsStorePricesAndRefusesUnpaidBuying()
	{
		Menu();
		int refused = 0;
		// Subscribed after Menu, so only refusals raised during this test are counted.
		OpenIABEventManager.purchaseFailedEvent += (code, error) => refused++;
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1");
		Assert.Equal(new[] { "$0.99", "$4.99", "$9.99" }, new[] { 1, 2, 3 }.Select(i => Text("inAppButton" + i + "Text")));
		Assert.Equal("1000 Coins", Text("coins2"));
		Assert.Equal(" + Remove Ads", Text("removeAds1"));
		// No success event is raised, so the purchase ends in exactly one failure and coins stay
		// at the starting 100.
		Harness.Do("call InAppManager PurchaseProduct 1", "wait 1");
		Assert.Equal(1, refused);
		Assert.Equal(100, GeneralSettings.coins);
		Assert.False(GeneralSettings.isAdsRemoved);
		Harness.Do("call InAppMenu InAppBackButtonAction", "wait 1");
		Assert.NotNull(Harness.Find("VideoForCoinsMenu"));
		Assert.Null(Harness.Find("InAppMenu"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void Shop_PaidPacksCreditAndSaveAtOnceThenBackGoesToLevelMenu()
	{
		string dir = Harness.NewDataDir();
		Menu(dir);
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1");
		// Each success is written to disk at once: 100 + 150 = 250, then + 1000 = 1250 with ads
		// removed, then + 2300 = 3550.
		Raise("purchaseSucceededEvent", Pack("small"));
		Assert.Equal(250, Saved(dir, "coins"));
		Assert.False(GeneralSettings.isAdsRemoved);
		Raise("purchaseSucceededEvent", Pack("medium"));
		Assert.Equal(1250, Saved(dir, "coins"));
		Assert.Equal(1, Saved(dir, GeneralSettings.isAdsRemovedString));
		Assert.True(GeneralSettings.isAdsRemoved);
		Raise("purchaseSucceededEvent", Pack("large"));
		Assert.Equal(3550, Saved(dir, "coins"));
		// After a purchase, back from the store returns to the level menu, unlike the first test,
		// where back without a purchase went to the video-for-coins menu.
		Harness.Do("call InAppMenu InAppBackButtonAction", "wait 1");
		Assert.NotNull(Harness.Find("LevelMenu"));
		Assert.Null(Harness.Find("InAppMenu"));
		Assert.Equal(3550, GeneralSettings.coins);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void Shop_AlreadyOwnedQueriesInventoryAgainAndCreditsOwnedPack()
	{
		Menu();
		int queries = 0;
		OpenIABEventManager.queryInventorySucceededEvent += inventory => queries++;
		// Code 6 triggers no inventory query, but code 7 does, and the query alone does not change
		// coins.
		Raise("purchaseFailedEvent", 6, "User canceled");
		Assert.Equal(0, queries);
		Raise("purchaseFailedEvent", 7, "Item Already Owned");
		Assert.Equal(1, queries);
		Assert.Equal(100, GeneralSettings.coins);
		// Only the large pack in state 0 is credited: 100 + 2300 = 2400, stored in PlayerPrefs
		// too; medium in state 1 leaves ads on.
		Raise("queryInventorySucceededEvent", new Inventory(null, new List<Purchase> { Pack("large"), Pack("medium", 1) }));
		Assert.Equal(2400, GeneralSettings.coins);
		Assert.Equal(2400, PlayerPrefs.GetInt("coins"));
		Assert.False(GeneralSettings.isAdsRemoved);
	}

	[Fact]
	public void Shop_CheatAppOnDeviceBlocksBuying()
	{
		// With this package reported as installed, buying neither raises a failure event nor
		// writes any error output, and coins stay unchanged.
		StringWriter output = Menu(null, "--installed", "cc.madkite.freedom");
		int refused = 0;
		OpenIABEventManager.purchaseFailedEvent += (code, error) => refused++;
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1", "call InAppManager PurchaseProduct 2", "wait 1");
		Assert.Equal(0, refused);
		Assert.DoesNotContain("error", output.ToString());
		Assert.Equal(100, GeneralSettings.coins);
	}

	[Fact]
	public void Shop_InLevelBackOpensVideoForCoinsOrResumesAfterPurchase()
	{
		Level(10);
		Harness.Do("call GameController Hint", "wait 1");
		Assert.NotNull(Harness.Find("InAppMenu"));
		Assert.True(Variables.pauseOn);
		Harness.Do("call InAppMenu InAppBackButtonAction", "wait 1");
		Assert.NotNull(Harness.Find("VideoForCoinsMenu"));
		// Declining the video resumes the game and sends event 1.
		Harness.Do("call GameController VideoForCoinsNo", "wait 1");
		Assert.True(Variables.startGame);
		Assert.Equal(new[] { "SendVideoEvent(1)" }, Calls("SendVideoEvent"));
		Harness.Do("call GameController Hint", "wait 1");
		// After a small pack bought in the level, back resumes play unpaused with 10 + 150 = 160
		// coins.
		Raise("purchaseSucceededEvent", Pack("small"));
		Harness.Do("call InAppMenu InAppBackButtonAction", "wait 1");
		Assert.NotNull(Harness.Find("GameplayMenu"));
		Assert.Null(Harness.Find("InAppMenu"));
		Assert.True(Variables.startGame);
		Assert.False(Variables.pauseOn);
		Assert.Equal(160, GeneralSettings.coins);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void VideoForCoins_ShowsNextVideoCreditsAndSendsEvents()
	{
		string dir = Harness.NewDataDir();
		Menu(dir);
		// Video index 0 shows an admob video and credits and saves 100, so 100 becomes 200, and
		// then returns to the level menu.
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1", "call InAppMenu InAppBackButtonAction", "wait 1",
			"call GameControllerMenu VideoForCoins 0", "wait 1");
		Assert.Equal(200, GeneralSettings.coins);
		Assert.Equal(200, Saved(dir, "coins"));
		Assert.NotNull(Harness.Find("LevelMenu"));
		Harness.Do("call GameControllerMenu VideoForCoinsBtn", "wait 1", "call GameControllerMenu VideoForCoins 2", "wait 1",
			"call GameControllerMenu VideoForCoinsBtn", "wait 1", "call InAppMenu InAppBackButtonAction", "wait 1",
			"call GameControllerMenu VideoForCoins 1", "call GameControllerMenu BackButton", "wait 1");
		// Only two videos start, admob for index 0 and unity for index 1, and coins rise by 100
		// per credited video to 300; the four video events keep the order asserted.
		Assert.Equal(300, GeneralSettings.coins);
		Assert.Equal(new[] { "StartShowVideo(admob)", "StartShowVideo(unity)" }, Calls("StartShowVideo"));
		Assert.Equal(new[] { "SendVideoEvent(0)", "SendVideoEvent(2)", "SendVideoEvent(1)", "SendVideoEvent(3)" }, Calls("SendVideoEvent"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void VideoForCoins_WithoutAdsOrderNothingIsCredited()
	{
		// Without a reachable server there is no ads order, so accepting the video shows a toast,
		// starts no video, sends event 2, credits nothing and resumes play.
		Level(10, "--server", Nowhere);
		Harness.Do("call GameController Hint", "wait 1", "call GameController VideoForCoinsYes true", "wait 1");
		Assert.Equal(10, GeneralSettings.coins);
		Assert.Empty(Calls("StartShowVideo"));
		Assert.Equal(new[] { "ShowToast(Video Not Available)" }, Calls("ShowToast"));
		Assert.Equal(new[] { "SendVideoEvent(2)" }, Calls("SendVideoEvent"));
		Assert.True(Variables.startGame);
	}

	[Fact]
	public void Ads_InterstitialsFollowTheAdsFileInTurn()
	{
		Menu();
		// Three calls take the ads file's networks in turn and wrap back to the first one on the
		// third call.
		Harness.Do("call BannerAndInterstital ShowInterstitial", "call BannerAndInterstital ShowInterstitial", "call BannerAndInterstital ShowInterstitial");
		Assert.Equal(new[] { "StartShowInterstitial(admob)", "StartShowInterstitial(facebook)", "StartShowInterstitial(admob)" }, Calls("StartShowInterstitial"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void Ads_LoadFromSecondStartAndStopOnceRemoved()
	{
		string dir = Harness.NewDataDir();
		// On the first start no ads are loaded; the second start in the same data directory loads
		// them once.
		Harness.Start(dir);
		Harness.Do("wait 3");
		Assert.Empty(Calls("LoadAds"));
		Harness.Start(dir);
		Harness.Do("wait 3");
		Assert.Equal(new[] { "LoadAds()" }, Calls("LoadAds"));
		// Buying the medium pack removes ads, so the next start neither loads ads nor shows an
		// interstitial.
		Raise("purchaseSucceededEvent", Pack("medium"));
		Harness.Start(dir);
		Harness.Do("wait 3", "call BannerAndInterstital ShowInterstitial", "wait 1");
		Assert.Empty(Calls("LoadAds"));
		Assert.Empty(Calls("StartShowInterstitial"));
	}

	[Fact]
	public void CrossPromo_StartAndExitGamesInChosenLanguageWithStoreLinks()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		// The language chosen in the first run carries over into the second run, which waits
		// longer so the cross-promo bundle can load.
		Harness.Do("wait 3", "call GameControllerMenu SetLanguageInMenu _fr");
		Harness.Start(dir);
		GeneralSettings.isTutorial = 1;
		Harness.Do("wait 6");
		Assert.Equal("Tour de blocs", Text("GameTitle"));
		Assert.Equal("icon_blocktower", Harness.Find("GameIcon").GetComponent<RawImage>().texture.name);
		// Escape on the level menu opens the exit promo, whose six entries each need a name and an
		// icon.
		Harness.Do("call GameControllerMenu LogoHolderStartBtn", "wait 1", "key Escape", "wait 1");
		for (int i = 0; i < 6; i++)
		{
			Transform game = Harness.Find("Game" + i).transform;
			Assert.NotEmpty(game.Find("Name").GetComponent<Text>().text);
			Assert.NotNull(game.Find("Icon").GetComponent<RawImage>().texture);
		}
		// The start promo link and exit game 0 differ only in the campaign tag, StartCP or ExitCP,
		// in the referrer.
		Harness.Do("call GameControllerMenu StartCrossPromoOpenLink", "call GameControllerMenu OpenLink 0");
		Assert.Equal("market://details?id=com.example.blocktower&referrer=utm_source%3D" + GeneralSettings.GameName + "%26utm_campaign%3DStartCP", StandIn.OpenedUrls[0]);
		Assert.StartsWith("market://details?id=com.example.", StandIn.OpenedUrls[1]);
		Assert.EndsWith("%26utm_campaign%3DExitCP", StandIn.OpenedUrls[1]);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void CrossPromo_OfflineUsesCachedBundleAndDownloadsNothingWithoutOne()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		// Two online starts fill the cache, so the third, offline start still finds the bundle and
		// shows the title.
		Harness.Start(dir);
		Harness.Do("wait 6");
		Harness.Start(dir, "--server", Nowhere);
		Harness.Do("wait 8");
		Assert.Equal("Block Tower", Text("GameTitle"));
		Assert.NotNull(AssetsController.Instance.getAssetBundle());

		string fresh = Harness.NewDataDir();
		// A fresh directory that is never online has no bundle, an empty title and nothing cached.
		Harness.Start(fresh, "--server", Nowhere);
		Harness.Start(fresh, "--server", Nowhere);
		Harness.Do("wait 8");
		Assert.Null(AssetsController.Instance.getAssetBundle());
		Assert.Equal("", Text("GameTitle"));
		// The Caching folder may not exist at all, and that counts as empty.
		Assert.Empty(Directory.Exists(Path.Combine(fresh, "Caching")) ? Directory.GetFiles(Path.Combine(fresh, "Caching")) : new string[0]);
	}

	[Fact]
	public void Language_SwitchSavedForNextRunAndFirstRunTakesSystemLanguage()
	{
		string dir = Harness.NewDataDir();
		Menu(dir);
		Harness.Do("call GameControllerMenu SetLanguageInMenu _fr", "wait 1");
		Assert.Equal("JOUER", Harness.Find("Level1").transform.Find("Play").GetComponent<Text>().text);
		Assert.Equal("Niveau 1", Harness.Find("Level1").transform.Find("Label").GetComponent<Text>().text);
		// The restart reads the saved language, so the start button is already in French.
		Harness.Start(dir);
		Harness.Do("wait 3");
		Assert.Equal("_fr", LanguageManager.choosenLanguage);
		Assert.Equal("COMMENCER", Text("StartButton"));
		try
		{
			// Restored in finally so a failing start cannot leave German as the system language
			// for later tests; a start without a directory is a first run and takes the system
			// language.
			StandIn.Language = SystemLanguage.German;
			Harness.Start();
			Harness.Do("wait 3");
		}
		finally
		{
			StandIn.Language = SystemLanguage.English;
		}
		Assert.Equal("_de", LanguageManager.choosenLanguage);
		Assert.Equal("WIMMELBILD", Text("Title"));
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void Language_ArabicTypesFromLineEndInCharacterAndTutorialMenus()
	{
		string dir = Harness.NewDataDir();
		Menu(dir);
		// The short wait stops mid-typing: Arabic text is typed from the line end, so the shown
		// text is a partial suffix of the line, aligned right.
		Harness.Do("call GameControllerMenu SetLanguageInMenu _ar", "key Escape", "wait 0.2");
		string typed = Text("FrameText"), line = LanguageManager.quitGame;
		Assert.True(typed.Length > 1 && typed.Length < line.Length, typed);
		Assert.EndsWith(typed, line);
		Assert.Equal(TextAnchor.UpperRight, Harness.Find("FrameText").GetComponent<Text>().alignment);
		Harness.Start(dir);
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		typed = Text("FrameText");
		// The tutorial frame types only the first line of the sentence, in the same way.
		line = LanguageManager.tutorialSentenceFTD.Split('\n')[0];
		Assert.True(typed.Length > 1 && typed.Length < line.Length, typed);
		Assert.EndsWith(typed, line);
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void Language_ThaiSwitchesEveryTextToThaiFontInLevel()
	{
		Menu();
		Harness.Do("call GameControllerMenu SetLanguageInMenu _th", "call LevelMenu PlayLevel 0", "wait 3");
		Assert.Equal("Level", StandIn.ActiveScene);
		Assert.True(Variables.startGame);
		Text[] texts = Harness.Find("GameplayMenu").GetComponentsInChildren<Text>();
		Assert.NotEmpty(texts);
		// Every Text under the gameplay menu must use the first Thai font, not just most of them.
		Assert.All(texts, t => Assert.Same(FontManager.ThaiFonts[0], t.font));
		Assert.Equal("เล่น", LanguageManager.playBtn);
		Assert.Empty(StandIn.Errors);
	}
}
