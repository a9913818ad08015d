/*
 * Runs the main menu scene: it applies the chosen language to every menu label, gates startup
 * behind the consent form, picks the first menu to show, and handles Escape and button presses by
 * switching menus through MenuManager. When the app has been started more than once,
 * CheckInternetConnection waits for the network check and the versions download, loads the
 * cross-promotion asset bundle and JSON through AssetsController, and passes the JSON to
 * SetUpCrossPromotion. That method fills the start and exit cross-promotion panels and the store
 * links that OpenLink and StartCrossPromoOpenLink open. NetworkChecked is the network observer
 * callback, and its result steers which loading path CheckInternetConnection takes.
 */
using Lanredor.Network;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameControllerMenu : MonoBehaviour, INetworkInformationsObserver {

	/// <summary>
	/// Animator hashes are computed once per class so the cross-promo animator and the loading
	/// animator can be driven without hashing strings on every call.
	/// </summary>
	private static readonly int crossPromoStateHash = Animator.StringToHash ("Base Layer.CrosPromotion");
	private static readonly int hideLoadingTriggerStateHash = Animator.StringToHash ("HideLoading");

	/// <summary>
	/// Key names looked up in the cross-promotion JSON, which holds an array under "game" whose
	/// entries carry id, packageName, appID_iOS, gameTitle (keyed by language) and gameIconLink.
	/// </summary>
	private static readonly string gameString = "game";
	private static readonly string idString = "id";
	private static readonly string packageNameString = "packageName";
	private static readonly string appID_iOSString = "appID_iOS";
	private static readonly string gameTitleString = "gameTitle";
	private static readonly string gameIconLinkString = "gameIconLink";


	public Logo logoTexts;
	public LevelsTexts levelsTexts;
	public MenuSettingsTexts menuSettingsTexts;

	public MenusInMenuScene menus;
	public StartBtnElements startElements;
	public VideoForCoinsElements videoElements;
	public StartCrossPromo startCrossPromo;
	public ExitCrossPromo exitCrossPromo;
	public UILayoutElements uiLayoutElements;
	public ConsentPolicyForm consentPolicy;
	public GameObject[] nativeElemets;

	//SCRIPT
	public GameControllerMainMenu gameControllerMainMenu;
	public MenuManager menuManagerScript;
	public SettingsCoinsSubMenu settingsCoinsScript;

	public TextExtender coins;
	public GameObject wifiIcon;

	/// <summary>
	/// Parsed cross-promotion JSON, set by SetUpCrossPromotion and read only there.
	/// </summary>
	private JSONNode games;

	public GameObject crossPromoBackButton;
	/// <summary>
	/// Set by CrossPromoMenuBackButton; once true, Escape on the level menu shows the exit
	/// cross-promo again instead of just closing it.
	/// </summary>
	bool endGameSuggestGamesShowed;
	/// <summary>
	/// Last coin count written to the coins label; Update compares against it so the text is only
	/// rebuilt when GeneralSettings.coins changes.
	/// </summary>
	int previousCoins;
	/// <summary>
	/// Indices into the JSON game array: popular and other games are split by id, sortedGames puts
	/// popular first, and chousenGames keeps the ones not installed on the device.
	/// </summary>
	List<int> popularGames = new List<int> ();
	string[] packageName;
	string[] appID_iOS;
	List<int> sortedGames = new List<int> ();
	List<int> otherGames = new List<int> ();
	List<int> chousenGames = new List<int> ();
	/// <summary>
	/// Package name of the game shown in the start cross-promo, used by StartCrossPromoOpenLink.
	/// </summary>
	string startCrossPromoChosenGame;
	/// <summary>
	/// Package names of the exit cross-promo games in panel order, so OpenLink(i) opens the game
	/// shown in slot i.
	/// </summary>
	List<string> chosenGamesLinkString = new List<string> ();
	/// <summary>
	/// Seconds left before Update hides the loading animation if cross-promotion has not been set
	/// up yet; reset to 2 in Start.
	/// </summary>
	float secondsToParse = 2.0f;
	bool isCrossShown;
	/// <summary>
	/// Latest reachability reported to NetworkChecked; CheckInternetConnection uses it to choose
	/// between loading fresh assets and using the cached ones.
	/// </summary>
	bool pingDone;
	bool facebookNativeFirstLoad = true;

	AssetBundle bundle;
	Dictionary<string, object>[] gamesTitleDicts;

	void Awake ()
	{
		// The EEA location check runs before anything else so the consent condition in StartAwake
		// sees its result; on the first run, Awake stops here and skips StartAwake.
		consentPolicy.EeaLocation ();
		Debug.Log ("MenuController");
		if (!Variables.firstRun) {
			StartAwake ();
		}
	}

	public void StartAwake ()
	{
        SetLanguageInMenu(LanguageManager.choosenLanguage);
        // The consent form opens only when no consent has been recorded and the EEA flag is still
        // 0.
        if (GeneralSettings.consentStatus == 0 && GeneralSettings.europeanEconomicArea == 0) {
			consentPolicy.OpenConsentPolicyForm ();
		} 
		// The rest of the setup waits in SetAwake until the consent form is closed.
		StartCoroutine (SetAwake ());
	}

	IEnumerator SetAwake ()
	{
		// Polls once per frame while the consent form is visible, so network checks and menu
		// choice only happen after the user answers it.
		while (consentPolicy.policyHolder.activeSelf) {
			yield return null;
		}

		NetworkInformations.Instance.SetObserver (this);
		NetworkInformations.Instance.StartCheckInternetReachabilityCoroutine (2f);
		Input.multiTouchEnabled = false;

		// On the first run the logo menu becomes current and the flag is cleared, so every later
		// entry into this scene goes straight to the level menu.
		if (Variables.firstRun) {
			Variables.firstRun = false;
			if (!menus.logo.activeInHierarchy)				
            {
				Debug.Log ("Postavljam LOGO prvi put");
				menus.logo.SetActive (true);
			}
			menuManagerScript.CurrentMenu = menus.logo.GetComponent<Menu> ();
		} 
		else {
			if (menus.logo.activeInHierarchy) {
				Debug.Log ("Postavljam LOGO svaki put");
				menus.logo.SetActive (false);
			}
			if (!menus.levelMenu.activeInHierarchy) {
				menus.levelMenu.SetActive (true);
			}
			menuManagerScript.CurrentMenu = menus.levelMenu.GetComponent<Menu> ();
			menuManagerScript.EnableObject (menus.settingsSubMenu);
			// The rate-us prompt appears either early (first game of a session on the second or
			// third app start) or after earning at least 5 stars on an unlocked level whose
			// 1-based number is a multiple of 5; for example currentLevel 9 is level 10 and gives
			// (9 + 1) % 5 == 0.
			if (GeneralSettings.isGameRated == 1) {
				if (GeneralSettings.gamesInSession == 1 && GeneralSettings.numberOfAppStarts > 1 && GeneralSettings.numberOfAppStarts <= 3) {
					ShowRateUsMenu ();
				} else if (Variables.isLevelUnlocked[GeneralSettings.currentLevel] == 1 && GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] >= 5 && ((GeneralSettings.currentLevel + 1) % 5) == 0) {
					ShowRateUsMenu ();
				}
			}

			// Index 29 is the thirtieth level; finishing it with at least 5 stars shows the
			// cross-promo menu with the character overlay once per Variables.sugestOtherGames, and
			// only if the asset bundle is loaded.
			if (Variables.isLevelUnlocked[29] == 1 && GeneralSettings.starsWonInLevel[29] >= 5) {

				if (AssetsController.Instance.getAssetBundle () != null && !Variables.sugestOtherGames) {
					Variables.sugestOtherGames = true;
					menuManagerScript.ShowMenu (menus.crosPromoMenu);
					menus.characterMenu.GetComponent<CharacterMenu> ().CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_5;
					menuManagerScript.ShowMenuWithoutClosePreviousMenu (menus.characterMenu);
					menuManagerScript.DisableObject (menus.settingsSubMenu);
				}

				// The PlayerPrefs flag makes the level-30 analytics event go out a single time per
				// install rather than on every menu visit.
				if (PlayerPrefs.GetInt ("LastLevelEventSent", 0) == 0) {
					BannerAndInterstital.Instance.SendFirebaseEvent (System.Convert.ToString (30));
					PlayerPrefs.SetInt ("LastLevelEventSent", 1);
				}
			}
		}
		coins.text = GeneralSettings.coins.ToString ();
		// Cross-promotion is loaded only from the second app start onward.
		if (GeneralSettings.numberOfAppStarts > 1) {
			StartCoroutine (CheckInternetConnection ());
		} 
	}

	void OnEnable ()
	{
		if (GeneralSettings.numberOfAppStarts > 1) {
			if(!GeneralSettings.isAdsRemoved)
			{
			}
		}
	}

	void Start ()
	{
		// Restarts the cross-promo loading timeout each time the scene starts, and switches from
		// gameplay music to menu music.
		secondsToParse = 2f;
		SoundManager.Instance.BackgroundMenuMusicPlay (); 
		SoundManager.Instance.BackgroundMusicStop ();
		System.GC.Collect ();
	}

	//RATE US
	public void ShowRateUsMenu ()
	{
		if (menus.levelMenu.activeInHierarchy) {
			Variables.settingsLevels = true;
		}
		menuManagerScript.ShowMenu (menus.rateUsMenu);
		menuManagerScript.DisableObject (menus.settingsSubMenu);
	}

	//SET TEXTS IN MENU IN GAME//
	public void SetLanguageInMenu (string choosenLanguage)
	{
		// Stores the language in LanguageManager and PlayerPrefs first, because RefreshJSON and
		// every text assignment below read LanguageManager.choosenLanguage.
		LanguageManager.choosenLanguage = choosenLanguage;
		PlayerPrefs.SetString ("choosenLanguage", LanguageManager.choosenLanguage);
		PlayerPrefs.Save ();

		LanguageManager.RefreshJSON ();

		// TextOnEnable holds the text a label shows the next time it is enabled, so hidden menus
		// pick up the new language when they open.
		logoTexts.findTheDifferenceTextVisable.TextOnEnable = LanguageManager.findTheDifference;
		logoTexts.gameText.TextOnEnable = LanguageManager.gameName;
		logoTexts.startButton.TextOnEnable = LanguageManager.startButton;
		logoTexts.freeSimilarGames.TextOnEnable = LanguageManager.freeSimilarGames;

		for (int i = 0; i < levelsTexts.lockTexts.Length; i++) {
			levelsTexts.lockTexts [i].TextOnEnable = LanguageManager.locked;
		}
		for (int i = 0; i < levelsTexts.pointsToNextStars.Length; i++) {
			levelsTexts.pointsToNextStars [i].TextOnEnable = LanguageManager.pointsToNextStar;
		}
		for (int i = 0; i < levelsTexts.playButtons.Length; i++) {
			levelsTexts.playButtons [i].TextOnEnable = LanguageManager.playBtn;
		}
		for (int i = 0; i < levelsTexts.levelLabels.Length; i++)
        {
            // Level labels are numbered from 1, so the label at index 0 reads the level word
            // followed by " 1".
            levelsTexts.levelLabels[i].TextOnEnable = LanguageManager.levelLabel + ' ' + System.Convert.ToString(i + 1);
        }

		menuSettingsTexts.privacyHeader.TextOnEnable = LanguageManager.privacyHeaderText;
		menuSettingsTexts.privacyDescription1.TextOnEnable = LanguageManager.privacyDescription1Text;
		menuSettingsTexts.privacyDescription2.TextOnEnable = LanguageManager.privacyDescription2Text;
		menuSettingsTexts.privacyYes.TextOnEnable = LanguageManager.privacyYesText;
		menuSettingsTexts.privacyNo.TextOnEnable = LanguageManager.privacyNoText;

		//LANGUAGES NAMES//
		menuSettingsTexts.lngEnglish.TextOnEnable = LanguageManager.lngEnglish;
		menuSettingsTexts.lngFrench.TextOnEnable = LanguageManager.lngFrench;
		menuSettingsTexts.lngGerman.TextOnEnable = LanguageManager.lngGerman;
		menuSettingsTexts.lngRussian.TextOnEnable = LanguageManager.lngRussian;
		menuSettingsTexts.lngItalian.TextOnEnable = LanguageManager.lngItalian;
		menuSettingsTexts.lngSpanish.TextOnEnable = LanguageManager.lngSpanish;
		menuSettingsTexts.lngPortuguese.TextOnEnable = LanguageManager.lngPortuguese;
		menuSettingsTexts.lngTurkish.TextOnEnable = LanguageManager.lngTurkish;
		menuSettingsTexts.lngPolish.TextOnEnable = LanguageManager.lngPolish;
		menuSettingsTexts.lngSerbian.TextOnEnable = LanguageManager.lngSerbian;
		menuSettingsTexts.lngDanish.TextOnEnable = LanguageManager.lngDanish;
		menuSettingsTexts.lngGreek.TextOnEnable = LanguageManager.lngGreek;
		menuSettingsTexts.lngIndonesian.TextOnEnable = LanguageManager.lngIndonesian;
		menuSettingsTexts.lngJapanese.TextOnEnable = LanguageManager.lngJapanese;
		menuSettingsTexts.lngKorean.TextOnEnable = LanguageManager.lngKorean;
		menuSettingsTexts.lngMalay.TextOnEnable = LanguageManager.lngMalay;
		menuSettingsTexts.lngDutch.TextOnEnable = LanguageManager.lngDutch;
		menuSettingsTexts.lngNorwegian.TextOnEnable = LanguageManager.lngNorwegian;
		menuSettingsTexts.lngThai.TextOnEnable = LanguageManager.lngThai;
		menuSettingsTexts.lngVietnamese.TextOnEnable = LanguageManager.lngVietnamese;
		menuSettingsTexts.lngChinese.TextOnEnable = LanguageManager.lngChinese;
		menuSettingsTexts.lngFinnish.TextOnEnable = LanguageManager.lngFinnish;
		menuSettingsTexts.lngSwedish.TextOnEnable = LanguageManager.lngSwedish;
		menuSettingsTexts.lngBritish.TextOnEnable = LanguageManager.lngEnglish;
		menuSettingsTexts.lngArabic.TextOnEnable = LanguageManager.lngArabic;
		menuSettingsTexts.lngHindi.TextOnEnable = LanguageManager.lngHindi;
		menuSettingsTexts.lngSlovak.TextOnEnable = LanguageManager.lngSlovak;


		menuSettingsTexts.support.TextOnEnable = LanguageManager.supportText;
		menuSettingsTexts.supportMenuTitle.TextOnEnable = LanguageManager.supportText;
		menuSettingsTexts.subject.TextOnEnable = LanguageManager.subjectText;
		menuSettingsTexts.email.TextOnEnable = LanguageManager.emailDescription;
		menuSettingsTexts.details.TextOnEnable = LanguageManager.describeText;
		menuSettingsTexts.submite.TextOnEnable = LanguageManager.submitText;
		menuSettingsTexts.cancel.TextOnEnable = LanguageManager.cancelText;
		menuSettingsTexts.acceptPrivacy.TextOnEnable = LanguageManager.acceptPolicy;
		menuSettingsTexts.termsAndCondition.TextOnEnable = LanguageManager.termsAndCondition;

		// Labels in the language menu are already enabled while it is open, so Set updates them at
		// once instead of waiting for the next enable.
		if (menus.language.activeInHierarchy) {
			//SET LANGUAGE MENU TEXTS//
			menuSettingsTexts.selectYourLanguage.Set (LanguageManager.selectYourLanguage);

			menuSettingsTexts.lngEnglish.Set (LanguageManager.lngEnglish);
			menuSettingsTexts.lngFrench.Set (LanguageManager.lngFrench);
			menuSettingsTexts.lngGerman.Set (LanguageManager.lngGerman);
			menuSettingsTexts.lngRussian.Set (LanguageManager.lngRussian);
			menuSettingsTexts.lngItalian.Set (LanguageManager.lngItalian);
			menuSettingsTexts.lngSpanish.Set (LanguageManager.lngSpanish);
			menuSettingsTexts.lngPortuguese.Set(LanguageManager.lngPortuguese);
			menuSettingsTexts.lngTurkish.Set(LanguageManager.lngTurkish);
			menuSettingsTexts.lngPolish.Set(LanguageManager.lngPolish);
			menuSettingsTexts.lngSerbian.Set(LanguageManager.lngSerbian);
			menuSettingsTexts.lngDanish.Set(LanguageManager.lngDanish);
			menuSettingsTexts.lngGreek.Set(LanguageManager.lngGreek);
			menuSettingsTexts.lngIndonesian.Set (LanguageManager.lngIndonesian);
			menuSettingsTexts.lngJapanese.Set(LanguageManager.lngJapanese);
			menuSettingsTexts.lngKorean.Set(LanguageManager.lngKorean);
			menuSettingsTexts.lngMalay.Set(LanguageManager.lngMalay);
			menuSettingsTexts.lngDutch.Set(LanguageManager.lngDutch);
			menuSettingsTexts.lngNorwegian.Set(LanguageManager.lngNorwegian);
			menuSettingsTexts.lngThai.Set(LanguageManager.lngThai);
			menuSettingsTexts.lngVietnamese.Set(LanguageManager.lngVietnamese);
			menuSettingsTexts.lngChinese.Set(LanguageManager.lngChinese);
			menuSettingsTexts.lngFinnish.Set(LanguageManager.lngFinnish);
			menuSettingsTexts.lngSwedish.Set(LanguageManager.lngSwedish);
			menuSettingsTexts.lngBritish.Set(LanguageManager.lngEnglish);
			menuSettingsTexts.lngArabic.Set(LanguageManager.lngArabic);
			menuSettingsTexts.lngHindi.Set(LanguageManager.lngHindi);
			menuSettingsTexts.lngSlovak.Set(LanguageManager.lngSlovak);
		}

		menuSettingsTexts.rateBtn.TextOnEnable = LanguageManager.rateBtn;
		menuSettingsTexts.rateThisApp.TextOnEnable = LanguageManager.rateThisApp;
		menuSettingsTexts.thanksForRating.TextOnEnable = LanguageManager.thanksForRating;
		menuSettingsTexts.remindLater.TextOnEnable = LanguageManager.remindLater;
		menuSettingsTexts.wiFiNetworkText.TextOnEnable = LanguageManager.wiFiNetworkText;
		menuSettingsTexts.wifiNetworkBtn.TextOnEnable = LanguageManager.wifiNetworkBtn;
		menuSettingsTexts.facebookShare.TextOnEnable = LanguageManager.share;
		menuSettingsTexts.facebookLike.TextOnEnable = LanguageManager.like;
		menuSettingsTexts.moreSimilarGamesText.TextOnEnable = LanguageManager.MORESIMILARGAMES;
		menuSettingsTexts.selectYourLanguage.TextOnEnable = LanguageManager.selectYourLanguage;
		menuSettingsTexts.settings.TextOnEnable = LanguageManager.settings;
		menuSettingsTexts.languageBtn.TextOnEnable = LanguageManager.languageBtn;
		// The notification button text follows the current setting, using the ON text when
		// notifications are enabled and the OFF text otherwise.
		menuSettingsTexts.notificationBtnText.TextOnEnable = GeneralSettings.showNotifications ? LanguageManager.notificationsONBtn : LanguageManager.notificationsOFFBtn;
		menuSettingsTexts.quitYes.TextOnEnable = LanguageManager.quitYes;
		menuSettingsTexts.quitNo.TextOnEnable = LanguageManager.quitNo;

		//VIDEO MENU
		videoElements.videoTitle.TextOnEnable = LanguageManager.videoTitle;
		videoElements.videoYes.TextOnEnable = LanguageManager.quitYes;
		videoElements.videoNo.TextOnEnable = LanguageManager.quitNo;

		// Exit cross-promo names are taken from the names SetUpCrossPromotion stored in
		// LanguageManager, for as many slots as there are game images, and only once a bundle
		// exists.
		if (AssetsController.Instance.getAssetBundle () != null) {
			for (int i = 0, j = exitCrossPromo.crossPromoGameImages.Length; i < j; i++) {
				exitCrossPromo.crossPromoGameNames [i].TextOnEnable = LanguageManager.Instance.chosenGamesNames [i];
			}
		}

		// Texts owned by the level menu controller are rebuilt last, after the language data has
		// been refreshed.
		gameControllerMainMenu.SetPointsToNextStars();
		gameControllerMainMenu.SetUnlockNextLevelText ();
	}

	// ESCAPE 
	void Update ()
	{
		// While the consent form is hidden and no cross-promo is shown, the 2-second timer runs
		// down; if SetUpCrossPromotion has not set isCrossShown by then, the loading animation is
		// hidden so it does not spin forever.
		if (!consentPolicy.policyHolder.activeInHierarchy) {
			if (secondsToParse > 0 && !isCrossShown) {
				secondsToParse -= Time.deltaTime;
			} else if (secondsToParse <= 0 && !isCrossShown) {
				isCrossShown = true;
				startCrossPromo.crossPromoAnimator.GetComponent<CrossPromotionAnimEvent> ().loadingAnimator.SetTrigger (hideLoadingTriggerStateHash);
			}
		}
		//UPDATE COINS...
		if (previousCoins != GeneralSettings.coins) {
			coins.text = GeneralSettings.coins.ToString ();
			previousCoins = GeneralSettings.coins;
		}

		// The Android back key arrives as Escape, so this handles back navigation for every menu.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			QuitGame ();
		}
	}

	void QuitGame ()
	{
		//LEVELS MENU ESCAPE
		if (menus.characterMenu.activeInHierarchy)
        {
			return;
		}
		if (menus.levelMenu.activeInHierarchy || menus.crosPromoMenu.activeInHierarchy) 
		{
				// On the level or cross-promo menu, back opens the quit overlay (behind the exit
				// cross-promo when a bundle is loaded and the quit menu is not already active),
				// unless the end-game suggestion is showing and has not been closed yet, in which
				// case back only closes it.
				if (!Variables.sugestOtherGames || endGameSuggestGamesShowed)
				{
					if (AssetsController.Instance.getAssetBundle() != null && !GeneralSettings.crossPromoQuitMenuActive)
					{
						menuManagerScript.ShowMenu(menus.crosPromoMenu);
					}
					menus.characterMenu.GetComponent<CharacterMenu>().CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_4;
					menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.characterMenu);
					menuManagerScript.DisableObject(menus.settingsSubMenu);
				}
				else
				{
					CrossPromoMenuBackButton();
				}
		}
		//SETTINGS MENU//
		else if (menus.language.activeInHierarchy) {
			menuManagerScript.ShowMenu (menus.settings);
		}
		//FEEDBACK MENU//
		else if (menus.feedback.activeInHierarchy) {
			menuManagerScript.ShowMenu (menus.settings);
		}
		//SETTINGS SUBMENU//
		else if (menus.settings.activeInHierarchy) {
			// Back from settings returns to the level menu only when settings were opened from
			// there.
			if (Variables.settingsLevels) {
				ShowMainMenu();
				settingsCoinsScript.RemoveBackButton ();
			}
		}
		else if (menus.videoForCoinsMenu.activeInHierarchy) {
			// Back on the video offer counts as choosing "no" (1), which sends that event without
			// playing a video.
			VideoForCoins(1);
		} else if (menus.inAppMenu.activeInHierarchy) {
			// Back from the in-app menu returns to levels after a purchase and clears the flag;
			// otherwise it falls back to the video-for-coins offer.
			if(GeneralSettings.isInAppBought) {
				menuManagerScript.ShowMenu(menus.levelMenu);
				GeneralSettings.isInAppBought = false;
			} else {
				menuManagerScript.ShowMenu(menus.videoForCoinsMenu);
			}
		}
	}

	public void QuitGameButton (int yesNo)
	{
		// 0 means "yes, quit"; any other value only plays the click sound, leaving the overlay to
		// be closed by its own handlers.
		if (yesNo == 0) {
			Application.Quit();
		}
		SoundManager.Instance.SoundClickPlay ();
	}

	//LOGO ESCAPE
	public void LogoHolderStartBtn ()
	{
		// The start interstitial is requested from the second app start onward.
		if (GeneralSettings.numberOfAppStarts >= 2) {
			BannerAndInterstital.Instance.ShowAdMobStartInterstitial ();
		}
		// With isTutorial at 0 the scene goes to the loading scene; otherwise the logo and start
		// cross-promo are closed and the level menu is shown.
		if (GeneralSettings.isTutorial == 0) {
			SceneManager.LoadScene (Variables.loadingSceneString);
		} else {
			menuManagerScript.ShowMenu (menus.levelMenu);
			menuManagerScript.EnableObject (menus.settingsSubMenu);
			startElements.logoEvent.CloseLogoMenu();
			startElements.crossEvent.CloseCrossMenu();
			// The logo object stays enabled for 0.45 s after its close calls, and is only disabled
			// once the delay has passed.
			StartCoroutine(DisableLogoHolder(menus.logo, 0.45f));
		}
		SoundManager.Instance.SoundClickPlay ();
	}

	IEnumerator DisableLogoHolder(GameObject logo, float delay)
	{
		yield return new WaitForSeconds(delay);
		menuManagerScript.DisableObject (logo);
	}

	//SHOW MAIN MENU
	public void ShowMainMenu ()
	{
		menuManagerScript.ShowMenu (menus.levelMenu);
		menuManagerScript.EnableObject (menus.settingsSubMenu);
	}

	//SETTING SUBMENU . SETTINGS @ MAIN WORLD MENU BUTTON CLICK
	public void SettingsFromWorldsOrLevels ()
	{
		if (menus.levelMenu.activeInHierarchy) {
			Variables.settingsLevels = true;
		}
		menuManagerScript.ShowMenu (menus.settings);
		menuManagerScript.DisableObject (menus.settingsSubMenu);
		SoundManager.Instance.SoundClickPlay ();
	}

	public void VideoForCoinsBtn ()
	{
		if (menus.levelMenu.activeInHierarchy) {
			Variables.settingsLevels = true;
		}
		menuManagerScript.ShowMenu (menus.inAppMenu);
		SoundManager.Instance.SoundClickPlay ();
	}

	public void VideoForCoins (int yesNoInApp)
	{
		// 0 and 2 play a rewarded video, 1 declines; 2 also always returns to the level menu,
		// while 0 and 1 do so only when the menu was opened from the levels.
		if (yesNoInApp == 0 || yesNoInApp == 2) {
			BannerAndInterstital.Instance.ShowVideo();
		}
		SendVideoEvent (yesNoInApp);
		if (Variables.settingsLevels || yesNoInApp == 2) {
			ShowMainMenu();
			settingsCoinsScript.RemoveBackButton ();
		}
		SoundManager.Instance.SoundClickPlay ();
	}

	public void BackButton () {
		// 3 is the event code for leaving the video menu with the back button.
		SendVideoEvent (3);
	}

	public void SendVideoEvent(int yesNoWatchBack) {
		// The Android activity call throws where no activity is available, so the exception is
		// logged and the menu keeps working.
		try {
			AndroidNativeFunctions.currentActivity.Call ("SendVideoEvent", yesNoWatchBack);
		} catch(System.Exception e) {
			Debug.Log("Error Contacting Android for Video Event!, e.Message: " + e.Message);
		}
	}

	public void ClickOnClockInMenuSound ()
	{
		// Stopping a playing clock sound before replaying it makes rapid taps restart it instead
		// of overlapping or being ignored.
		if (SoundManager.Instance.soundClickOnClockInMenu.isPlaying) {
			SoundManager.Instance.soundClickOnClockInMenu.Stop ();
			SoundManager.Instance.SoundClickOnClockInMenu ();
		} else {
			SoundManager.Instance.SoundClickOnClockInMenu ();
		}
	}

	public void ClickOnTurnWiFiOnIcon ()
	{
		// settingsLevels records that the menu came from the level screen so CloseWiFiMenu knows
		// where to return.
		if (menus.levelMenu.activeInHierarchy) {
			Variables.settingsLevels = true;
		}
		menuManagerScript.ShowMenu (menus.turnWiFiOnMenu);
		menuManagerScript.DisableObject (menus.settingsSubMenu);
		SoundManager.Instance.SoundClickPlay ();
	}

	public void CloseWiFiMenu ()
	{
		if (Variables.settingsLevels) {
			ShowMainMenu();
		}
		SoundManager.Instance.SoundClickPlay ();
	}

	public void CloseSuccessMenu ()
	{
		HelperClass.EnableOrDisableButtonsInteractivityInMenu (menus.settings);
		menuManagerScript.ShowMenu (menus.settings);
	}

	public void TurnWiFiOnMenuButton ()
	{
		CloseWiFiMenu ();
		// The native Wi-Fi request fails silently when the Android activity cannot be reached; the
		// menu has already been closed.
		try {
			AndroidNativeFunctions.currentActivity.Call ("TurnOnWiFi");
		} catch {
		}
	}

	IEnumerator CheckInternetConnection ()
	{
		// Registers for reachability callbacks again so pingDone can change while this coroutine
		// waits.
		NetworkInformations.Instance.SetObserver (this);

		// Now we check game versions.json
		string asset = string.Empty;
		float secondsToWait = 4.0f;

		// Waits at most about 4 seconds of frame time for both the versions file and a successful
		// ping; on timeout it continues with whatever pingDone holds.
		while (!GeneralSettings.versionsFileDownloaded || !pingDone) {
			if (secondsToWait > 0) {
				secondsToWait -= Time.deltaTime;
				yield return null;
			} else if (secondsToWait <= 0) {
				break;
			}
		}

		// With the network reachable, or with nothing cached, the bundle and then the JSON are
		// checked for download; each CheckAsset run is awaited through GetCheckingDone because
		// AssetsController handles one check at a time.
		if (pingDone || !AssetsController.Instance.GetComponent<AssetsController> ().CheckIfCrosspromoCashed ()) {
			while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
				yield return null;
			}
			StartCoroutine (AssetsController.Instance.GetComponent<AssetsController> ().CheckAsset (true, Enums.TypeOfFilesForDownload.CROSSPROMO_AB, 0));
			while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
				yield return null;
			}
			bundle = AssetsController.Instance.GetComponent<AssetsController> ().getAssetBundle ();
			StartCoroutine (AssetsController.Instance.GetComponent<AssetsController> ().CheckAsset (false, Enums.TypeOfFilesForDownload.CROSSPROMO_JSON, 0));
			while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
				yield return null;
			}
			asset = AssetsController.Instance.GetComponent<AssetsController> ().GetJSONFileAsString (Enums.TypeOfFilesForDownload.CROSSPROMO_JSON);
			// "false" is the failure value from GetJSONFileAsString; resetting the stored JSON
			// version to "0" makes the next check fetch the JSON again, and only one retry is
			// made.
			if (asset == "false") {
				PlayerPrefs.SetString("CurrentCrossPromoJSONVersion", "0");
				PlayerPrefs.Save();
				StartCoroutine (AssetsController.Instance.GetComponent<AssetsController> ().CheckAsset (false, Enums.TypeOfFilesForDownload.CROSSPROMO_JSON, 0));
				while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
					yield return null;
				}
				asset = AssetsController.Instance.GetComponent<AssetsController> ().GetJSONFileAsString (Enums.TypeOfFilesForDownload.CROSSPROMO_JSON);
			}
			if (asset != "false") {
				SetUpCrossPromotion (asset);
			}

			// Marks the internet as on whether or not the JSON could be read in this branch.
			Variables.isInternetOn = true;
		} else if (AssetsController.Instance.GetComponent<AssetsController> ().CheckIfCrosspromoCashed ()) {
			while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
				yield return null;
			}
			StartCoroutine (AssetsController.Instance.GetComponent<AssetsController> ().CheckAsset (true, Enums.TypeOfFilesForDownload.CROSSPROMO_AB, 0));
			while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
				yield return null;
			}
			bundle = AssetsController.Instance.GetComponent<AssetsController> ().getAssetBundle ();
			asset = AssetsController.Instance.GetComponent<AssetsController> ().GetJSONFileAsString (Enums.TypeOfFilesForDownload.CROSSPROMO_JSON);
			if (asset == "false") {
				PlayerPrefs.SetString("CurrentCrossPromoJSONVersion", "0");
				PlayerPrefs.Save();
				StartCoroutine (AssetsController.Instance.GetComponent<AssetsController> ().CheckAsset (false, Enums.TypeOfFilesForDownload.CROSSPROMO_JSON, 0));
				while (!AssetsController.Instance.GetComponent<AssetsController> ().GetCheckingDone ()) {
					yield return null;
				}
				asset = AssetsController.Instance.GetComponent<AssetsController> ().GetJSONFileAsString (Enums.TypeOfFilesForDownload.CROSSPROMO_JSON);
			}
			if (asset != "false") {
				SetUpCrossPromotion (asset);
			} else {
				// No usable JSON offline means the loading animation is stopped and the internet
				// is marked off, so no cross-promo is shown.
				startCrossPromo.crossPromoAnimator.GetComponent<CrossPromotionAnimEvent> ().DisableLoading ();
				Variables.isInternetOn = false;
			}
		}
	}

	public void SetUpCrossPromotion (string asset)
	{
		// SimpleJSON parses the whole document; games["game"] is indexed by position, and those
		// positions are what every index list below stores.
		games = JSON.Parse (asset);
		int random = 0;

		for (int i = 0, j = games [gameString].Count; i < j; i++) {
			// A game counts as popular when its id text contains the digit 1 anywhere, e.g. ids 1,
			// 10 and 21 all match; the rest go to otherGames.
			if (games [gameString] [i] [idString].ToString ().Contains ("1")) {
				popularGames.Add (i);
			} else {
				otherGames.Add (i);
			}
		}

		if (bundle && !string.IsNullOrEmpty (asset)) {
			string url = string.Empty;
			string iconName = string.Empty;

			// The start cross-promo shows the second game, or the first one when the second game
			// is this app itself, so the app never advertises itself there.
			if (AndroidNativeFunctions.GetAppInfo().packageName.Equals((string)games[gameString][1][packageNameString])) {
				random = 0;
			} else {
				random = 1;
			}

			startCrossPromoChosenGame = (string)games [gameString] [random] [packageNameString];
			// Titles are keyed by the language code with underscores removed, e.g. "pt_BR" becomes
			// "ptBR".
			startCrossPromo.crossPromoGameName.Set((string)games[gameString][random][gameTitleString][LanguageManager.choosenLanguage.Replace("_", string.Empty)]);
			url = (string)games [gameString] [random] [gameIconLinkString];
			// The texture name in the bundle is the icon URL file name without ".png", e.g.
			// ".../icons/puzzle.png" loads the asset "puzzle".
			iconName = Path.GetFileName (url).Replace (".png", string.Empty);
			startCrossPromo.crossPromoGameImage.texture = bundle.LoadAsset (iconName, typeof(Texture2D)) as Texture2D;
			startCrossPromo.crossPromoAnimator.Play (crossPromoStateHash, -1, 0f);
			isCrossShown = Variables.isCrossPromoVisible = true;
		}

		// Only the non-popular games are shuffled; popular games keep their JSON order at the
		// front.
		HelperClass.ShuffleListOfInts (otherGames);

		int popularGamesCount = popularGames.Count;
		int otherGamesCount = otherGames.Count;

		// Builds popular then shuffled others; e.g. popular [0,3] and shuffled others [4,1,2] give
		// sortedGames [0,3,4,1,2].
		for (int i = 0, j = games [gameString].Count; i < j; i++) {
			if (i < popularGamesCount)
            {
				sortedGames.Add(popularGames[i]);
			} else if (i <= popularGamesCount + otherGamesCount - 1) {
				if (popularGamesCount != 0) {
					sortedGames.Add (otherGames [i - popularGamesCount]);
				} else {
					sortedGames.Add (otherGames [i]);
				}
			}
		}

		for (int i = 0, j = sortedGames.Count; i < j; i++) {
			// Games already installed on the device are skipped; the Count <= 10 test lets an
			// eleventh entry in, so at most 11 games are chosen.
			if (!AndroidNativeFunctions.isInstalledApp ((string)games [gameString] [sortedGames [i]] [packageNameString]) && chousenGames.Count <= 10) {
				chousenGames.Add (sortedGames [i]);
			}
		}

		// Once a selection has been stored in GeneralSettings it overrides the first entries of
		// the fresh one, so the exit panel keeps the same games while that setting lives; the
		// first call stores the fresh selection instead.
		if (GeneralSettings.chosenCrossPromoGames != null) {
			for (int k = 0, l = Mathf.Min (chousenGames.Count, GeneralSettings.chosenCrossPromoGames.Length); k < l; k++) {
				chousenGames [k] = GeneralSettings.chosenCrossPromoGames [k];
			}
		} else {
			GeneralSettings.chosenCrossPromoGames = new int[chousenGames.Count];
			for (int k = 0, l = GeneralSettings.chosenCrossPromoGames.Length; k < l; k++) {
				GeneralSettings.chosenCrossPromoGames [k] = chousenGames [k];
			}
		}

		if (bundle && !string.IsNullOrEmpty (asset)) {
			// Fills as many exit slots as there are both images and chosen games; the title is
			// also copied to LanguageManager so SetLanguageInMenu can restore it, and the package
			// name is queued for OpenLink.
			for (int k = 0, l = Mathf.Min (exitCrossPromo.crossPromoGameImages.Length, chousenGames.Count); k < l; k++) {
				string url = (string)games [gameString] [chousenGames [k]] [gameIconLinkString];
				string iconName = Path.GetFileName (url).Replace (".png", string.Empty);

				exitCrossPromo.crossPromoGameImages [k].texture = bundle.LoadAsset (iconName, typeof(Texture2D)) as Texture2D;
				exitCrossPromo.crossPromoGameNames [k].Set ((string)games [gameString] [chousenGames [k]] [gameTitleString] [LanguageManager.choosenLanguage.Replace ("_", string.Empty)]);
				LanguageManager.Instance.chosenGamesNames [k] = (string)games [gameString] [chousenGames [k]] [gameTitleString] [LanguageManager.choosenLanguage.Replace ("_", string.Empty)];
				chosenGamesLinkString.Add ((string)games [gameString] [chousenGames [k]] [packageNameString]);
			}
		} else {
			// Without a bundle or JSON text the start cross-promo objects are hidden, but the
			// animation is still played and isCrossShown set so Update's timeout does not fire.
			for (int i = 0; i < startCrossPromo.crossPromoObjects.Length; i++) {
				if (startCrossPromo.crossPromoObjects [i].activeSelf) {
					startCrossPromo.crossPromoObjects [i].SetActive (false);
				}
			}
			startCrossPromo.crossPromoAnimator.Play (crossPromoStateHash, -1, 0f);
			isCrossShown = true;
		}
	}

	public void OpenLink (int i)
	{
		GeneralSettings.showSplash = false;
		// Opens the Play Store page with a referrer whose encoded form decodes to utm_source=<game
		// name>&utm_campaign=ExitCP; showSplash is cleared first because the app is about to go to
		// the background.
		Application.OpenURL ("market://details?id=" + chosenGamesLinkString [i] + "&referrer=utm_source%3D" + GeneralSettings.GameName
		+ "%26utm_campaign%3DExitCP");
	}

	public void StartCrossPromoOpenLink ()
	{
		GeneralSettings.showSplash = false;
		// Same store link as OpenLink, for the start cross-promo game and with the StartCP
		// campaign.
		Application.OpenURL ("market://details?id=" + startCrossPromoChosenGame + "&referrer=utm_source%3D" + GeneralSettings.GameName
		+ "%26utm_campaign%3DStartCP");
	}

	public void SetBundle (AssetBundle b)
	{
		bundle = b;
	}

	public void FacebookAdChoicesButton ()
	{
		GeneralSettings.showSplash = false;
		Application.OpenURL ("https://m.facebook.com/ads/ad_choices");
	}

	public void CrossPromoMenuBackButton ()
	{
		SoundManager.Instance.SoundClickPlay ();
		crossPromoBackButton.SetActive(false);
		// Marking the suggestion as shown means the next Escape on the level menu opens the quit
		// overlay instead of calling this method again.
		endGameSuggestGamesShowed = true;
		menuManagerScript.ShowMenu(menus.levelMenu);
		menuManagerScript.DisableObject(menus.crosPromoMenu);
		menuManagerScript.EnableObject(menus.settingsSubMenu);
	}

	public void NetworkChecked (bool reachable)
	{
		// Called by NetworkInformations; the result feeds CheckInternetConnection through pingDone
		// and shows the Wi-Fi icon only when the network is unreachable.
		pingDone = reachable;
		if (reachable) {
			wifiIcon.SetActive (false);
		} else {
			wifiIcon.SetActive (true);
		}
	}
}
