/*
 * The Loading scene: on a run's first load it reads back the saved progress and settings and
 * counts the app start, then opens the menu. Later loads open the menu (back from a game), the
 * tutorial (not done yet) or the chosen level, making sure first that the art of a level past the
 * second is downloaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControllerLoading : MonoBehaviour
{
	private static readonly string menuSceneString = "Menu";
	private static readonly string tutorialSceneString = "Tutorial";
	private static readonly string levelSceneString = "Level";

	// Read before any Start, so that the managers' Start (ads from the second app start) sees the saved progress.
	void Awake()
	{
		if (Variables.firstRun)
			LoadSavedProgress();
	}

	void Start()
	{
		StartCoroutine(OpenNextScene());
	}

	IEnumerator OpenNextScene()
	{
		if (Variables.firstRun)
		{
			SceneManager.LoadScene(menuSceneString);
		}
		else if (Variables.isLoadingFromGame)
		{
			Variables.isLoadingFromGame = false;
			SceneManager.LoadScene(menuSceneString);
		}
		else if (GeneralSettings.isTutorial == 0)
		{
			SceneManager.LoadScene(tutorialSceneString);
		}
		else if (GeneralSettings.currentLevel < 2)
		{
			// The first two levels' art ships with the game.
			SceneManager.LoadScene(levelSceneString);
		}
		else
		{
			AssetsController assets = AssetsController.Instance;
			while (!assets.GetCheckingDone())
				yield return null;
			StartCoroutine(assets.CheckAsset(true, Enums.TypeOfFilesForDownload.SCENE, GeneralSettings.currentLevel + 1));
			while (!assets.GetCheckingDone())
				yield return null;

			bool artLoaded = assets.sceneBundleLoadRequest != null && assets.sceneBundleLoadRequest.assetBundle != null;
			SceneManager.LoadScene(artLoaded ? levelSceneString : menuSceneString);
		}
	}

	// Everything the scripts save, read back as it was saved.
	static void LoadSavedProgress()
	{
		for (int i = 0; i < GeneralSettings.numberOfLevels; i++)
		{
			int key = i + 1;
			GeneralSettings.starsWonInLevel[i] = PlayerPrefs.GetInt(GeneralSettings.starsWonInLevelString + key, 0);
			GeneralSettings.points[i] = PlayerPrefs.GetInt(GeneralSettings.pointsInLevelString + key, 0);
			GeneralSettings.highScoreInLevel[i] = PlayerPrefs.GetInt(GeneralSettings.highScoreInLevelString + key, 0);
			GeneralSettings.fillAmountForStarsByLevel[i] = PlayerPrefs.GetFloat(GeneralSettings.fillAmountForStarsInLevelString + key, 0f);
			GeneralSettings.gameNumberInLevel[i] = PlayerPrefs.GetInt(GeneralSettings.gameNumberString + key, 0);
		}

		Variables.isLevelUnlocked[0] = 1;
		for (int i = 1; i < GeneralSettings.numberOfLevels; i++)
			Variables.isLevelUnlocked[i] = GeneralSettings.starsWonInLevel[i - 1] >= 3 ? 1 : 0;

		GeneralSettings.coins = PlayerPrefs.GetInt(GeneralSettings.coinsString, GeneralSettings.coins);
		GeneralSettings.currentLevel = PlayerPrefs.GetInt(GeneralSettings.levelString, 0);
		GeneralSettings.isTutorial = PlayerPrefs.GetInt("isTutorial", 0);
		GeneralSettings.consentStatus = PlayerPrefs.GetInt(GeneralSettings.consentStatusString, 0);
		GeneralSettings.europeanEconomicArea = PlayerPrefs.GetInt(GeneralSettings.europeanEconomicAreaString, 0);
		GeneralSettings.isAdsRemovedInt = PlayerPrefs.GetInt(GeneralSettings.isAdsRemovedString, 0);
		GeneralSettings.isAdsRemoved = GeneralSettings.isAdsRemovedInt == 1;
		GeneralSettings.isGameRated = PlayerPrefs.GetInt("isGameRated", 1);

		Variables.isFBPageLiked = PlayerPrefs.GetInt("isFBPageLiked", 0);
		Variables.isTwitterPageLiked = PlayerPrefs.GetInt("isTwitterPageLiked", 0);
		Variables.isInstagramPageLiked = PlayerPrefs.GetInt("isInstagramPageLiked", 0);

		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.musicOnOff = PlayerPrefs.GetInt("musicOnOff", 1);
			SoundManager.Instance.soundOnOff = PlayerPrefs.GetInt("soundOnOff", 1);
		}

		GeneralSettings.numberOfAppStarts = PlayerPrefs.GetInt("numberOfAppStarts", 0) + 1;
		PlayerPrefs.SetInt("numberOfAppStarts", GeneralSettings.numberOfAppStarts);
		PlayerPrefs.Save();
	}
}
