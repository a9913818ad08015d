/*
 * Inspector slots for the tutorial's gameplay, high-score and pause menus.
 */
using System;
using UnityEngine;

/// <summary>
/// Managing Games Menus
/// </summary>
[Serializable]
public class MenusTutorial
{
    public GameObject gamePlayMenu, highScoreMenu, pauseMenu;
}
