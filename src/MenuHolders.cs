/*
 * Serializable holders of the menu scene's references, grouped for GameControllerMenu's inspector:
 * the logo, level and settings texts, the menus, the start button's animation events, the
 * video-for-coins texts and the start and exit cross promotions.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Logo
{
	public TextExtender findTheDifferenceTextVisable, gameText, startButton, freeSimilarGames;
}

// One entry per level.
[System.Serializable]
public class LevelsTexts
{
	public TextExtender[] lockTexts, pointsToNextStars, playButtons, levelLabels;
}

[System.Serializable]
public class MenuSettingsTexts
{
	public TextExtender privacyHeader, privacyDescription1, privacyDescription2, privacyYes, privacyNo;
	public TextExtender lngEnglish, lngFrench, lngGerman, lngRussian, lngItalian, lngSpanish, lngPortuguese, lngTurkish,
		lngPolish, lngSerbian, lngDanish, lngGreek, lngIndonesian, lngJapanese, lngKorean, lngMalay, lngDutch, lngNorwegian,
		lngThai, lngVietnamese, lngChinese, lngFinnish, lngSwedish, lngBritish, lngArabic, lngHindi, lngSlovak;
	public TextExtender support, supportMenuTitle, subject, email, details, submite, cancel, acceptPrivacy, termsAndCondition;
	public TextExtender rateBtn, rateThisApp, thanksForRating, remindLater, wiFiNetworkText, wifiNetworkBtn;
	public TextExtender facebookShare, facebookLike, moreSimilarGamesText, selectYourLanguage, settings, languageBtn,
		notificationBtnText, quitYes, quitNo;
}

[System.Serializable]
public class MenusInMenuScene
{
	public GameObject characterMenu, crosPromoMenu, feedback, inAppMenu, language, levelMenu, logo, rateUsMenu,
		settings, settingsSubMenu, turnWiFiOnMenu, videoForCoinsMenu;
}

[System.Serializable]
public class StartBtnElements
{
	public LogoAnimationAnimEvent logoEvent;
	public CrossPromotionAnimEvent crossEvent;
}

[System.Serializable]
public class VideoForCoinsElements
{
	public TextExtender videoTitle, videoYes, videoNo;
}

[System.Serializable]
public class StartCrossPromo
{
	public Animator crossPromoAnimator;
	public RawImage crossPromoGameImage;
	public TextExtender crossPromoGameName;
	public GameObject[] crossPromoObjects;
}

// One entry per exit cross-promotion game.
[System.Serializable]
public class ExitCrossPromo
{
	public RawImage[] crossPromoGameImages;
	public TextExtender[] crossPromoGameNames;
}

// Nothing reads it; kept for the menu controller's inspector.
[System.Serializable]
public class UILayoutElements
{
}
