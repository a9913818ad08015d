/*
 * Receives the device's answer after a rewarded video ("RewardVideoCompleted" on the object named
 * "RewardVideoManager") and credits the coins the shop advertises for it, or tells the player that
 * no video could be shown.
 */
using UnityEngine;

public class RewardVideoManager : MonoBehaviour
{
	public static RewardVideoManager Instance { get; private set; }

	public const int coinsForVideo = 100;

	void Awake()
	{
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	// "true" when the video was watched to the end; "false" when none could be shown, which the player is told.
	public void RewardVideoCompleted(string result)
	{
		if (result == "false")
			AndroidNativeFunctions.ShowToast(LanguageManager.VideoNotAvailable);
		if (result != "true")
			return;

		GeneralSettings.coins += coinsForVideo;
		PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);
		PlayerPrefs.Save();
	}
}
