/*
 * Small helpers shared by the menus and games.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class HelperClass
{
	// Turns on the 2D collider of every given object, so that it can be tapped.
	public static void EnableCollidersOnScene(GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			Collider2D collider = objects[i] != null ? objects[i].GetComponent<Collider2D>() : null;
			if (collider != null)
				collider.enabled = true;
		}
	}

	// With Thai chosen, every text in the scene, shown or not, gets the Thai font.
	public static void AdjustThaiLanguageForAllTextComponents()
	{
		if (LanguageManager.choosenLanguage != LanguageManager.ThaiString || FontManager.Instance == null
			|| FontManager.ThaiFonts == null || FontManager.ThaiFonts.Length == 0)
			return;

		Text[] texts = Object.FindObjectsOfType<Text>(true);
		for (int i = 0; i < texts.Length; i++)
			texts[i].font = FontManager.ThaiFonts[0];
	}

	// Flips the interactable state of every button in the menu.
	public static void EnableOrDisableButtonsInteractivityInMenu(GameObject menu)
	{
		Button[] buttons = menu.GetComponentsInChildren<Button>(true);
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].interactable = !buttons[i].interactable;
	}

	// Fisher–Yates shuffle in place.
	public static void ShuffleListOfInts(List<int> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}
