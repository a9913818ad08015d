/*
 * Game-wide settings and progress: per-level stars, points, high scores and star thresholds for
 * the 30 levels, coins, flags and store prices, and the PlayerPrefs key names they are saved under
 * (per-level keys get the level number, 1 to 30, appended).
 */
public static class GeneralSettings
{
	/// <summary>
	/// GameControllerLoading and GameControllerMainMenu loop from 0 up to this count to read saved
	/// keys and set unlocks, and it sizes every per-level array below.
	/// </summary>
	public const int numberOfLevels = 30;

	#region Progress

	/// <summary>
	/// Indexed by level number minus one, so index 4 is saved as "starsWonInLevel5".
	/// GameControllerMainMenu unlocks level i once entry i-1 reaches 3.
	/// </summary>
	public static int[] starsWonInLevel = new int[numberOfLevels];
	/// <summary>
	/// Totals across games: each win adds that game's pointsSum here, and PointsToNextStar compares
	/// this total with the star thresholds.
	/// </summary>
	public static int[] points = new int[numberOfLevels];
	public static int[] highScoreInLevel = new int[numberOfLevels];
	public static int[] gameNumberInLevel = new int[numberOfLevels];
	public static float[] fillAmountForStarsByLevel = new float[numberOfLevels];

	/// <summary>
	/// Zero-based index into the arrays, saved under "level" and read back with default 0. Indexes
	/// 0 and 1 load straight away; higher ones first fetch the art "Level {currentLevel + 1}".
	/// </summary>
	public static int currentLevel;
	/// <summary>
	/// LoadSavedProgress uses this value as the default for the "coins" key, so a player with
	/// nothing saved starts with 100.
	/// </summary>
	public static int coins = 100;
	public static int pointsSum;

	#endregion

	#region Star thresholds (points summed over a level's games)

	/// <summary>
	/// The same threshold for every level. For example, 45000 points have passed the first two
	/// stars, and PointsToNextStar returns 60000 - 45000 = 15000.
	/// </summary>
	public static int[] pointsForFirstStarInLevel = Thresholds(20000);
	public static int[] pointsForSecondStarInLevel = Thresholds(40000);
	public static int[] pointsForThirdStarInLevel = Thresholds(60000);
	public static int[] pointsForFourthStarInLevel = Thresholds(80000);
	public static int[] pointsForFifthStarInLevel = Thresholds(100000);

	/// <summary>
	/// Static initializers run in text order, but numberOfLevels is a const, so the size is known
	/// before any of these arrays is built.
	/// </summary>
	static int[] Thresholds(int value)
	{
		int[] t = new int[numberOfLevels];
		for (int i = 0; i < t.Length; i++)
			t[i] = value;
		return t;
	}

	#endregion

	#region Coins and store

	public static int coinsForHint = 50;
	/// <summary>
	/// Added once per won game in SetWinParameters and saved with the coins.
	/// </summary>
	public static int coinsAddedOnEndOfLevel = 20;
	public static string smallCoinsPackPrice = string.Empty;
	public static string mediumCoinsPackPrice = string.Empty;
	public static string largeCoinsPackPrice = string.Empty;
	public static bool isInAppBought;
	public static bool isAdsRemoved;
	/// <summary>
	/// The int form of isAdsRemoved for PlayerPrefs; loading sets the bool to true only when this
	/// is 1.
	/// </summary>
	public static int isAdsRemovedInt;

	#endregion

	#region Flags

	// Referrer name sent with the store links.
	public static string GameName = "FindTheDifference";
	public static int[] chosenCrossPromoGames;
	public static int consentStatus;
	public static int europeanEconomicArea;
	public static bool crossPromoQuitMenuActive;
	public static int isGameRated = 1;
	/// <summary>
	/// 0 until the tutorial is done; while it is 0, the Loading scene opens the tutorial instead of
	/// a level.
	/// </summary>
	public static int isTutorial;
	/// <summary>
	/// Includes the current run: the first load adds 1 to the saved count and saves it again.
	/// </summary>
	public static int numberOfAppStarts;
	public static int gamesInSession;
	public static bool showNotifications = true;
	public static int showNotificationsInt = 1;
	public static bool showSplash;
	public static bool versionsFileDownloaded;

	#endregion

	#region PlayerPrefs keys

	/// <summary>
	/// Renaming a key leaves the values saved under the old name unread.
	/// </summary>
	public static readonly string coinsString = "coins";
	public static readonly string consentStatusString = "consentStatus";
	public static readonly string europeanEconomicAreaString = "europeanEconomicArea";
	public static readonly string isAdsRemovedString = "isAdsRemoved";
	public static readonly string levelString = "level";
	public static readonly string hintsString = "hints";
	public static readonly string starsWonInLevelString = "starsWonInLevel";
	public static readonly string fillAmountForStarsInLevelString = "fillAmountForStarsInLevel";
	public static readonly string gameNumberString = "gameNumber";
	public static readonly string highScoreInLevelString = "highScoreInLevel";
	public static readonly string pointsInLevelString = "pointsInLevel";

	#endregion
}
