/*
 * Two serializable holders group five finish-star GameObjects and their five Animation components,
 * so a MonoBehaviour can expose each set as one nested field in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class BigStars
{
    public GameObject finishBigStar1;
    public GameObject finishBigStar2;
    public GameObject finishBigStar3;
    public GameObject finishBigStar4;
    public GameObject finishBigStar5;
}

[System.Serializable]
public class BigStarsAnimations
{
    public Animation bigStar1AnimationHolder;
    public Animation bigStar2AnimationHolder;
    public Animation bigStar3AnimationHolder;
    public Animation bigStar4AnimationHolder;
    public Animation bigStar5AnimationHolder;
}
