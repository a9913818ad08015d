/*
 * Serializable hint references with a hidden on/off flag at runtime; the lost-coins state hash is
 * static, so it is computed once.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HintClass{
	public GameObject hint;
	public Button btnHint;
	[HideInInspector]
	public bool hintOn;

	public GameObject buttonHintAnimHolder;
	public Animator lostCoinsAnimator;
	public static readonly int lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
}
