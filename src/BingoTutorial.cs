/*
 * Holds bingo popup references and caches its animation state hash to avoid rehashing strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Managing Bingo
/// </summary>
[Serializable]
public class BingoTutorial
{
    public GameObject bingo;
    public Text bingoMultiplierText;
    public Animator bingoAnimator;
    public static readonly int bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");
}
