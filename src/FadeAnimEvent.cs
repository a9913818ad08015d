/*
 * Animation event that turns off the parent, hiding the fade holder together with this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeAnimEvent : MonoBehaviour 
{
	public void DisableFadeTransitionHolder()
	{
		transform.parent.gameObject.SetActive (false);
	}
}
