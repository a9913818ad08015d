/*
 * Animation event target that restarts the BuyHintsEmpty state on the given Animator from its
 * start, on whatever layer holds it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyCoinsAnimEvent : MonoBehaviour {

	public Animator buyCoinsAnimator;

	private int buyCoinsEmptyStateHash;
	// Use this for initialization
	void Start () {
		buyCoinsEmptyStateHash = Animator.StringToHash("Base Layer.BuyHintsEmpty");
	}

	public void PlayEmptyState()
	{
		buyCoinsAnimator.Play(buyCoinsEmptyStateHash, -1, 0f);
	}
}
