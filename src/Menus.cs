/*
 * Serializable set of menu GameObjects, so one inspector field can reference the gameplay,
 * results, pause, reward and purchase screens.
 */
using UnityEngine;

[System.Serializable]
public class Menus{
	public GameObject gamePlayMenu;
	public GameObject highScoreMenu;
	public GameObject pauseMenu;
	public GameObject penaltyPauseMenu;
	public GameObject holdReady;
	public GameObject character;
	public GameObject videoForCoinsMenu;
	public GameObject inAppMenu;
}
