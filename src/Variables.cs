/*
 * Run-time state shared between scenes: game and pause flags, level locks, liked social pages,
 * network and cross-promotion flags.
 */
public static class Variables
{
	public static bool startGame;
	public static bool pauseOn;
	public static bool penaltyPauseOn;
	public static bool starsInfoInHighScoreOn;

	// True until the first menu of a run has shown the logo.
	public static bool firstRun = true;
	public static bool isLoadingFromGame;
	public static readonly string loadingSceneString = "Loading";

	// 1 = unlocked; the first level is always open.
	public static int[] isLevelUnlocked = new int[GeneralSettings.numberOfLevels];

	public static int isFBPageLiked;
	public static int isTwitterPageLiked;
	public static int isInstagramPageLiked;

	public static bool isCrossPromoVisible;
	public static bool isInternetOn;
	public static bool isMovingZoomedImage;
	public static bool isZooming;
	public static bool settingsLevels;
	public static bool sugestOtherGames;

	static Variables()
	{
		isLevelUnlocked[0] = 1;
	}
}
