/*
 * Holds the hint button, cost text and lost-coins animator; the state hash is computed once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Managing Hint
/// </summary>
[Serializable]
public class HintTutorial
{
    public Text coinsForHintText;
    public Button btnHint;
    [HideInInspector]
    public bool hintOn;
    public Animator lostCoinsAnimator;
    public static readonly int lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
}
