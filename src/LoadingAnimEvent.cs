/*
 * Animation events for the loading screen: one restarts the start-button reveal state from time
 * zero, the other plays its sound through SoundManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingAnimEvent : MonoBehaviour 
{
	public Animator loadingAnimator;

	private int showStartBtnStateHash;

	void Start () 
	{
		showStartBtnStateHash = Animator.StringToHash ("Base Layer.ShowStartBtnAnimation");
	}

	public void ShowStartButton()
	{
		loadingAnimator.Play(showStartBtnStateHash, -1, 0f);
	}

	public void ShowStartButtonSound()
	{
		SoundManager.Instance.SoundShowStartButton ();
	}
}
