/*
 * Animation event targets for the main menu: they fire the loading screen's hide trigger, close
 * the cross-promotion menu, and choose the logo's next eye animation from the shared
 * Variables.isCrossPromoVisible flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrossPromotionAnimEvent : MonoBehaviour {

	public Animator logoAnimator;
	public Animator crossPromoAnimator;
	public Animator loadingAnimator;

	public GameObject loading;

	static readonly int eyeGoRightStateHash = Animator.StringToHash("Base Layer.EyeGoRightAnimation");
	static readonly int idleEyeLogoAnimStateHash = Animator.StringToHash("Base Layer.LogoEyeAnimation_3");
	static readonly int closeStateHash = Animator.StringToHash("Base Layer.MainMenuClosed");
	static readonly int hideLoadingTriggerStateHash = Animator.StringToHash("HideLoading");

	public void DisableLoading()
	{
		loadingAnimator.SetTrigger(hideLoadingTriggerStateHash);
	}

	/// <summary>
	/// With cross promotion shown the eye turns right; otherwise the logo goes back to its idle eye
	/// loop. Both start from time zero.
	/// </summary>
	public void PlayEyeGoRightAnim()
	{
		if(Variables.isCrossPromoVisible)
			logoAnimator.Play(eyeGoRightStateHash, -1, 0f);
		else
			logoAnimator.Play(idleEyeLogoAnimStateHash, -1, 0f);
	}

	public void CloseCrossMenu()
	{
		crossPromoAnimator.Play(closeStateHash, -1, 0f);
	}
		
}
