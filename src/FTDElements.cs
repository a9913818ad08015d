/*
 * Serializable bundle of UI references: score and object-count texts, paired left and right
 * cameras and canvases, a checker and the main canvas.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class FTDElements{
	public Text scoreText;
	public Text numberOfObjectsText;
	public Camera cameraLeft, cameraRight;
	public GameObject canvasLeft, canvasRight;
	public GameObject checker;
	public RectTransform mainCanvasRectTransform;
}
