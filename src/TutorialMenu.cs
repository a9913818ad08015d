/*
 * Runs a tutorial overlay in phases that advance in the order HIDDEN_OBJECTS, HINT_1, HINT_2,
 * DEFAULT. Each time the component is enabled, it picks the text and overlay layout for the
 * current phase and types the text into frameText. The player can skip the typing. When the typing
 * ends or is skipped, the next-step button becomes usable, and PlayFocusBtn then moves a cutout
 * and tap hands onto the focused target. In most phases that button deactivates the object.
 * OnDisable then advances the phase, so the next activation shows the next step. The shared state
 * between these steps is the phase, the focused transform and the current text.
 */
using ArabicSupport;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static Enums;

public class TutorialMenu : MonoBehaviour {
    public GameControllerTutorial gameController;

    public Camera cameraLeft;
    public Camera cameraRight;

    public TextExtender frameText;

    public Animator tutorialFocusAnimatorLeft;
    public Animator tutorialFocusAnimatorRight;
    public Animator tutorialFocusAnimatorMainScreen;

    public GameObject clickBlockerMain, clickBlockerLeft, clickBlockerRight;
    public GameObject blackBackgroundMain, blackBackgroundLeft, blackBackgroundRight;

    public Transform focusedHint;
    public Transform centerTransform;

    public GameObject blackBackground;

    public Animator zoomHandAnimator;
    public Animator tapHandAnimatorLeft;
    public Animator tapHandAnimatorRight;

    public GameObject skipText, TapToContinueText;

    public Button nextStepInTutorialButton;

    public ParticleSystem magicParticle;

    /// <summary>
    /// Target chosen in OnEnable and used later by PlayFocusBtn. The DEFAULT phase leaves it
    /// unchanged.
    /// </summary>
    private Transform focusedObject;
    public TutorialPhases TutorialPhases {
        get { return tutorialPhases; }
        set { tutorialPhases = value; }
    }
    private TutorialPhases tutorialPhases;

    /// <summary>
    /// Text typed so far. AnimateText rebuilds it from empty on each run.
    /// </summary>
    private string str;
    /// <summary>
    /// Raised each time the object is enabled in the DEFAULT phase. PlayFocusBtn only runs the
    /// focus animation in DEFAULT while this is still 0.
    /// </summary>
    private int counter;
    public int Counter {
        get { return counter; }
        set { counter = value; }
    }
    /// <summary>
    /// Delay per typing step, so 100 steps take about 2 seconds.
    /// </summary>
    private float waitTime = 0.02f;
    /// <summary>
    /// Full text of the current phase. SkipText shows it all at once.
    /// </summary>
    private string loremIspum = string.Empty;

    /// <summary>
    /// Hashes of the full animator state paths, computed once and passed to Animator.Play.
    /// </summary>
    readonly private static int tapHandStateHash = Animator.StringToHash("Base Layer.TutorialMoveHand");
    readonly private static int cutoutCircleZoomInAnimationStateHash = Animator.StringToHash("Base Layer.CutoutCircleZoomInAnimation");

    /// <summary>
    /// Unity runs Start after the first OnEnable, so this resets any increment that OnEnable made
    /// on the first activation.
    /// </summary>
    void Start() {
        Counter = 0;
    }

    private void OnEnable() {
        blackBackground.SetActive(true);
        TapToContinueText.SetActive(false);
        nextStepInTutorialButton.interactable = false;

        tutorialFocusAnimatorLeft.gameObject.SetActive(true);
        tutorialFocusAnimatorRight.gameObject.SetActive(true);
        tutorialFocusAnimatorMainScreen.gameObject.SetActive(true);
        if (magicParticle != null) {
            magicParticle.gameObject.SetActive(true);
            magicParticle.Play();
        }
        // Each case chooses the text, hides the overlays its phase does not use and starts the
        // typing coroutine.
        switch (TutorialPhases) {
            case TutorialPhases.HIDDEN_OBJECTS:
                loremIspum = LanguageManager.tutorialSentenceFTD;
                // Arabic text is first split into rows that fit frameText's rect, then passed
                // through ArabicFixer.Fix. AnimateText reveals those rows one by one.
                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString) {
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicFixer.Fix(loremIspum);
                }
                tapHandAnimatorLeft.gameObject.SetActive(false);
                tapHandAnimatorRight.gameObject.SetActive(false);

                // The first hidden object is the focus target, so the list needs at least one
                // entry here.
                focusedObject = gameController.hiddenObjectsInThisGame[0].transform;



                StartCoroutine(AnimateText(loremIspum, focusedObject));
                break;
            case TutorialPhases.HINT_1:
                loremIspum = LanguageManager.tutorialSentenceHintFTD;
                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString) {
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicFixer.Fix(loremIspum);
                }
                tutorialFocusAnimatorLeft.gameObject.SetActive(false);
                tutorialFocusAnimatorRight.gameObject.SetActive(false);
                blackBackgroundLeft.SetActive(false);
                blackBackgroundRight.SetActive(false);
                tapHandAnimatorLeft.gameObject.SetActive(false);
                tapHandAnimatorRight.gameObject.SetActive(false);
                zoomHandAnimator.gameObject.SetActive(false);

