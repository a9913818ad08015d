/*
 * Holds the game's interface text as public static strings and fills them from a per-language JSON
 * asset. Awake keeps one persistent instance and picks the language suffix. The suffix comes from
 * a saved PlayerPrefs value or, on first run, from Application.systemLanguage, which is then
 * saved. Awake then calls RefreshJSON, which loads the list for choosenLanguage and copies its
 * entries by position into the static fields. Strings it does not assign keep their English
 * initializers. SplitRowsManuely is a separate helper that hard-wraps text to a rect's width;
 * CharacterMenu calls it before ArabicFixer.Fix.
 */
using System;
using UnityEngine;
using ArabicSupport;

public class LanguageManager : MonoBehaviour 
{
    #region Singleton
    /// <summary>
    /// Set by the first Awake to run; later copies destroy themselves, so this refers to the one
    /// instance that persists across scene loads.
    /// </summary>
    public static LanguageManager Instance;
    /// <summary>
    /// Only used in Awake, and only when no language has been saved yet.
    /// </summary>
    SystemLanguage systemLanguage;
    #endregion
    #region Public Variables
    [HideInInspector]
    public string[] chosenGamesNames = new string[10];

    /// <summary>
    /// Language suffixes: each is appended to LanguageJSONPath to name the Resources asset and is
    /// the value stored under ChoosenLanguageString. EnglishString and BritishString are both
    /// "_en", so they load the same file.
    /// </summary>
    public static readonly string EnglishString = "_en";
    public static readonly string BritishString = "_en";
    public static readonly string FrenchString = "_fr";
    public static readonly string GermanString = "_de";
    public static readonly string RussianString = "_ru";
    public static readonly string ItalianString = "_it";
    public static readonly string SpanishString = "_es";
    public static readonly string PortugueseString = "_pt";
    public static readonly string TurkishString = "_tr";
    public static readonly string PolishString = "_pl";
    public static readonly string SerbianString = "_sr";
    public static readonly string ChineseString = "_zh";
    public static readonly string DanishString = "_da";
    public static readonly string DutchString = "_nl";
    public static readonly string FinnishString = "_fi";
    public static readonly string GreekString = "_el";
    public static readonly string IndonesianString = "_id";
    public static readonly string JapaneseString = "_ja";
    public static readonly string KoreanString = "_ko";
    public static readonly string NorwegianString = "_no";
    public static readonly string SwedishString = "_sv";
    public static readonly string ThaiString = "_th";
    public static readonly string VietnameseString = "_vi";
    public static readonly string MalayString = "_ms";
    public static readonly string ArabicString = "_ar";
    public static readonly string HindiString = "_hi";
    public static readonly string SlovakString = "_sk";
    /// <summary>
    /// PlayerPrefs key holding the saved suffix; when the key exists, Awake skips system-language
    /// detection.
    /// </summary>
    public static readonly string ChoosenLanguageString = "choosenLanguage";
    /// <summary>
    /// Resources path prefix without extension. With "_fr" selected, RefreshJSON loads
    /// "JSON/Languages/Language_fr".
    /// </summary>
    static readonly string LanguageJSONPath = "JSON/Languages/Language";
    /// <summary>
    /// Current suffix, shared statically. It stays empty until Awake sets it, and RefreshJSON reads
    /// it at call time, so after it changes RefreshJSON has to run again for the static strings to
    /// follow.
    /// </summary>
    public static string choosenLanguage = string.Empty;


    //Languages for choosing in options 
    public static readonly string EnglishLanguageString = "English";
    /// <summary>
    /// These display names are readonly and are never replaced by RefreshJSON, so they read the
    /// same in every language.
    /// </summary>
    public static readonly string BritishLanguageString = "English";
    public static readonly string FrenchLanguageString = "French";
    public static readonly string GermanLanguageString = "German";
    public static readonly string RussianLanguageString = "Russian";
    public static readonly string ItalianLanguageString = "Italian";
    public static readonly string SpanishLanguageString = "Spanish";
    public static readonly string PortugueseLanguageString = "Portuguese";
    public static readonly string TurkishLanguageString = "Turkish";
    public static readonly string PolishLanguageString = "Polish";
    public static readonly string SerbianLanguageString = "Serbian";
    public static readonly string ChineseLanguageString = "Chinese";
    public static readonly string DanishLanguageString = "Danish";
    public static readonly string DutchLanguageString = "Dutch";
    public static readonly string FinnishLanguageString = "Finnish";
    public static readonly string GreekLanguageString = "Greek";
    public static readonly string IndonesianLanguageString = "Indonesian";
    public static readonly string JapaneseLanguageString = "Japanese";
    public static readonly string KoreanLanguageString = "Korean";
    public static readonly string NorwegianLanguageString = "Norwegian";
    public static readonly string SwedishLanguageString = "Swedish";
    public static readonly string ThaiLanguageString = "Thai";
    public static readonly string VietnameseLanguageString = "Vietnamese";
    public static readonly string MalayLanguageString = "Malay";
    public static readonly string ArabicLanguageString = "Arabic";
    public static readonly string HindiLanguageString = "Hindi";
    public static readonly string SlovakLanguageString = "Slovak";
    #endregion
    #region Levels Sentences
    /// <summary>
    /// Static holder for the deserialized list. RefreshJSON replaces its xml list on each call, so
    /// positions in the JSON decide which field receives which text.
    /// </summary>
    public static Words words = new Words { xml = new System.Collections.Generic.List<string>() };

