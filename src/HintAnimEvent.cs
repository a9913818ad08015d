/*
 * Animation event that plays the hint sound through the shared SoundManager instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HintAnimEvent : MonoBehaviour 
{
	public void HintSound()
	{
		SoundManager.Instance.SoundHint();
	}
}
