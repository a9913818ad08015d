/*
 * Serializable set of the first-run tutorial menu and its three focus elements.
 */
using System;
using UnityEngine;

/// <summary>
/// Class for FTC/FackFind/FindNTap first run elements
/// </summary>
[Serializable]
public class FirstOtherRunElements
{
    public GameObject tutorialMenu;
    public GameObject tutorialFocusElementMenuLeft, tutorialFocusElementMenuRight, tutorialFocusElementMenuMainScreen;
}