    public static System.Collections.Generic.List<System.Collections.Generic.List<string>> LevelsCharacterSentences = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();

    /// <summary>
    /// Every string from here on starts with an English value. That value applies until RefreshJSON
    /// runs and remains for any field RefreshJSON does not assign.
    /// </summary>
    public static string findTheDifference = "HIDDEN OBJECT";
    public static string gameName = "BIG CITIES";
    public static string startButton = "START";
    public static string freeSimilarGames = "Free similar games";
    public static string unlockNextWorld = "You need 35 stars to unlock the next world";
    public static string playBtn = "PLAY";
    public static string pointsToNextStar = "Points to next star:";
    public static string unlockNextLevel = "You need 3 stars to unlock this level";
    public static string lngEnglish = "ENGLISH";
    public static string lngFrench = "FRENCH";
    public static string lngGerman = "GERMAN";
    public static string lngRussian = "RUSSIAN";
    public static string lngItalian = "ITALIAN";
    public static string lngSpanish = "SPANISH";
    public static string lngPortuguese = "PORTUGUESE";
    public static string lngTurkish = "TURKISH";
    public static string lngPolish = "POLISH";
    public static string lngSerbian = "SERBIAN";
    public static string lngArabic = "ARABIC";
    public static string lngDanish = "DANISH";
    public static string lngGreek = "GREEK";
    public static string lngIndonesian = "INDONESIAN";
    public static string lngJapanese = "JAPANESE";
    public static string lngKorean = "KOREAN";
    public static string lngMalay = "MALAY";
    public static string lngDutch = "DUTCH";
    public static string lngNorwegian = "NORWEGIAN";
    public static string lngThai = "THAI";
    public static string lngVietnamese = "VIETNAMESE";
    public static string lngChinese = "CHINESE";
    public static string lngFinnish = "FINNISH";
    public static string lngSwedish = "SWEDISH";
    public static string lngHindi = "HINDI";
    public static string lngSlovak = "SLOVAK";
    public static string selectYourLanguage = "SELECT YOUR LANGUAGE";
    public static string settings = "SETTINGS";
    public static string languageBtn = "LANGUAGE";
    public static string notificationsONBtn = "NOTIFICATIONS ON";
    public static string notificationsOFFBtn = "NOTIFICATIONS OFF";
    public static string supportText = "SUPPORT";
    public static string subjectText = "Subject";
    public static string emailText = "Email";
    public static string describeText = "Describe the issue…";
    public static string submitText = "SUBMIT";
    public static string cancelText = "CANCEL";
    public static string submittingText = "Submitting…";
    public static string feedbackSuccessfulText = "Feedback successfully submitted";
    public static string quitGame = "Do you want to leave this game?";
    public static string quitYes = "YES";
    public static string quitNo = "NO";
    public static string locked = "Locked";
    public static string youWonAllStars = "You won all stars";
    public static string videoTitle = "Watch the video to get more coins";
    public static string watchVideo = "WATCH THE VIDEO";
    public static string VideoNotAvailable = "Video Not Available";
    /// <summary>
    /// christmas through ANCIENT_CITY are not assigned by RefreshJSON, so they show these English
    /// values in every language.
    /// </summary>
    public static string christmas = "CHRISTMAS";
    public static string kidsRoom = "KIDS ROOM";
    public static string garden = "GARDEN";
    public static string ENCHANTED_CASTLE = "ENCHANTED CASTLE";
    public static string VALENTINEs_DAY = "VALENTINE'S DAY";
    public static string MYSTERY_GARDEN = "MYSTERY GARDEN";
    public static string LOVE = "LOVE";
    public static string FANTASY = "FANTASY";
    public static string GROCERY_STORE = "GROCERY STORE";
    public static string BEAUTY_SALON = "BEAUTY SALON";
    public static string FOOD = "FOOD";
    public static string HALLOWEEN = "HALLOWEEN";
    public static string PLAYGROUND = "PLAYGROUND";
    public static string FAIRY_TALE = "FAIRY TALE";
    public static string ANCIENT_CITY = "ANCIENT CITY";
    public static string rateThisApp = "Rate Hidden Object Messy Kitchen";
    public static string rateBtn = "RATE";
    public static string remindLater = "LATER";
    public static string thanksForRating = "Thank you for rating.";
    public static string settingsFacebookLogIn = "LOG IN";
    public static string settingsFacebookLogOut = "LOG OUT";
    public static string loginWithFacebook = "Log In With Facebook";
    public static string wiFiNetworkText = "Please turn on your internet connection beacuse this app requres internet to download new levels.\nThank you!";
    public static string wifiNetworkBtn = "TURN NETWORK ON";
    public static string loading = "Loading";
    public static string downloading = "Downloading";
    /// <summary>
    /// regularText1 and timeAttackText1 have no JSON entry either and keep these defaults;
    /// regularText2 is replaced from entry 79.
    /// </summary>
    public static string regularText1 = "Find all hidden objects!";
    public static string regularText2 = "1 hint = 50 coins";
    public static string timeAttackText1 = "Find as much as you can hidden objects in 30s!";
    public static string turnOnNetText1 = "Internet is needed to download new levels.";
    public static string turnOnNetText2 = "Please turn on WiFi or mobile data transfer.";
    public static string errorText1 = "There was error while downloading new levels.";
    public static string errorText2 = "Please try again later.";
    public static string share = "Share";
    public static string like = "Like";
    public static string successLogInText = "You have successfully logged in to Facebook. For extra 100 coins share and like this game.\nThank you!";
    public static string skipText = "Skip";
    public static string tapToContinueText = "Tap to continue";
    public static  string inAppCoins = "Coins";
    public static  string inAppFree = "Free";
    public static  string inAppRemoveAds = "Remove Ads";
    public static string inAppMostPopular = "Most Popular";

