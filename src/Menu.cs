/*
 * Drives a panel's open state through its Animator's "IsOpen" bool, and offers helpers for loading
 * scenes, hiding objects by name and playing the menu-open sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Animator))]
public class Menu : MonoBehaviour {

	/// <summary>
	/// Hashing the parameter name once avoids a string lookup on every IsOpen access.
	/// </summary>
	private static readonly int isOpenID = Animator.StringToHash("IsOpen");

	public bool IsOpen {
		get { return _animator.GetBool(isOpenID); }
		set { _animator.SetBool(isOpenID, value); }
	}

	private Animator _animator;

  public void Awake() {
    _animator = GetComponent<Animator>();
    RectTransform rt = GetComponent<RectTransform>();
    // Zero offsets make the rect match its anchors exactly, so with stretched anchors it fills its
    // parent.
    rt.offsetMax = rt.offsetMin = new Vector2(0, 0);
  }

	public void ResetObject() {
		gameObject.SetActive(false);
	}

	public void LoadScene(string levelName) {
		SceneManager.LoadScene(levelName);
	}

	public void LoadSceneAsync(string levelName) {
		SceneManager.LoadSceneAsync(levelName);
	}

	public void DisableObject(string gameObjectName) {
		GameObject gameObject = GameObject.Find(gameObjectName);
		if( gameObject != null && gameObject.activeSelf ) {
			gameObject.SetActive(false);
		}
	}

	public void MenuOpenSound() {
		// Stops the sound first if it is already playing, so it restarts from the beginning.
		if( SoundManager.Instance.soundShowMenuAnim.isPlaying ) {
			SoundManager.Instance.soundShowMenuAnim.Stop();
			SoundManager.Instance.SoundShowMenuAnimation();
		} else {
			SoundManager.Instance.SoundShowMenuAnimation();
		}
	}
}