                focusedObject = focusedHint;

                StartCoroutine(AnimateText(loremIspum, focusedObject));
                break;
            // loremIspum is not reassigned in this phase, so whatever text the previous activation
            // left (normally HINT_1's) is typed again.
            case TutorialPhases.HINT_2:
                tapHandAnimatorLeft.gameObject.SetActive(false);
                tapHandAnimatorRight.gameObject.SetActive(false);
                zoomHandAnimator.gameObject.SetActive(false);

                focusedObject = focusedHint;

                StartCoroutine(AnimateText(loremIspum, focusedObject));
                break;
            case TutorialPhases.DEFAULT:
                loremIspum = LanguageManager.tutorialSentenceDefaultFTD;
                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString) {
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicFixer.Fix(loremIspum);
                }
                clickBlockerMain.SetActive(false);
                clickBlockerLeft.SetActive(false);
                clickBlockerRight.SetActive(false);

                tutorialFocusAnimatorLeft.gameObject.SetActive(false);
                tutorialFocusAnimatorRight.gameObject.SetActive(false);
                tutorialFocusAnimatorMainScreen.gameObject.SetActive(false);
                blackBackgroundMain.SetActive(false);
                blackBackgroundLeft.SetActive(false);
                blackBackgroundRight.SetActive(false);

                // No target is given, so SetFocusPosition would fall back to centerTransform.
                StartCoroutine(AnimateText(loremIspum, null));
                Counter++;
                break;
        }
    }

    /// <summary>
    /// Coroutine that reveals the text step by step, then hides the skip prompt and enables the
    /// next-step button. Those final steps only run if the coroutine is not stopped first; SkipText
    /// repeats them itself.
    /// </summary>
    IEnumerator AnimateText(string strComplete, Transform fo = null) {
        skipText.SetActive(true);
        str = string.Empty;

        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString) {
            // Arabic rows are right-aligned and grow from their end. For a row "abc", the loop
            // shows "c", then "bc", then "abc", each appended after the rows already finished.
            frameText.alignment = TextAnchor.UpperRight;

            string[] strCompleteSplite = strComplete.Split('\n');
            for (int i = 0; i < strCompleteSplite.Length; i++) {
                for (int j = 1; j <= strCompleteSplite[i].Length; j++) {
                    frameText.text = str + strCompleteSplite[i].Substring(strCompleteSplite[i].Length - j, j);
                    yield return new WaitForSeconds(waitTime);
                }
                // Keeps the finished rows so the next row is drawn after them on a new line.
                str = frameText.text;
                str += System.Environment.NewLine;
                frameText.text = str;
            }
        }
        else {
            // Other languages add one character per step, for example "Hi" shows "H" then "Hi".
            for (int i = 0; i < strComplete.Length; i++) {
                str += strComplete[i];
                frameText.text = str;
                yield return new WaitForSeconds(waitTime);
            }
        }
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;
    }

    /// <summary>
    /// Stops typing and shows the whole text. StopAllCoroutines also stops any other coroutine
    /// running on this component.
    /// </summary>
    public void SkipText() {
        StopAllCoroutines();

        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;

        frameText.text = loremIspum;
    }

    /// <summary>
    /// Outside DEFAULT, this always plays the focus animation. In DEFAULT it plays only when
    /// Counter is 0, and it always closes the overlay. For example, after one DEFAULT activation
    /// Counter is 1, so the press only hides the overlay.
    /// </summary>
    public void PlayFocusBtn() {
        if (TutorialPhases != TutorialPhases.DEFAULT || Counter == 0) {
            PlayFocusAnimation(focusedObject);
        }

        if (TutorialPhases == TutorialPhases.DEFAULT) {
            blackBackground.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Positions the overlays, then restarts the phase's animator states from normalized time 0.
    /// HIDDEN_OBJECTS and HINT_1 deactivate this object, which triggers OnDisable and advances the
    /// phase. HINT_2 leaves the object active and calls the game controller instead. DEFAULT has no
    /// case, so only positioning happens.
    /// </summary>
    public void PlayFocusAnimation(Transform fo = null) {
        SetFocusPosition(fo);
        switch (TutorialPhases) {
            case TutorialPhases.HIDDEN_OBJECTS:
                tutorialFocusAnimatorLeft.Play(cutoutCircleZoomInAnimationStateHash, -1, 0f);
                tutorialFocusAnimatorRight.Play(cutoutCircleZoomInAnimationStateHash, -1, 0f);
                tapHandAnimatorLeft.Play(tapHandStateHash, -1, 0f);
                tapHandAnimatorRight.Play(tapHandStateHash, -1, 0f);
                blackBackground.SetActive(false);
                gameObject.SetActive(false);
                break;
            case TutorialPhases.HINT_1:
                tutorialFocusAnimatorMainScreen.Play(cutoutCircleZoomInAnimationStateHash, -1, 0f);
                blackBackground.SetActive(false);
                gameObject.SetActive(false);
                break;
            case TutorialPhases.HINT_2:
                tutorialFocusAnimatorLeft.Play(cutoutCircleZoomInAnimationStateHash, -1, 0f);
                tutorialFocusAnimatorRight.Play(cutoutCircleZoomInAnimationStateHash, -1, 0f);
                gameController.StartWaitForCheckAnim();
                break;
        }

    }


    /// <summary>
    /// Places the cutouts and hands in viewport space and enables click blockers for every view
    /// except the focused one. Setting anchorMin and anchorMax to the same viewport point pins each
    /// overlay at that fraction of its parent.
    /// </summary>
    private void SetFocusPosition(Transform fo = null) {
        if (fo == null) {
            fo = centerTransform;
        }
        // HINT_1 targets the main camera's view, so only the main-screen cutout moves and the left
        // and right views are blocked.
        if (tutorialPhases == TutorialPhases.HINT_1) {
            clickBlockerMain.SetActive(false);
            clickBlockerLeft.SetActive(true);
            clickBlockerRight.SetActive(true);
            Vector2 mainViewportPosition = Camera.main.WorldToViewportPoint(fo.position);

            tutorialFocusAnimatorMainScreen.GetComponent<RectTransform>().anchorMin = mainViewportPosition;
            tutorialFocusAnimatorMainScreen.GetComponent<RectTransform>().anchorMax = mainViewportPosition;

        }
        else if (tutorialPhases == TutorialPhases.HINT_2) {
            clickBlockerMain.SetActive(true);
            clickBlockerLeft.SetActive(false);
            clickBlockerRight.SetActive(false);
            // Uses the child at "AnimationHolder/Pivot" when it exists, otherwise the target
            // itself.
            Transform pivot = fo.transform.Find("AnimationHolder/Pivot");
            // The left camera's viewport point is used for both the left and right overlays.
            Vector2 viewportPosition = cameraLeft.WorldToViewportPoint(pivot != null ? pivot.position : fo.transform.position);

            tutorialFocusAnimatorLeft.GetComponent<RectTransform>().anchorMin = viewportPosition;
            tutorialFocusAnimatorLeft.GetComponent<RectTransform>().anchorMax = viewportPosition;
            tutorialFocusAnimatorRight.GetComponent<RectTransform>().anchorMin = viewportPosition;
            tutorialFocusAnimatorRight.GetComponent<RectTransform>().anchorMax = viewportPosition;
        }
        else {
            clickBlockerMain.SetActive(true);
            clickBlockerLeft.SetActive(false);
            clickBlockerRight.SetActive(false);

            Transform pivot = fo.transform.Find("AnimationHolder/Pivot");
            Vector2 viewportPosition = cameraLeft.WorldToViewportPoint(pivot != null ? pivot.position : fo.transform.position);
            // Shifts the hand 0.03 right and 0.1 down in viewport units. A target at (0.5, 0.5)
            // puts the hand at (0.53, 0.4).
            Vector2 viewportPositionHand = new Vector2(viewportPosition.x + 0.03f, viewportPosition.y - 0.1f);
            tapHandAnimatorLeft.gameObject.SetActive(true);
            tapHandAnimatorRight.gameObject.SetActive(true);
            tapHandAnimatorLeft.gameObject.GetComponent<RectTransform>().anchorMin = viewportPositionHand;
            tapHandAnimatorLeft.gameObject.GetComponent<RectTransform>().anchorMax = viewportPositionHand;
            tapHandAnimatorRight.gameObject.GetComponent<RectTransform>().anchorMin = viewportPositionHand;
            tapHandAnimatorRight.gameObject.GetComponent<RectTransform>().anchorMax = viewportPositionHand;

            tutorialFocusAnimatorLeft.GetComponent<RectTransform>().anchorMin = viewportPosition;
            tutorialFocusAnimatorLeft.GetComponent<RectTransform>().anchorMax = viewportPosition;
            tutorialFocusAnimatorRight.GetComponent<RectTransform>().anchorMin = viewportPosition;
            tutorialFocusAnimatorRight.GetComponent<RectTransform>().anchorMax = viewportPosition;
        }
    }

    /// <summary>
    /// Moves the phase forward one step so the next OnEnable shows the following step. DEFAULT
    /// stays as it is, and any other value is set to DEFAULT.
    /// </summary>
    private void OnDisable() {
        switch (TutorialPhases) {
            case TutorialPhases.HIDDEN_OBJECTS:
                TutorialPhases = TutorialPhases.HINT_1;
                break;
            case TutorialPhases.HINT_1:
                TutorialPhases = TutorialPhases.HINT_2;
                break;
            case TutorialPhases.HINT_2:
                TutorialPhases = TutorialPhases.DEFAULT;
                break;
            case TutorialPhases.DEFAULT:
                break;
            default:
                TutorialPhases = TutorialPhases.DEFAULT;
                break;
        }
        if (magicParticle != null) {
            magicParticle.gameObject.SetActive(false);
        }
    }
}