    /// <summary>
    /// The five privacy strings are the last entries RefreshJSON reads, 111 to 115.
    /// </summary>
    public static string privacyHeaderText = "Lanredor Games Privacy Policy";
    public static string privacyDescription1Text = "We use Google Admob to show ads. Ads support our work, and enable further development of this app. In line with the new European Data Protection Regulation (GDPR), we need your consent to serve ads tailored for you.";
    public static string privacyDescription2Text = "Can we continue to use your data to tailor ads for you?";
    public static string privacyYesText = "Yes, continue to see relevant ads.";
    public static string privacyNoText = "No, see ads that are less relevant.";
    #endregion
    #region LevelMenu
    public static string pauseBtn = "PAUSE";
    public static string hintBtn = "HINT";
    public static string notEnoughCoins = "You don't have enough coins.";
    public static string watchVideoBtn = "Watch Video";
    public static string pauseMenuTitle = "PAUSE";
    public static string resumeBtn = "RESUME";
    public static string quitBtn = "QUIT";
    public static string continueBtn = "CONTINUE";
    public static string ready = "READY";
    public static string go = "GO";
    public static string highScore = "HIGH SCORE";
    public static string pointsWon = "Points Won:";
    public static string coinsReward = "Coins Reward:";
    public static string pts = "10.000 PTS";
    #endregion
    #region CharacterMenuManager
    public static string tutorialSentenceFTD = "Hello! I'm Janice and now I will show you how to play this game. Firstly, you should find the difference between two pictures and click on one of them.";
    public static string tutorialSentenceHintFTD = "Bravo! If you ever have troubles finding the difference you should easily find it by using the hint. Be aware it doesn't reward you points!";
    public static string tutorialSentenceDefaultFTD = "Well done! You did everything perfectly. Now it's your turn to find the rest of the differences. I wish you lots of luck!";
    public static string regularText1FTD = "Find all the differences!";
    public static string unlockNextLevelSingular = "You need 1 star to unlock this level";
    public static string characterMenuMoreSimilarGames = "Are you ready for our new games?";
    public static string characterMenuEndGame = "Congratulations, you successfully completed the game. Here are some other games you might be interested in.";
    #endregion
    #region LevelSelector Components
    public static string levelLabel = "Level";
    public static string termsAndCondition = "Terms and Conditions";
    public static string acceptPolicy = "I accept the Terms and Conditions.";
    public static string emailDescription = "Please provide us with an accurate e-mail address so that we could respond swiftly.";
    #endregion
    #region CrossPromoGame objects

