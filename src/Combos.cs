/*
 * Serializable combo state: the full-combo image, plus hidden runtime flags for each multiplier.
 */
using UnityEngine;

[System.Serializable]
public class Combos {
	public UnityEngine.UI.Image comboFull;
	[HideInInspector]
	public bool combo2x, combo3x, combo4x, combo5x, combo6x;
	[HideInInspector]
	public bool isCombo;
}
