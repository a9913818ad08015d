/*
 * Animation events that play the ready-go countdown sound and close the Menu on this object's
 * parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenuAnimEvent : MonoBehaviour 
{
	public void StartAnimationSound()
	{
		SoundManager.Instance.SoundReadyGoCountdown();
	}

	public void Hide()
	{
		transform.parent.GetComponent<Menu>().IsOpen = false;
	}
}
