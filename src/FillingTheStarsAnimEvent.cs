/*
 * Animation events on the results screen: one asks HighScoreMenu to fill the stars card, the other
 * plays the stars-won sound, stopping it first if it is still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FillingTheStarsAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	public void FillTheStars()
	{
		highScoreScript.FillStarsInStarsInfoCard ();
	}

	public void ShowFinishMenuCardSound()
	{
		if (SoundManager.Instance.soundFinishMenuStarsWon.isPlaying)
		{
			SoundManager.Instance.soundFinishMenuStarsWon.Stop ();
			SoundManager.Instance.SoundFinishMenuStarsWon ();
		}
		else
			SoundManager.Instance.SoundFinishMenuStarsWon ();
	}
}
