/*
 * Animation events that show HighScoreMenu's coins reward card and play the points-won sound,
 * stopping that clip first if it is still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowCoinsRewardAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	public void PlayCoinsReward()
	{
		highScoreScript.ShowCoinsRewardCard ();
	}

	public void ShowFinishMenuCardSound()
	{
		if (SoundManager.Instance.soundFinishMenuPointsWon.isPlaying)
		{
			SoundManager.Instance.soundFinishMenuPointsWon.Stop ();
			SoundManager.Instance.SoundFinishMenuPointsWon ();
		}
		else
			SoundManager.Instance.SoundFinishMenuPointsWon ();
	}
}
