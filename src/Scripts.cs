/*
 * Serializable holder that groups the HighScoreMenu and PenaltyPauseMenu references under one
 * inspector field.
 */
using UnityEngine;

[System.Serializable]
public class Scripts{
	public HighScoreMenu highScoreScript;
	public PenaltyPauseMenu penaltyPauseMenuScript;
}
