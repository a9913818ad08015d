/*
 * Serializable holder for the combo image plus hidden runtime combo flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Managing Combos
/// </summary>
[Serializable]
public class CombosTutorial
{
    public Image comboFull;
    [HideInInspector]
    public bool combo2x, combo3x, combo4x, combo5x, combo6x, isCombo;
}
