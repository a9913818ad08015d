/*
 * On first activation the pause panel switches to menu music, sets the shared pause flag, and
 * shows music and sound button sprites that match SoundManager's settings. The buttons toggle
 * those settings, and Quit returns through the loading scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	public Image pauseMusicButton;
	public Image pauseSoundButton;
	public SpriteRenderer musicOn;
	public SpriteRenderer musicOff;
	public SpriteRenderer soundOn;
	public SpriteRenderer soundOff;

	private void Start() {
		StartCoroutine(PauseMenuStart(gameObject));
	}

	IEnumerator PauseMenuStart(GameObject pauseMenu) {
		while( !pauseMenu.activeSelf ) { yield return null; } //Wait

		SoundManager.Instance.BackgroundMusicStop();
		SoundManager.Instance.BackgroundMenuMusicPlay();
		
		Variables.pauseOn = true;
		
		// A setting of 1 shows the on sprite; any other value shows the off sprite.
		pauseMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? musicOn.sprite : musicOff.sprite;
		pauseSoundButton.sprite = SoundManager.Instance.soundOnOff == 1 ? soundOn.sprite : soundOff.sprite;
	}

	public void QuitButton() {
		Variables.firstRun = false;
		SoundManager.Instance.SoundClickPlay();
		// Marks the return as coming from a game before the loading scene starts.
		Variables.isLoadingFromGame = true;
		
		SceneManager.LoadScene(Variables.loadingSceneString);
	}

	public void ClickSoundPlay() {
		SoundManager.Instance.SoundClickPlay();
	}

	public void ClickSoundButton() {
		SoundManager.Instance.ToggleSound(pauseSoundButton, soundOn, soundOff);
		SoundManager.Instance.SoundClickPlay();
	}

	public void BackgroundMusicButton() {
		SoundManager.Instance.ToggleMusic(pauseMusicButton, musicOn, musicOff);
		// Menu music is requested again right after each toggle.
		SoundManager.Instance.BackgroundMenuMusicPlay();
	}
}
