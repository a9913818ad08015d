// The `Loading` and `Menu` scenes: only the objects, names, tags and wiring the scripts look up.
using Lanredor.Network;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScenes
{
	public static void Register(string server)
	{
		// The lambda captures server, so every load of Loading passes the same address.
		StandIn.RegisterScene("Loading", () => Loading(server));
		StandIn.RegisterScene("Menu", MenuScene);
	}

	// The persistent managers (Awake in creation order: NetworkInformations before BannerAndInterstital).
	static void Loading(string server)
	{
		Build.Obj<SoundManager>("SoundManager");
		Build.Obj<LanguageManager>("LanguageManager");
		// The network and assets managers receive the same server address, which Host.Start has
		// made end in "/".
		Build.Obj<NetworkInformations>("NetworkInformations").serverAddress = server;
		Build.Obj<AssetsController>("AssetsController", null, true, "AssetsController").serverAddress = server;
		Build.Obj<BannerAndInterstital>("BannerAndInterstital");
		Build.Obj<InAppManager>("InAppManager");
		Build.Obj<RewardVideoManager>("RewardVideoManager");
		FontManager fonts = Build.Obj<FontManager>("FontManager");
		// One font each for the normal and Thai font arrays.
		fonts.normalFonts = new[] { new Font() };
		fonts.thaiFonts = new[] { new Font() };
		// The loading controller is created last, after every manager above.
		Build.Obj<GameControllerLoading>("GameControllerLoading");
	}

	static void MenuScene()
	{
		// Canvas children: InAppMenu's parent's child 2 must be the level menu (SetInAppPricesToButtons).
		MenuManager manager = Build.Obj<MenuManager>("Canvas", null, true, "Canvas");
		Transform canvas = manager.transform;
		manager.backgroundHolder = Build.Obj("BackgroundHolder", canvas);
		Build.Menu("Background", manager.backgroundHolder.transform);

		// Logo (shown on a run's first menu), with the loading screen and the start cross promotion on it.
		GameObject logo = Build.Menu("Logo", canvas, true);
		LogoAnimationAnimEvent logoEvent = logo.AddComponent<LogoAnimationAnimEvent>();
		// logoAnimator is the Animator that Build.Menu added, and it is shared with the cross
		// promotion below.
		Animator logoAnimator = logoEvent.animator = logo.GetComponent<Animator>();
		// Logo clip events: sound at 0.1 s, eye-blink sound at 0.6 s and the random eye loops at 1
		// s.
		Build.Event(logo, "", 0.1f, "PlayLogoSound");
		Build.Event(logo, "", 0.6f, "EyeBlinkSound");
		Build.Event(logo, "", 1f, "PlayRandomEyeLoopAnimations");
		Logo logoTexts = new Logo
		{
			findTheDifferenceTextVisable = Build.Obj<TextExtender>("Title", logo.transform),
			gameText = Build.Obj<TextExtender>("GameName", logo.transform),
			startButton = Build.Obj<TextExtender>("StartButton", logo.transform),
		};
		// Loading screen: HideLoading (GameControllerMenu.Update / DisableLoading) shows the start button, then hides it.
		GameObject loadingScreen = Build.Menu("LoadingScreen", logo.transform, true);
		LoadingAnimEvent loadingEvent = loadingScreen.AddComponent<LoadingAnimEvent>();
		loadingEvent.loadingAnimator = loadingScreen.GetComponent<Animator>();
		// Entering HideLoading shows the start button at 0.3 s. The start-button state then plays
		// its sound at 0 s and closes the loading screen at 0.5 s.
		Build.Event(loadingScreen, "HideLoading", 0.3f, "ShowStartButton");
		Build.Event(loadingScreen, "Base Layer.ShowStartBtnAnimation", 0f, "ShowStartButtonSound");
		Build.Event(loadingScreen, "Base Layer.ShowStartBtnAnimation", 0.5f, "ResetObject");
		// CrossPromo is a plain object under the Logo with its own Animator, not a Menu. Its
		// script also holds the logo and loading animators.
		GameObject cross = Build.Obj("CrossPromo", logo.transform);
		CrossPromotionAnimEvent crossEvent = cross.AddComponent<CrossPromotionAnimEvent>();
		Animator crossAnimator = crossEvent.crossPromoAnimator = cross.AddComponent<Animator>();
		crossEvent.logoAnimator = logoAnimator;
		crossEvent.loadingAnimator = loadingEvent.loadingAnimator;
		crossEvent.loading = loadingScreen;
		Build.Event(cross, "Base Layer.CrosPromotion", 0.5f, "PlayEyeGoRightAnim");
		logoTexts.freeSimilarGames = Build.Obj<TextExtender>("FreeSimilarGames", cross.transform);
		StartCrossPromo startCross = new StartCrossPromo
		{
			crossPromoAnimator = crossAnimator,
			crossPromoGameName = Build.Obj<TextExtender>("GameTitle", cross.transform),
			crossPromoGameImage = Build.Obj<RawImage>("GameIcon", cross.transform),
			crossPromoObjects = new GameObject[0],
		};

		// Level menu: 30 entries with label, lock / unlock text, points to next star and play button.
		GameObject levelMenu = Build.Menu("LevelMenu", canvas);
		GameControllerMainMenu mainMenu = levelMenu.AddComponent<GameControllerMainMenu>();
		LevelsTexts levels = new LevelsTexts
		{
			levelLabels = new TextExtender[30], lockTexts = new TextExtender[30],
			pointsToNextStars = new TextExtender[30], playButtons = new TextExtender[30],
		};
		// Entry i is named Level(i+1), so each array index is the level number minus one, from 0
		// to 29.
		for (int i = 0; i < 30; i++)
		{
			Transform entry = Build.Obj("Level" + (i + 1), levelMenu.transform).transform;
			levels.levelLabels[i] = Build.Obj<TextExtender>("Label", entry);
			levels.lockTexts[i] = Build.Obj<TextExtender>("Lock", entry);
			levels.pointsToNextStars[i] = Build.Obj<TextExtender>("NextStar", entry);
			levels.playButtons[i] = Build.Obj<TextExtender>("Play", entry);
		}

		// Top bar: settings and shop buttons, coins, back button, Wi-Fi icon (shown when offline).
		GameObject subMenu = Build.Obj("SettingsSubMenu", canvas, false);
		Build.Obj("SettingsButton", subMenu.transform);
		GameObject addCoins = Build.Obj("AddCoinsButton", subMenu.transform);
		TextExtender coins = Build.Obj<TextExtender>("Coins", subMenu.transform);
		GameObject backButton = Build.Obj("BackButton", subMenu.transform);
		// The Wi-Fi icon starts hidden; the settings button and the coins text are shown inside an
		// inactive top bar.
		GameObject wifiIcon = Build.Obj("WifiIcon", subMenu.transform, false);

		GameObject settings = Build.Menu("Settings", canvas);
		SettingsMenu settingsMenu = settings.AddComponent<SettingsMenu>();
		// Distinct on / off sprites for the music and sound buttons.
		SpriteRenderer Icon(string n)
		{
			SpriteRenderer r = Build.Obj<SpriteRenderer>(n, settings.transform);
			r.sprite = Sprite.Create(null, new Rect(), Vector2.zero);
			return r;
		}
		settingsMenu.musicOn = Icon("musicOn");
		settingsMenu.musicOff = Icon("musicOff");
		settingsMenu.soundOn = Icon("soundOn");
		settingsMenu.soundOff = Icon("soundOff");
		// The coins submenu lives on the Settings object but uses the top bar's back button.
		SettingsCoinsSubMenu settingsCoins = settings.AddComponent<SettingsCoinsSubMenu>();
		settingsCoins.backButton = backButton;
		GameObject language = Build.Menu("Language", canvas);
		GameObject feedback = Build.Menu("Feedback", canvas);
		GameObject video = Build.Menu("VideoForCoinsMenu", canvas);
		VideoForCoinsElements videoTexts = new VideoForCoinsElements
		{
			videoTitle = Build.Obj<TextExtender>("Title", video.transform),
			videoYes = Build.Obj<TextExtender>("Yes", video.transform),
			videoNo = Build.Obj<TextExtender>("No", video.transform),
		};
		GameObject inApp = Build.Menu("InAppMenu", canvas);
		// The prices script also gets the top bar's add-coins and back buttons.
		SetInAppPricesToButtons prices = inApp.AddComponent<SetInAppPricesToButtons>();
		prices.addCoinsPlusButton = addCoins;
		prices.settingsSubMenuBackButton = backButton;

		// Character dialog (quit question / end-of-game suggestions) with its yes / no buttons.
		GameObject character = Build.Menu("CharacterMenu", canvas);
		CharacterMenu characterMenu = character.AddComponent<CharacterMenu>();
		characterMenu.menuManager = manager;
		characterMenu.frameText = Build.Obj<TextExtender>("FrameText", character.transform);
		// The yes / no buttons start hidden, and the quit texts are placed under them below.
		characterMenu.yesNoButtons = Build.Obj("YesNoButtons", character.transform, false);

		// Exit cross promotion: 6 games (icon and name) and a back button shown after the end of the game.
		GameObject crossMenu = Build.Menu("CrosPromoMenu", canvas);
		GameObject crossBack = Build.Obj("BackButton", crossMenu.transform, false);
		// Six slots filled by the loop below, on objects Game0 to Game5, numbered from 0 unlike
		// the level entries.
		ExitCrossPromo exitCross = new ExitCrossPromo { crossPromoGameImages = new RawImage[6], crossPromoGameNames = new TextExtender[6] };
		for (int i = 0; i < 6; i++)
		{
			Transform game = Build.Obj("Game" + i, crossMenu.transform).transform;
			exitCross.crossPromoGameImages[i] = Build.Obj<RawImage>("Icon", game);
			exitCross.crossPromoGameNames[i] = Build.Obj<TextExtender>("Name", game);
		}
		GameObject rateUs = Build.Menu("RateUsMenu", canvas);
		GameObject wifiMenu = Build.Menu("TurnWiFiOnMenu", canvas);

		// Consent form (named for the device's answer); its holder opens only for the EEA without consent.
		ConsentPolicyForm consent = Build.Obj<ConsentPolicyForm>("ConsentPolicyForm", canvas);
		// The policy holder starts inactive, and both green buttons sit inside it.
		consent.policyHolder = Build.Obj("PolicyHolder", consent.transform, false);
		consent.greenButtonYes = Build.Obj("GreenButtonYes", consent.policyHolder.transform);
		consent.greenButtonNo = Build.Obj("GreenButtonNo", consent.policyHolder.transform);

		// Settings texts go into the menus that show them.
		MenuSettingsTexts texts = new MenuSettingsTexts();
		// Each public field of MenuSettingsTexts gets a TextExtender named after it. The first
		// matching rule picks the parent: a name starting with "rate" goes to RateUsMenu, one
		// starting with "wi" to TurnWiFiOnMenu, and names matching no rule go to Settings.
		foreach (System.Reflection.FieldInfo f in typeof(MenuSettingsTexts).GetFields())
		{
			string n = f.Name;
			Transform parent = n.StartsWith("lng") || n == "selectYourLanguage" ? language.transform
				: n.StartsWith("privacy") || n == "acceptPrivacy" || n == "termsAndCondition" ? consent.policyHolder.transform
				: n.StartsWith("rate") || n == "thanksForRating" || n == "remindLater" ? rateUs.transform
				: n.StartsWith("wi") ? wifiMenu.transform
				: n.StartsWith("quit") ? characterMenu.yesNoButtons.transform
				: n is "supportMenuTitle" or "subject" or "email" or "details" or "submite" or "cancel" ? feedback.transform
				: settings.transform;
			f.SetValue(texts, Build.Obj<TextExtender>(n, parent));
		}
		// The settings menu reuses the notification button text created in the loop.
		settingsMenu.notificationsButtonText = texts.notificationBtnText;

		// The controller last, so that the Canvas' MenuManager is awake before it.
		GameControllerMenu controller = Build.Obj<GameControllerMenu>("GameControllerMenu");
		controller.logoTexts = logoTexts;
		controller.levelsTexts = levels;
		controller.menuSettingsTexts = texts;
		controller.menus = new MenusInMenuScene
		{
			characterMenu = character, crosPromoMenu = crossMenu, feedback = feedback, inAppMenu = inApp, language = language,
			levelMenu = levelMenu, logo = logo, rateUsMenu = rateUs, settings = settings, settingsSubMenu = subMenu,
			turnWiFiOnMenu = wifiMenu, videoForCoinsMenu = video,
		};
		controller.startElements = new StartBtnElements { logoEvent = logoEvent, crossEvent = crossEvent };
		controller.videoElements = videoTexts;
		controller.startCrossPromo = startCross;
		controller.exitCrossPromo = exitCross;
		controller.consentPolicy = consent;
		controller.gameControllerMainMenu = mainMenu;
		controller.menuManagerScript = manager;
		controller.settingsCoinsScript = settingsCoins;
		controller.coins = coins;
		controller.wifiIcon = wifiIcon;
		controller.crossPromoBackButton = crossBack;
		// The Logo is the current menu at load.
		manager.CurrentMenu = logo.GetComponent<global::Menu>();
		// The back references to the controller are set only after it exists, on each script that
		// takes one.
		mainMenu.gameControllerMenu = controller;
		consent.gameController = controller;
		characterMenu.gameControllerMenu = controller;
		settingsMenu.menuManager = manager;
		settingsMenu.gameControllerMenu = controller;
		prices.menuController = controller;
	}
}
