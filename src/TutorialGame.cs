/*
 * Handles input and the win check for the tutorial round. SceneHolderSetUp adds it to Game_X and
 * assigns gameController and highScoreScript. Start re-enables the tutorial objects' colliders and
 * moves them to random layers. While Variables.startGame is set and the tutorial menu is hidden,
 * Update checks for the win, turns a single finished touch into a raycast through the controller,
 * and drains the combo. A hit on a hidden object scores it, advances the combo and shows the bingo
 * and check effects, and in the tutorial phase reopens the tutorial menu.
 */
using System.Collections;
using UnityEngine;

public class TutorialGame : MonoBehaviour
{
    #region Variables

    #region GameControllers

    public GameControllerTutorial gameController;
    public HighScoreMenu highScoreScript;

    #endregion

    #region AnimationStates

    private AnimatorStateInfo stateInfo;
    private Transform result;

    #endregion

    #region Variables

    private int pointsPerObject;
    private bool isStartZooming;

    #endregion

    #region Transforms

    Transform pivot;

    #endregion

    #endregion

    #region Monobehaviour Callbacks

    void Start()
    {
        // Each find is worth 10000 before the combo multiplier.
        pointsPerObject = 10000;

        Variables.startGame = true;

        RemoveObjectFromScreen();
    }

    /// <summary>
    /// Loops HO_GAME_TUTORIAL times, so hiddenObjectsInThisGame must hold at least that many
    /// entries. Random.Range with ints excludes its upper bound, so each object lands on layer 8 or
    /// 9.
    /// </summary>
    void RemoveObjectFromScreen()
    {
        for(int i=0;i<(int)Enums.NumberOfHiddenObjectsInGame.HO_GAME_TUTORIAL;i++)
        {
            gameController.hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = true;
            int randomNumber = Random.Range(8, 10);
            // The result includes the object's own transform, so the root changes layer too.
            // Inactive children are skipped.
            Transform[] ts = gameController.hiddenObjectsInThisGame[i].transform.GetComponentsInChildren<Transform>();
            for (int k = 0; k < ts.Length; k++)
            {
                ts[k].gameObject.layer = randomNumber;
            }
        }
    }

    void Update()
    {
        if (Variables.startGame)
        {
            // While the tutorial menu is showing, there is no win check, no input and no combo
            // drain, so the combo bar is frozen.
            if (gameController.firstOtherRunElements.tutorialMenu.activeInHierarchy)
            {
                return;
            }
            Win();


            // Only a one-finger touch that ends or is cancelled counts, and not while an image is
            // being moved or zoomed. Input.mousePosition supplies the position, which Unity fills
            // from a single touch by default.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    if (!Variables.isMovingZoomedImage && !Variables.isZooming)
                    {
                        FindHiddenObjects();
                    }
                }
            }

