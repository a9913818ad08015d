/*
 * Serializable bingo references; the static state hash is computed once and shared by all
 * instances.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Bingo {
	public GameObject bingo;
	public Text bingoMultiplierText;
	public Animator bingoAnimator;
	public static readonly int bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");
}
