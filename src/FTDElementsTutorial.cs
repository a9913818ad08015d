/*
 * Holds inspector references for the tutorial play field: score and count texts, paired cameras
 * and canvases, a checker object and the focus animator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// General FTD Elements Class
/// </summary>
[Serializable]
public class FTDElementsTutorial
{
    public Text scoreText;
    public Text numberOfObjectsText;
    public Camera cameraLeft;
    public Camera cameraRight;
    public GameObject canvasLeft;
    public GameObject canvasRight;
    public GameObject checker;
    public Animator tutorialFocusAnimatorLeft;
}