    public static string MORESIMILARGAMES = "MORE SIMILAR GAMES";
    public static string playNow = "PLAY NOW";
    public static string CrossPromoGameOne = "ENCHANTED CASTLE";
    public static string CrossPromoGameTwo = "FAIRY TALE";
    public static string CrossPromoGameThree = "HOUSE CLEANING";
    public static string CrossPromoGameFour = "HAUNTED HOSPITAL";
    #endregion

    /// <summary>
    /// Duplicates created by later scene loads are removed at once with DestroyImmediate, so only
    /// the first instance runs the language setup.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject); 
        }
        else
        {
            // DontDestroyOnLoad keeps this instance, and the object Instance points to, alive when
            // scenes change.
            DontDestroyOnLoad(gameObject); 
            Instance = this;  
            // A saved suffix is reused as is; detection and saving only happen when the key is
            // absent.
            if (PlayerPrefs.HasKey(ChoosenLanguageString)) //choosenLanguage exist
            {
                choosenLanguage = PlayerPrefs.GetString(ChoosenLanguageString);
            }
            else
            {
                systemLanguage = Application.systemLanguage;
                // Maps the device language to a suffix. SerboCroatian becomes Serbian, and Unknown
                // or any unlisted language falls back to English. No case yields MalayString,
                // HindiString or BritishString, so in this method they are reached only through a
                // saved value.
                switch (systemLanguage)
                {
                    case SystemLanguage.English:
                        choosenLanguage = EnglishString;
                        break;
                    case SystemLanguage.German:
                        choosenLanguage = GermanString;
                        break;
                    case SystemLanguage.French:
                        choosenLanguage = FrenchString;
                        break;
                    case SystemLanguage.Italian:
                        choosenLanguage = ItalianString;
                        break;
                    case SystemLanguage.Spanish:
                        choosenLanguage = SpanishString;
                        break;
                    case SystemLanguage.Portuguese:
                        choosenLanguage = PortugueseString;
                        break;
                    case SystemLanguage.Turkish:
                        choosenLanguage = TurkishString;
                        break;
                    case SystemLanguage.SerboCroatian:
                        choosenLanguage = SerbianString;
                        break;
                    case SystemLanguage.Russian:
                        choosenLanguage = RussianString;
                        break;
                    case SystemLanguage.Polish:
                        choosenLanguage = PolishString;
                        break;
                    case SystemLanguage.Chinese:
                        choosenLanguage = ChineseString;
                        break;
                    case SystemLanguage.Danish:
                        choosenLanguage = DanishString;
                        break;
                    case SystemLanguage.Dutch:
                        choosenLanguage = DutchString;
                        break;
                    case SystemLanguage.Finnish:
                        choosenLanguage = FinnishString;
                        break;
                    case SystemLanguage.Greek:
                        choosenLanguage = GreekString;
                        break;
                    case SystemLanguage.Indonesian:
                        choosenLanguage = IndonesianString;
                        break;
                    case SystemLanguage.Japanese:
                        choosenLanguage = JapaneseString;
                        break;
                    case SystemLanguage.Korean:
                        choosenLanguage = KoreanString;
                        break;
                    case SystemLanguage.Norwegian:
                        choosenLanguage = NorwegianString;
                        break;
                    case SystemLanguage.Swedish:
                        choosenLanguage = SwedishString;
                        break;
                    case SystemLanguage.Thai:
                        choosenLanguage = ThaiString;
                        break;
                    case SystemLanguage.Vietnamese:
                        choosenLanguage = VietnameseString;
                        break;
                    case SystemLanguage.Arabic:
                        choosenLanguage = ArabicString;
                        break;
                    case SystemLanguage.Slovak:
                        choosenLanguage = SlovakString;
                        break;
                    case SystemLanguage.Unknown:
                        choosenLanguage = EnglishString;
                        break;
                    default:
                        choosenLanguage = EnglishString;
                        break;
                }
                // Saving the detected suffix means later launches take the PlayerPrefs branch
                // instead of detecting again.
                PlayerPrefs.SetString(ChoosenLanguageString, choosenLanguage);
                PlayerPrefs.Save();
            }
            // Both branches end here, so the strings are loaded only after choosenLanguage holds a
            // suffix.
            RefreshJSON();
        }
    }
    

    /// <summary>
    /// Reloads every localized static string for the current choosenLanguage. Being static, it can
    /// run without an instance, but choosenLanguage must already name an existing asset.
    /// </summary>
    public static void RefreshJSON()
    {
        // Resources.Load returns null when no asset matches the path, and reading jsonString.text
        // then throws. Every suffix in use therefore needs a TextAsset whose JSON has an xml list
        // that JsonUtility can map onto Words.
        TextAsset jsonString = (TextAsset)Resources.Load(LanguageJSONPath + choosenLanguage);

        //Converts to an array
        words.xml = JsonUtility.FromJson<Words>(jsonString.text).xml;
        // For Thai, every entry is passed through ThaiFontAdjuster.Adjust before being copied out,
        // so all Thai strings below are already adjusted. count is read once because the loop does
        // not change the list length.
        if (choosenLanguage==ThaiString)
        {
            for (int i = 0,count = words.xml.Count; i < count; i++)
            {
                words.xml[i] = ThaiFontAdjuster.Adjust(words.xml[i]);
            }
        }
        // Entries are copied by fixed position, so the JSON list must hold at least 116 entries in
        // exactly this order. A shorter list makes the List indexer throw
        // ArgumentOutOfRangeException partway, leaving earlier fields updated and later ones with
        // their previous values.
        findTheDifference = words.xml[0];
        gameName = words.xml[1];
        startButton = words.xml[2];
        freeSimilarGames = words.xml[3];
        unlockNextWorld = words.xml[4];
        playBtn = words.xml[5];
        pointsToNextStar = words.xml[6];
        unlockNextLevel = words.xml[7];
        lngEnglish = words.xml[8];
        lngFrench = words.xml[9];
        lngGerman = words.xml[10];
        lngRussian = words.xml[11];
        lngItalian = words.xml[12];
        lngSpanish = words.xml[13];
        lngPortuguese = words.xml[14];
        // Order here differs from declaration order: lngArabic takes entry 15, ahead of Turkish,
        // Polish and Serbian at 16 to 18.
        lngArabic = words.xml[15];
        lngTurkish = words.xml[16];
        lngPolish = words.xml[17];
        lngSerbian = words.xml[18];
        selectYourLanguage = words.xml[19];


        // Settings and support texts follow at 20 to 31, then the quit dialog texts that
        // CharacterMenu shows at 32 to 34.
        settings = words.xml[20];
        languageBtn = words.xml[21];
        notificationsONBtn = words.xml[22];
        notificationsOFFBtn = words.xml[23];

        supportText = words.xml[24];
        subjectText = words.xml[25];
        emailText = words.xml[26];
        describeText = words.xml[27];
        submitText = words.xml[28];
        cancelText = words.xml[29];
        submittingText = words.xml[30];
        feedbackSuccessfulText = words.xml[31];
        quitGame = words.xml[32];
        quitYes = words.xml[33];
        quitNo = words.xml[34];
        locked = words.xml[35];
        youWonAllStars = words.xml[36];
        videoTitle = words.xml[37];
        VideoNotAvailable = words.xml[38];
       
        // Level menu strings come next, entries 39 to 52.
        pauseBtn = words.xml[39];
        hintBtn = words.xml[40];
        notEnoughCoins = words.xml[41];
        watchVideoBtn = words.xml[42];
        pauseMenuTitle = words.xml[43];
        resumeBtn = words.xml[44];
        quitBtn = words.xml[45];
        continueBtn = words.xml[46];
        ready = words.xml[47];
        go = words.xml[48];
        highScore = words.xml[49];
        pointsWon = words.xml[50];
        coinsReward = words.xml[51];
        pts = words.xml[52];
        // The remaining language names are entries 53 to 67, separate from the first group at 8 to
        // 18.
        lngDanish = words.xml[53];
        lngDutch = words.xml[54];
        lngFinnish = words.xml[55];
        lngGreek = words.xml[56];
        lngNorwegian = words.xml[57];
        lngSwedish = words.xml[58];
        lngIndonesian = words.xml[59];
        lngJapanese = words.xml[60];
        lngKorean = words.xml[61];
        lngMalay = words.xml[62];
        lngThai = words.xml[63];
        lngVietnamese = words.xml[64];
        lngChinese = words.xml[65];
        lngHindi = words.xml[66];
        lngSlovak = words.xml[67];
        rateThisApp = words.xml[68];
        rateBtn = words.xml[69];
        remindLater = words.xml[70];
        thanksForRating = words.xml[71];
        settingsFacebookLogIn = words.xml[72];
        settingsFacebookLogOut = words.xml[73];
        loginWithFacebook = words.xml[74];
        wiFiNetworkText = words.xml[75];
        wifiNetworkBtn = words.xml[76];
        loading = words.xml[77];
        downloading = words.xml[78];
        // Entry 79 goes to regularText2; no entry here feeds regularText1.
        regularText2 = words.xml[79];
        turnOnNetText1 = words.xml[80];
        turnOnNetText2 = words.xml[81];
        errorText1 = words.xml[82];
        errorText2 = words.xml[83];
        share = words.xml[84];
        like = words.xml[85];
        successLogInText = words.xml[86];
        skipText = words.xml[87]; 
        tapToContinueText = words.xml[88]; 
        inAppCoins = words.xml[89]; 
        inAppFree = words.xml[90]; 
        inAppRemoveAds = words.xml[91]; 
        inAppMostPopular = words.xml[92];
        // Tutorial and character-menu texts occupy 93 to 99; characterMenuMoreSimilarGames and
        // characterMenuEndGame are the ones CharacterMenu types out.
        tutorialSentenceFTD = words.xml[93];
        tutorialSentenceHintFTD = words.xml[94];
        tutorialSentenceDefaultFTD = words.xml[95];
        regularText1FTD = words.xml[96];
        unlockNextLevelSingular = words.xml[97];
        characterMenuMoreSimilarGames = words.xml[98];
        characterMenuEndGame = words.xml[99];
        // acceptPolicy reads entry 101 before termsAndCondition at 102, the reverse of their
        // declaration order.
        levelLabel = words.xml[100];
        acceptPolicy = words.xml[101];
        termsAndCondition = words.xml[102];
        emailDescription = words.xml[103];
        watchVideo = words.xml[104];
        MORESIMILARGAMES = words.xml[105];
        playNow = words.xml[106];
        // The four cross-promo names are read out of declaration order: One takes 107, Four 108,
        // Two 109 and Three 110.
        CrossPromoGameOne = words.xml[107];
        CrossPromoGameTwo = words.xml[109];
        CrossPromoGameThree = words.xml[110];
        CrossPromoGameFour = words.xml[108];

        // Entry 115 is the highest index read, which fixes the minimum list length of 116.
        privacyHeaderText = words.xml[111];
        privacyDescription1Text = words.xml[112];
        privacyDescription2Text = words.xml[113];
        privacyYesText = words.xml[114];
        privacyNoText = words.xml[115];

        ClearLists();
    }

    #region Correct Language Text
    public static void ClearLists()
    {
   
    }
    #endregion
    /// <summary>
    /// Hard-wraps textToFix to the width it would have in textComp at rectSize. A TextGenerator
    /// lays the text out, and the string is rebuilt with Environment.NewLine inserted before every
    /// generated line after the first. Text that fits on one line is returned unchanged.
    /// </summary>
    public static string SplitRowsManuely(string textToFix, Vector2 rectSize, TextExtender textComp)
    {
        TextGenerator textGen = new TextGenerator(textToFix.Length);
        Vector2 extents = rectSize;
        // GetGenerationSettings(extents) supplies textComp's font, size and wrapping for a box of
        // that size, so the break points match what that component would display.
        textGen.Populate(textToFix, textComp.GetGenerationSettings(extents));

        if (textGen.lineCount > 1)
        {
            string linesString = string.Empty;
            // Each line except the last runs from its own start index to the next line's start, so
            // trailing spaces stay on their line. For example, "one two three" with lines starting
            // at 0 and 8 becomes "one two " + NewLine + "three".
            for (int i = 0; i < textGen.lineCount - 1; i++)
            {
                linesString += textToFix.Substring(textGen.lines[i].startCharIdx, textGen.lines[i + 1].startCharIdx - textGen.lines[i].startCharIdx) + Environment.NewLine;
            }
            // The last line runs from its start to the end of the original string, with no newline
            // after it.
            linesString += textToFix.Substring(textGen.lines[textGen.lineCount - 1].startCharIdx, textToFix.Length - textGen.lines[textGen.lineCount - 1].startCharIdx);
            textToFix = linesString;
        }
        return textToFix;
    }
}
