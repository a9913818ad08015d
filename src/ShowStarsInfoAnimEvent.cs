/*
 * Animation events that show HighScoreMenu's stars info card and play the coins-reward sound,
 * stopping that clip first if it is still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowStarsInfoAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	public void PlayStarsInfo()
	{
		highScoreScript.ShowStarsInfoCard ();
	}

	public void ShowFinishMenuCardSound()
	{
		if (SoundManager.Instance.soundFinishMenuCoinsReward.isPlaying)
		{
			SoundManager.Instance.soundFinishMenuCoinsReward.Stop ();
			SoundManager.Instance.SoundFinishMenuCoinsReward ();
		}
		else
			SoundManager.Instance.SoundFinishMenuCoinsReward ();
	}
}
