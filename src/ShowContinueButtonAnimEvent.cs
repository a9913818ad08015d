/*
 * Animation events that turn on HighScoreMenu's continue button and play the next-star sound,
 * stopping that clip first if it is still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowContinueButtonAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	public void ShowContinueButton()
	{
		highScoreScript.btnContinue.SetActive (true);
	}

	public void ShowFinishMenuCardSound()
	{
		if (SoundManager.Instance.soundFinishMenuNextStar.isPlaying)
		{
			SoundManager.Instance.soundFinishMenuNextStar.Stop ();
			SoundManager.Instance.SoundFinishMenuNextStar ();
		}
		else
			SoundManager.Instance.SoundFinishMenuNextStar ();
	}
}
