/*
 * Moves a tutorial focus cutout onto the first hidden object and then shows a tapping hand. The
 * coroutine waits for this object's Animator to finish its current state, pauses a second, slides
 * toward hiddenObjectsInThisGame[0], sets the ZoomIn2 trigger, and waits another second. It then
 * passes the hidden objects to HelperClass.EnableCollidersOnScene and plays the hand animation at
 * positionForTapHand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialFocusScript : MonoBehaviour
{
    #region Fields

    private static readonly int tapHandStateHash = Animator.StringToHash(
        "Base Layer.TutorialMoveHand");
    private static readonly int cutoutCircleAnimateIn2StateHash = Animator.StringToHash("ZoomIn2");

    #endregion
    public Animator tapHandAnimator;


    public GameControllerTutorial gameController;
    public Transform positionForTapHand;
    public CanvasGroup blackBackgroundCanvasGroup;
    public void StartMoveFocusToObject()
    {
        // Started by name, so it can be stopped with StopCoroutine("MoveFocusToObject").
        StartCoroutine("MoveFocusToObject");
    }

    private IEnumerator MoveFocusToObject()
    {
        WaitForSeconds wfsDelay = new WaitForSeconds(1);

		AnimatorStateInfo stateInfo;
		do
		{
			yield return null;
			stateInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		} while (stateInfo.normalizedTime < 1);

		// One WaitForSeconds instance is reused for both one-second delays.
		yield return wfsDelay;//wait for animation to end
		Transform pivot = gameController.hiddenObjectsInThisGame[0].transform.Find("AnimationHolder/Pivot");

        Vector3 pivotPosition = pivot != null ? pivot.position : gameController.hiddenObjectsInThisGame[0].transform.position;
        // Moves at 100 units per second and stops within 1 unit of the target rather than exactly
        // on it. MoveTowards never overshoots the target.
        while (Vector3.Distance(transform.position, pivotPosition) > 1)
        {
            yield return null;
            float smoothFactor = 100f;
            transform.position = Vector3.MoveTowards(transform.position, pivotPosition, Time.deltaTime * smoothFactor);

        }
        GetComponent<Animator>().SetTrigger(cutoutCircleAnimateIn2StateHash);

        yield return wfsDelay;//wait for animation

        HelperClass.EnableCollidersOnScene(gameController.hiddenObjectsInThisGame);
        // The cutout's own collider is turned off after the object colliders are enabled.
        GetComponent<CircleCollider2D>().enabled = false;
        tapHandAnimator.gameObject.transform.position = positionForTapHand.position;
        tapHandAnimator.gameObject.SetActive(true);

        tapHandAnimator.Play(tapHandStateHash, -1, 0f);
    }
}
