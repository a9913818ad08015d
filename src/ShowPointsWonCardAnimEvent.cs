/*
 * Animation event that asks HighScoreMenu to show its points-won card.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowPointsWonCardAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;

	public void PlayPointsWon()
	{
		highScoreScript.ShowPointsWonCard ();
	}
}