            if (gameController.combos.isCombo)
            {
                gameController.ComboByTime();
            }
        }
    }

    void Win()
    {
        // The count only grows, and SetWinParameters clears startGame, so Update stops calling
        // this after the first win.
        if (gameController.numberOfHiddenObjects == (int)Enums.NumberOfHiddenObjectsInGame.HO_GAME_TUTORIAL)
        {
                SetWinParameters();
        }
    }

    /// <summary>
    /// Adds the end-of-level coins and this round's points to the first level's total, then saves
    /// both. The points key is pointsInLevelString followed by 1, matching index 0 of
    /// GeneralSettings.points.
    /// </summary>
    void SetWinParameters()
    {
        Variables.startGame = false;

        gameController.ResetCombo();

        #region Get the coins and points

        GeneralSettings.coins += GeneralSettings.coinsAddedOnEndOfLevel;

        GeneralSettings.points[0] += gameController.pointsSum;

        PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);

        PlayerPrefs.SetInt(GeneralSettings.pointsInLevelString + 1, GeneralSettings.points[0]);

        PlayerPrefs.Save();

        #endregion

        StartCoroutine(CallFinishLevelHolder());


    }

    /// <summary>
    /// Waits 1.1 seconds, shows the high score menu, then waits for its animator's layer-0 state to
    /// play through once before hiding the game.
    /// </summary>
    IEnumerator CallFinishLevelHolder()
    {
        yield return new WaitForSeconds(1.1f);

        gameController.menuManager.ShowMenu(gameController.menus.highScoreMenu);
        gameController.menus.gamePlayMenu.SetActive(false);

        highScoreScript.FinishHolderInHighScoreMenu();

        AnimatorStateInfo stateInfo;
        do
        {
            yield return null;
            stateInfo = gameController.menus.highScoreMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        } while (stateInfo.normalizedTime < 1);

        gameController.game.SetActive(false);
    }

    #endregion

    #region FindHiddenObjects

    void FindHiddenObjects()
    {
        result = gameController.RaycastFunct2D(Input.mousePosition);

        if (result == null)
        {
            return;
        }

        // A hit on Background, Buttons, BuyCoins, BlackBackground, the four edge names or
        // TutorialMenu ends the tap here.
        if ( result.name.Equals("Background") || result.name.Equals("Buttons") || result.name.Equals("BuyCoins")
                        || result.name.Equals("BlackBackground") || result.name.Equals("Leftide")
                        || result.name.Equals("Rightide") || result.name.Equals("Topide") || result.name.Equals("Downide")
                        || result.name.Equals("TutorialMenu") || result.Equals("ButtonPause") || result.Equals("ButtonHint") || result.Equals("BorderLeft") || result.Equals("BorderRight")
                        || result.Equals(string.Empty) ||  result.Equals("ColliderLeft") || result.Equals("ColliderRight")
                        || result.Equals("ClickBlockerRight") || result.Equals("ClickBlockerLeft") || result.Equals("ClickBlockerMain"))
        {
            return;
        }


        // The hit is matched by name, and the loop does not stop at the first match.
        for (int i = 0; i < gameController.hiddenObjectsInThisGame.Length; i++)
        {
            if (gameController.hiddenObjectsInThisGame[i].name.Equals(result.name))
            {
                SetBingo(result.name, gameController.hiddenObjectsInThisGame[i]);

                // Disabling the collider keeps later raycasts from hitting this object, so each
                // object is counted once.
                gameController.hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = false;

                gameController.numberOfHiddenObjects++;

                gameController.ftdElementsTutorial.scoreText.text = gameController.numberOfHiddenObjects.ToString();

                // AddScore runs before FillCombo, so this find is scored at the multiplier that
                // was already active. Example: the first find scores 10000 and sets 2x, and a
                // second find within about three seconds scores 20000 and sets 3x.
                gameController.AddScore(pointsPerObject);

                gameController.FillCombo();
                if (SoundManager.Instance.soundOnOff == 1)
                {
                    // An AudioSource on the object or its children replaces the generic
                    // correct-answer sound.
                    if (result.GetComponentInChildren<AudioSource>() == null)
                    {
                        SoundManager.Instance.SoundCorrectPlay();
                    }
                    else
                    {
                        result.GetComponentInChildren<AudioSource>().Play();
                    }
                }


                // Hint markers are cleared first. The coroutine started next runs SpawnCheckImage
                // before its first yield, in this same frame.
                gameController.DisableHint();

                StartCoroutine(WaitUntillCheckEnds(result.gameObject));
            }
        }
    }

    /// <summary>
    /// Shows the check marker and waits one second. Then, under the same tutorial condition Hint
    /// uses, it recentres and hides the left and right focus elements and their black backgrounds
    /// and shows the tutorial menu again.
    /// </summary>
    IEnumerator WaitUntillCheckEnds(GameObject item)
    {
        Vector2 anchorPos = new Vector2(0.5f, 0.5f);
        SpawnCheckImage(item);

        yield return new WaitForSeconds(1.0f);
        if (gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != Enums.TutorialPhases.DEFAULT
            || gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().Counter == 0)
        {
            gameController.firstOtherRunElements.tutorialFocusElementMenuLeft.GetComponent<RectTransform>().anchorMin = anchorPos;
            gameController.firstOtherRunElements.tutorialFocusElementMenuLeft.GetComponent<RectTransform>().anchorMax = anchorPos;
            gameController.firstOtherRunElements.tutorialFocusElementMenuLeft.SetActive(false);
            gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().blackBackgroundLeft.SetActive(false);

            gameController.firstOtherRunElements.tutorialFocusElementMenuRight.GetComponent<RectTransform>().anchorMin = anchorPos;
            gameController.firstOtherRunElements.tutorialFocusElementMenuRight.GetComponent<RectTransform>().anchorMax = anchorPos;
            gameController.firstOtherRunElements.tutorialFocusElementMenuRight.SetActive(false);
            gameController.firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().blackBackgroundRight.SetActive(false);


            gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
        }
        
        

    }


    void SpawnCheckImage(GameObject item)
    {
        var hintObjects = HintObjectPooler.instance.GetPooledObjects();
        // A null pool result skips the marker and leaves the collider as it was.
        if (hintObjects == null)
        {
            return;
        }

        Transform pivot = item.transform.Find("AnimationHolder/Pivot");

        for (var i = 0; i < hintObjects.Count; i++)
        {
            hintObjects[i].transform.position = pivot != null ? pivot.position : item.transform.position; 
            hintObjects[i].transform.rotation = item.transform.rotation;
            hintObjects[i].SetActive(true);
        }

        item.GetComponent<Collider2D>().enabled = false;
    }

    #endregion

    #region Bingo and Combo SetUp

   

    void SetBingo(string result, GameObject hiddenObject)
    {
        pivot = hiddenObject.transform.Find("AnimationHolder/Pivot");

        // Uses the same screen-midpoint test as RaycastFunct2D, so the bingo appears on the canvas
        // of the half that was tapped.
        if (Input.mousePosition.x < Screen.width / 2)
        {
            gameController.bingos.bingo.transform.SetParent(gameController.ftdElementsTutorial.canvasLeft.transform);
        }
        else
        {
            gameController.bingos.bingo.transform.SetParent(gameController.ftdElementsTutorial.canvasRight.transform);
        }

        gameController.bingos.bingo.transform.position = pivot != null ? pivot.position : hiddenObject.transform.position;
        // SetParent keeps the world scale by default, which can change localScale, so it is reset
        // to one.
        gameController.bingos.bingo.transform.localScale = Vector3.one;
        gameController.bingos.bingoAnimator.Play(BingoTutorial.bingoStateHash, -1, 0f);

        // The label shows the multiplier from before this find's FillCombo, which is the one
        // AddScore applies.
        if (gameController.combos.combo2x)
        {
            gameController.bingos.bingoMultiplierText.text = "X2";
        }
        else if (gameController.combos.combo3x)
        {
            gameController.bingos.bingoMultiplierText.text = "X3";
        }
        else if (gameController.combos.combo4x)
        {
            gameController.bingos.bingoMultiplierText.text = "X4";
        }
        else if (gameController.combos.combo5x)
        {
            gameController.bingos.bingoMultiplierText.text = "X5";
        }
        else if (gameController.combos.combo6x)
        {
            gameController.bingos.bingoMultiplierText.text = "X6";
        }
        else
        {
            gameController.bingos.bingoMultiplierText.text = "X1";
        }
    }

   
    #endregion
}
