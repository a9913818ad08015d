/*
 * The level menu: points to each level's next star, which levels are unlocked (the first always,
 * each next one at 3 stars in the one before) with the lock text shown on locked ones only and the
 * unlock text on the first of them, and the play buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControllerMainMenu : MonoBehaviour
{
	public GameControllerMenu gameControllerMenu;

	private const int starsToUnlockNextLevel = 3;

	public void SetPointsToNextStars()
	{
		TextExtender[] texts = gameControllerMenu.levelsTexts.pointsToNextStars;
		for (int i = 0; i < texts.Length && i < GeneralSettings.numberOfLevels; i++)
		{
			int toNextStar = PointsToNextStar(i);
			texts[i].TextOnEnable = toNextStar > 0 ? LanguageManager.pointsToNextStar + toNextStar.ToString("##,#") : LanguageManager.youWonAllStars;
		}
	}

	// Points still missing for the level's next star, 0 when all five are won.
	static int PointsToNextStar(int level)
	{
		int points = GeneralSettings.points[level];
		int[][] thresholds = { GeneralSettings.pointsForFirstStarInLevel, GeneralSettings.pointsForSecondStarInLevel,
			GeneralSettings.pointsForThirdStarInLevel, GeneralSettings.pointsForFourthStarInLevel, GeneralSettings.pointsForFifthStarInLevel };
		for (int s = 0; s < thresholds.Length; s++)
		{
			if (points < thresholds[s][level])
				return thresholds[s][level] - points;
		}
		return 0;
	}

	public void SetUnlockNextLevelText()
	{
		Variables.isLevelUnlocked[0] = 1;
		for (int i = 1; i < GeneralSettings.numberOfLevels; i++)
		{
			if (GeneralSettings.starsWonInLevel[i - 1] >= starsToUnlockNextLevel)
				Variables.isLevelUnlocked[i] = 1;
		}

		TextExtender[] lockTexts = gameControllerMenu.levelsTexts.lockTexts;
		for (int i = 0; i < lockTexts.Length && i < GeneralSettings.numberOfLevels; i++)
			lockTexts[i].gameObject.SetActive(Variables.isLevelUnlocked[i] != 1);
		for (int i = 1; i < GeneralSettings.numberOfLevels; i++)
		{
			if (Variables.isLevelUnlocked[i] == 1)
				continue;
			if (i < lockTexts.Length)
				lockTexts[i].TextOnEnable = GeneralSettings.starsWonInLevel[i - 1] == starsToUnlockNextLevel - 1
					? LanguageManager.unlockNextLevelSingular : LanguageManager.unlockNextLevel;
			break;
		}
	}

	// A level button's click: an unlocked level starts (through the Loading scene).
	public void PlayLevel(int level)
	{
		SoundManager.Instance.SoundClickPlay();
		if (level < 0 || level >= Variables.isLevelUnlocked.Length || Variables.isLevelUnlocked[level] != 1)
			return;

		GeneralSettings.currentLevel = level;
		SceneManager.LoadScene(Variables.loadingSceneString);
	}
}
