/*
 * Shows how many of five stars the current level earned and, when an animation event fires, plays
 * the particle effects for that count. The count comes from GeneralSettings.starsWonInLevel at
 * index GeneralSettings.currentLevel, so currentLevel must be a valid index there. Awake sets the
 * label so it is right before any event fires, and each event writes the same value again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNextStarInfoAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	/// <summary>
	/// Each group of five holds one system per star count; the number after the underscore is the
	/// count that plays it.
	/// </summary>
	public ParticleSystem particleSystem1_1;
	public ParticleSystem particleSystem1_2;
	public ParticleSystem particleSystem1_3;
	public ParticleSystem particleSystem1_4;
	public ParticleSystem particleSystem1_5;

	public ParticleSystem particleSystem2_1;
	public ParticleSystem particleSystem2_2;
	public ParticleSystem particleSystem2_3;
	public ParticleSystem particleSystem2_4;
	public ParticleSystem particleSystem2_5;

	public ParticleSystem particleSystem3_1;
	public ParticleSystem particleSystem3_2;
	public ParticleSystem particleSystem3_3;
	public ParticleSystem particleSystem3_4;
	public ParticleSystem particleSystem3_5;

	public Text numberOfStars;

	void Awake () 
	{
		numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
	}
		
	/// <summary>
	/// A count of 3 plays 1_3, 2_3 and 3_3 and shows "3/5". Counts outside 1 to 5, such as 0, play
	/// nothing and only set the label.
	/// </summary>
	public void PlayStarParticles()
	{
		switch(GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel])
		{
		case 1:
			particleSystem1_1.GetComponent<ParticleSystem>().Play ();
			particleSystem2_1.GetComponent<ParticleSystem>().Play ();
			particleSystem3_1.GetComponent<ParticleSystem>().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;
		case 2:
			particleSystem1_2.GetComponent<ParticleSystem>().Play ();
			particleSystem2_2.GetComponent<ParticleSystem>().Play ();
			particleSystem3_2.GetComponent<ParticleSystem>().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break; 
		case 3:
			particleSystem1_3.GetComponent<ParticleSystem>().Play ();
			particleSystem2_3.GetComponent<ParticleSystem>().Play ();
			particleSystem3_3.GetComponent<ParticleSystem>().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break; 
		case 4:
			particleSystem1_4.GetComponent<ParticleSystem>().Play ();
			particleSystem2_4.GetComponent<ParticleSystem>().Play ();
			particleSystem3_4.GetComponent<ParticleSystem>().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break; 
		case 5:
			particleSystem1_5.GetComponent<ParticleSystem>().Play ();
			particleSystem2_5.GetComponent<ParticleSystem>().Play ();
			particleSystem3_5.GetComponent<ParticleSystem>().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break; 
		default: 
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break; 
		}
	}

	public void WinStarSound()
	{
		SoundManager.Instance.SoundWinStarPlay ();
	}
}
