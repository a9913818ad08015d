/*
 * Animation events for the logo menu: they play the logo and blink sounds, close the menu, and set
 * the Animator's randomRange integer, which picks the next eye loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoAnimationAnimEvent : MonoBehaviour 
{
	private int randomRange;
	private int randomRangeInt;
	private int closeStateHash;

	public Animator animator;

	void Awake () 
	{
		randomRangeInt = Animator.StringToHash ("randomRange");
		closeStateHash = Animator.StringToHash ("Base Layer.MainMenuClosed");
	}

	public void PlayLogoSound()
	{
		SoundManager.Instance.SoundLogoPlay ();
	}

	/// <summary>
	/// Random.Range with ints leaves out the top value, so randomRange is 1 or 2 while cross
	/// promotion is shown; otherwise it is always 2.
	/// </summary>
	public void PlayRandomEyeLoopAnimations()
	{
		if(Variables.isCrossPromoVisible)
		{
			randomRange = UnityEngine.Random.Range (1,3);
			if (randomRange == 1)
				animator.SetInteger (randomRangeInt, randomRange);
			else if (randomRange == 2)
				animator.SetInteger (randomRangeInt, randomRange);
		}
		else
			animator.SetInteger (randomRangeInt, 2);
	}

	public void CloseLogoMenu()
	{
		animator.Play(closeStateHash, -1, 0f);
	}

	public void PlayCrossPromoAnimation()
	{
	}

	public void EyeBlinkSound()
	{
		SoundManager.Instance.SoundEyeBlink ();
	}
		
}
