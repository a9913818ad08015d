/*
 * Runs the tutorial round. On Awake it loads a scene-holder asset bundle, instantiates the holder,
 * and collects the hidden objects named in objectNumbers. It then swaps the Game_X level component
 * for a TutorialGame that points back here. On each find, TutorialGame calls AddScore and
 * FillCombo, and each frame it calls ComboByTime to drain the combo. PauseGame, ResumeGame and
 * Hint are the other public entry points. Shared state lives in the combos flags and fill image,
 * in numberOfHiddenObjects, in pointsSum (mirrored to GeneralSettings), and in the static
 * Variables.startGame and pauseOn flags that gate TutorialGame.Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameControllerTutorial : MonoBehaviour
    {
        #region Variables



        #region GameScripts

        public MenuManager menuManager;

        #endregion

        #region GameObjects

        /// <summary>
        /// SceneHolderSetUp replaces this with the instantiated scene holder, so any Inspector
        /// value is overwritten before Awake activates it.
        /// </summary>
        public GameObject game;

        #endregion
        #region Classes
        public FTDElementsTutorial ftdElementsTutorial;
        /// <summary>
        /// AddScore and SetBingo check combo2x through combo6x in that order and use the first flag
        /// that is set. comboFull.fillAmount is the time left on the current combo.
        /// </summary>
        public CombosTutorial combos;
        public MenusTutorial menus;
        public HintTutorial hints;
        public BingoTutorial bingos;
        public FirstOtherRunElements firstOtherRunElements;
        #endregion
        #region Custom Variables

        /// <summary>
        /// Running score for this round. Every change is copied to GeneralSettings.pointsSum, and
        /// TutorialGame adds it to the saved level points on a win.
        /// </summary>
        [HideInInspector] public int pointsSum;

        /// <summary>
        /// Objects found so far, including ones revealed by a hint. TutorialGame declares the win
        /// when this equals HO_GAME_TUTORIAL, and FillCombo does nothing while it is zero.
        /// </summary>
        [HideInInspector] public int numberOfHiddenObjects;

        /// <summary>
        /// Handle to the coroutine started by PauseGame, kept so ResumeGame can stop it before it
        /// hides the game.
        /// </summary>
        private Coroutine waitForAnimation;

        #endregion

        #region GameObjects

        /// <summary>
        /// Filled in SceneHolderSetUp in the same order as objectNumbers. Index 0 is used by
        /// TutorialFocusScript and index 1 by the tutorial hint, so that order matters.
        /// </summary>
        public GameObject[] hiddenObjectsInThisGame;
        #endregion
        #region Strings

        /// <summary>
        /// Each entry is matched as "Object_" plus the entry. An entry with no matching child makes
        /// Find return null, and reading its gameObject then throws.
        /// </summary>
        public string[] objectNumbers;
        #endregion

        #endregion

        #region Monobehaviour Callbacks


        /// <summary>
        /// The scene holder is set up first because it replaces game and fills
        /// hiddenObjectsInThisGame, which the rest of Awake and TutorialGame rely on.
        /// </summary>
        private void Awake()
        {
            SceneHolderSetUp();
            
            pointsSum = numberOfHiddenObjects = 0;

            GeneralSettings.pointsSum = pointsSum;

            ftdElementsTutorial.numberOfObjectsText.text =
                Convert.ToInt32(Enums.NumberOfHiddenObjectsInGame.HO_GAME_TWO).ToString();

            //Activate game
            game.SetActive(true);
            // Raising startGame lets TutorialGame.Update process touches and combo decay.
            Variables.startGame = true;
            // The combo starts empty with no multiplier, so the first find takes the fillAmount ==
            // 0 branch in FillCombo.
            combos.comboFull.fillAmount = 0;
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
            
            SoundManager.Instance.BackgroundMenuMusicStop();
            SoundManager.Instance.BackgroundMusicPlay();
            // The local AudioSource is an extra track that plays only when music is enabled
            // (musicOnOff == 1). PauseGame and WaitForAnimation stop it under the same condition.
            if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
        }

        #endregion

        #region Coroutines

        #region SceneHolderSetUp

        /// <summary>
        /// Must run before anything reads game or hiddenObjectsInThisGame. A previously loaded
        /// bundle is unloaded with true, which in Unity also destroys the objects loaded from it.
        /// </summary>
        public void SceneHolderSetUp()
        {
            if (AssetsController.Instance.bundleForSceneHolders != null)
            {
                AssetsController.Instance.bundleForSceneHolders.Unload(true);
            }


            AssetsController.Instance.bundleForSceneHolders =
                AssetBundle.LoadFromFile("jar:file://" + Application.dataPath + "!/assets/" + "SceneHolder1.unity3d");

            // Takes the first GameObject asset whose name contains SceneHolder. If none matches,
            // Find returns null and Instantiate fails.
            var toInstantiate = AssetsController.Instance.bundleForSceneHolders.LoadAllAssets<GameObject>().ToList()
                .Find(x => x.name.Contains("SceneHolder"));

            var sceneHolder = Instantiate(toInstantiate, Vector3.zero, Quaternion.identity);
            // This overload of GetComponentsInChildren skips inactive children, so a hidden object
            // that is inactive in the holder cannot be found.
            var hiddenObjectsInSceneHolder = sceneHolder.transform.GetComponentsInChildren<HiddenObject>();
            hiddenObjectsInThisGame = new GameObject[objectNumbers.Length];

            // Example: objectNumbers {"3", "7"} yields the children named Object_3 and Object_7 at
            // indexes 0 and 1. Matching is by exact name.
            for (var i = 0; i < objectNumbers.Length; i++)
            {
                hiddenObjectsInThisGame[i] = hiddenObjectsInSceneHolder.ToList()
                    .Find(x => x.name.Equals("Object_" + objectNumbers[i])).gameObject;
            }


            // From here on, game refers to the holder, so pausing and winning hide the
            // instantiated holder.
            game = sceneHolder;


            var gameX = GameObject.Find("Game_X");

            
            // Game_X must exist in the scene. DestroyImmediate removes the level component within
            // this call, rather than at the end of the frame as Destroy would.
            DestroyImmediate(gameX.GetComponent<LevelXGameXBaseClass>());

            gameX.AddComponent<TutorialGame>();

            // TutorialGame.Start runs before its first Update rather than inside AddComponent, so
            // these references are already set when Start reads them.
            gameX.GetComponent<TutorialGame>().gameController = this;

            // Requires an object tagged Canvas with a child named HighScoreMenu. TutorialGame uses
            // that script when the round is won.
            gameX.GetComponent<TutorialGame>().highScoreScript =
                GameObject.FindGameObjectWithTag("Canvas").transform.Find("HighScoreMenu").GetComponent<HighScoreMenu>();
        }

        #endregion
        #region WaitForAnimation

        /// <summary>
        /// Polls layer 0 of the animator each frame until normalizedTime reaches 1, meaning the
        /// current state has played through once. It then hides the game and clears the combo,
        /// hints and music. ResumeGame cancels it if the player resumes first.
        /// </summary>
        public IEnumerator WaitForAnimation(Animator animator)
        {
            AnimatorStateInfo stateInfo;
            do
            {
                // Yielding before the first read gives the animator a frame to update after the
                // menu is shown.
                yield return null;
                stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            } while (stateInfo.normalizedTime < 1);

            game.SetActive(false);
            // Stops every coroutine on this behaviour, including this one and any pending
            // WaitForPauseMenuToClose. Coroutines running on TutorialGame are not affected.
            StopAllCoroutines();

            // Pausing forfeits the current combo and removes any active hint markers.
            ResetCombo();
            DisableHint();

           
            SoundManager.Instance.BackgroundMusicStop();
            SoundManager.Instance.BackgroundMenuMusicPlay();

            if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Stop();
            }
        }

        #endregion
        #endregion

        #region Methods

        #region Pause and resume methods

        /// <summary>
        /// Clears startGame and sets pauseOn so TutorialGame ignores input, shows the pause menu,
        /// and starts WaitForAnimation so the game is hidden once the menu animation completes.
        /// </summary>
        public void PauseGame()
        {
            SoundManager.Instance.BackgroundMusicStop();
            SoundManager.Instance.BackgroundMenuMusicPlay();

            SoundManager.Instance.SoundClickPlay();

            if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Stop();
            }

            menuManager.ShowMenu(menus.pauseMenu);

            menus.gamePlayMenu.SetActive(false);
            Variables.startGame = false;
            Variables.pauseOn = true;

            waitForAnimation = StartCoroutine(WaitForAnimation(menus.pauseMenu.GetComponent<Animator>()));
        }

        public void ResumeGame()
        {
            // Stopping the pending WaitForAnimation first keeps it from hiding the game after it
            // is reactivated below.
            if (waitForAnimation != null)
            {
                StopCoroutine(waitForAnimation);
            }

            menuManager.EnableObject(menus.gamePlayMenu);

            menuManager.CloseMenu(menus.pauseMenu);
            // startGame is not set here. WaitForPauseMenuToClose sets it only once the pause menu
            // is inactive, so a touch that ends while the menu is closing is not taken as a find.
            StartCoroutine(WaitForPauseMenuToClose());
            // The game may already be hidden if WaitForAnimation finished before the player
            // resumed.
            if (!game.activeSelf)
            {
                game.SetActive(true);
            }

            SoundManager.Instance.BackgroundMenuMusicStop();
            SoundManager.Instance.BackgroundMusicPlay();

            SoundManager.Instance.SoundClickPlay();

            if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
        }

        /// <summary>
        /// Checks once per frame until the pause menu object is deactivated, then re-enables play.
        /// If the menu never deactivates, play stays paused.
        /// </summary>
        private IEnumerator WaitForPauseMenuToClose()
        {
            do
            {
                yield return null;
            } while (menus.pauseMenu.activeSelf);

            Variables.startGame = true;
            Variables.pauseOn = false;
        }

        #endregion

        #region Score methods

        /// <summary>
        /// Multiplies pointsPerObject by the first active multiplier from 2x up to 6x, or by 1 when
        /// none is set. Example: with combo3x set and 10000 points per object, pointsSum grows by
        /// 30000.
        /// </summary>
        public void AddScore(int pointsPerObject)
        {
            if (combos.combo2x)
            {
                pointsSum += 2 * pointsPerObject;
            }
            else if (combos.combo3x)
            {
                pointsSum += 3 * pointsPerObject;
            }
            else if (combos.combo4x)
            {
                pointsSum += 4 * pointsPerObject;
            }
            else if (combos.combo5x)
            {
                pointsSum += 5 * pointsPerObject;
            }
            else if (combos.combo6x)
            {
                pointsSum += 6 * pointsPerObject;
            }
            else
            {
                pointsSum += pointsPerObject;
            }

            GeneralSettings.pointsSum = pointsSum;
        }

        #endregion

        #region Combo methods

        /// <summary>
        /// Refills the bar to 1 and raises the multiplier one level. A find while the bar is empty
        /// gives 2x, and a find while 2x is still draining (fill below 1) gives 3x, and so on up to
        /// 6x, where later finds only refill. A find while fill is exactly 1 matches no branch and
        /// changes nothing.
        /// </summary>
        public void FillCombo()
        {
            // Setting isCombo makes TutorialGame.Update call ComboByTime every frame.
            combos.isCombo = true;

            if (numberOfHiddenObjects > 0)
            {
                if (combos.comboFull.fillAmount == 0)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = true;
                }
                else if (combos.comboFull.fillAmount < 1 && combos.combo2x)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = false;
                    combos.combo3x = true;
                }
                else if (combos.comboFull.fillAmount < 1 && combos.combo3x)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = combos.combo3x = false;
                    combos.combo4x = true;
                }
                else if (combos.comboFull.fillAmount < 1 && combos.combo4x)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = combos.combo3x = combos.combo4x = false;
                    combos.combo5x = true;
                }
                else if (combos.comboFull.fillAmount < 1 && combos.combo5x)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
                    combos.combo6x = true;
                }
                else if (combos.comboFull.fillAmount < 1 && combos.combo6x)
                {
                    combos.comboFull.fillAmount = 1;
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
                    combos.combo6x = true;
                }
            }
        }

        /// <summary>
        /// Drains the bar by a third per second, so a full bar lasts about three seconds. When the
        /// bar reaches zero, every multiplier flag is cleared and the next find starts again at 2x.
        /// </summary>
        public void ComboByTime()
        {
            if (combos.combo2x)
            {
                #region 3/9 part of the combo fill

                // Time.deltaTime ties the drain to real time. At 60 fps, each frame removes about
                // 0.0056.
                combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;

                // Unity's Image clamps fillAmount to the range 0 to 1, so a drained bar reads
                // exactly 0, which is what FillCombo's == 0 test expects.
                if (combos.comboFull.fillAmount <= 0)
                {
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
                }

                #endregion
            }
            else if (combos.combo3x)
            {
                #region 3/9 part of the combo fill

                // Clears the lower levels so only the current multiplier stays set.
                combos.combo2x = false;
                combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;

                if (combos.comboFull.fillAmount <= 0)
                {
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
                }

                #endregion
            }
            else if (combos.combo4x)
            {
                #region 3/9 part of the combo fill

                combos.combo2x = combos.combo3x = false;
                combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;

                if (combos.comboFull.fillAmount <= 0)
                {
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
                }

                #endregion
            }
            else if (combos.combo5x)
            {
                #region 3/9 part of the combo fill

                combos.combo2x = combos.combo3x = combos.combo4x = false;
                combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;

                if (combos.comboFull.fillAmount <= 0)
                {
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
                }

                #endregion
            }
            else if (combos.combo6x)
            {
                #region 3/9 part of the combo fill

                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
                combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;

                if (combos.comboFull.fillAmount <= 0)
                {
                    combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
                }

                #endregion
            }
            else
            {
                // With no multiplier left, isCombo is cleared, so TutorialGame stops calling this
                // until the next find.
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.isCombo = false;
            }
        }

        /// <summary>
        /// isCombo is left as it is. If it is set, the next ComboByTime call clears it through the
        /// no-multiplier branch.
        /// </summary>
        public void ResetCombo()
        {
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
            combos.comboFull.fillAmount = 0;
        }

        #endregion

        #region Hint

        /// <summary>
        /// When no hint is showing, plays the -50 coin animation and reveals an object. It reveals
        /// the tutorial object while the tutorial is outside its DEFAULT phase or its Counter is
        /// zero, and otherwise the first still-clickable child of the HiddenObjects-tagged object.
        /// The combo is reset even when a hint is already on.
        /// </summary>
        public void Hint()
        {
            if (!hints.hintOn)
            { 
                hints.coinsForHintText.text = "-50";
                // Layer -1 lets Unity pick the layer holding the state, and time 0 restarts the
                // animation even if it is already playing.
                hints.lostCoinsAnimator.Play(HintTutorial.lostCoinsState, -1, 0f);
                if (firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases != Enums.TutorialPhases.DEFAULT
                    || firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().Counter == 0)
                {
                    HintTheObjectForTutorial();
                }
                else
                {

                    HintTheObject();

                }

            }

            

            ResetCombo();

            SoundManager.Instance.SoundClickPlay();
        }

     

        /// <summary>
        /// Counts hiddenObjectsInThisGame[1] as found for the player and awards no score or combo.
        /// Every pooled hint marker is placed on its AnimationHolder/Pivot, or on its transform
        /// when that child is missing. Its collider is disabled so it cannot be tapped, and the
        /// tutorial overlay switches from the main focus to the left and right focus elements.
        /// </summary>
        void HintTheObjectForTutorial()
        {
            if (hiddenObjectsInThisGame[1] != null)
            {
                var hintObjects = HintObjectPooler.instance.GetPooledObjects();
                // If the pool returns null, nothing changes and hintOn stays false, so the next
                // Hint call tries again.
                if (hintObjects == null)
                {
                    return;
                }

                hints.hintOn = true;

                Transform pivot = hiddenObjectsInThisGame[1].transform.Find("AnimationHolder/Pivot");

                for (var i = 0; i < hintObjects.Count; i++)
                {
                    hintObjects[i].transform.position = pivot != null ?  pivot.position : hiddenObjectsInThisGame[1].transform.position;
                    hintObjects[i].transform.rotation = hiddenObjectsInThisGame[1].transform.rotation;
                    hintObjects[i].SetActive(true);
                }

                // Counting the hinted object here lets TutorialGame.Win fire once the remaining
                // objects are found.
                numberOfHiddenObjects++;

                ftdElementsTutorial.scoreText.text = numberOfHiddenObjects.ToString();

                hiddenObjectsInThisGame[1].GetComponent<Collider2D>().enabled = false;

                firstOtherRunElements.tutorialFocusElementMenuMainScreen.SetActive(false);
                firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().blackBackgroundMain.SetActive(false);
                firstOtherRunElements.tutorialFocusElementMenuLeft.SetActive(true);
                firstOtherRunElements.tutorialFocusElementMenuRight.SetActive(true);

                firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().blackBackgroundLeft.SetActive(true);
                firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().blackBackgroundRight.SetActive(true);

                firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().PlayFocusAnimation(hiddenObjectsInThisGame[1].transform);
            }
        }

        /// <summary>
        /// An enabled collider marks an object not yet found, because both finds and hints disable
        /// it. This method hints the first such child and stops. A child without a Collider2D makes
        /// the check throw.
        /// </summary>
        void HintTheObject()
        {
            var hiddenObjectsParent = GameObject.FindGameObjectWithTag("HiddenObjects");

            if (hiddenObjectsParent != null)
            {
                int number = hiddenObjectsParent.transform.childCount;
                for (int i = 0; i < number; i++)
                {
                    if (hiddenObjectsParent.transform.GetChild(i).GetComponent<Collider2D>().enabled)
                    {
                        // The pool is queried only once a candidate exists. A null result abandons
                        // the hint with hintOn still false.
                        var hintObjects = HintObjectPooler.instance.GetPooledObjects();
                        if (hintObjects == null)
                        {
                            return;
                        }

                        hints.hintOn = true;

                        Transform pivot = hiddenObjectsParent.transform.GetChild(i).Find("AnimationHolder/Pivot");

                        for (var j = 0; j < hintObjects.Count; j++)
                        {
                            hintObjects[j].transform.position = pivot != null ?  pivot.position : hiddenObjectsParent.transform.GetChild(i).position;
                            hintObjects[j].transform.rotation =
                            hiddenObjectsParent.transform.GetChild(i).rotation;
                            hintObjects[j].SetActive(true);
                        }

                        numberOfHiddenObjects++;

                        ftdElementsTutorial.scoreText.text = numberOfHiddenObjects.ToString();

                        hiddenObjectsParent.transform.GetChild(i).GetComponent<Collider2D>().enabled = false;
                        // Limits the hint to one object per call.
                        break;
                    }
                }
            }
        }

        #endregion

        #region CheckWaiter
        public void StartWaitForCheckAnim()
        {
            StartCoroutine(WaitForCheckAnimationToEnd());
        }
        /// <summary>
        /// Waits for the end of the frame, then for the length of the left focus animator's current
        /// state plus 0.7 seconds. It then sets the tutorial to DEFAULT and reopens the tutorial
        /// menu with its black background. After that, Hint and WaitUntillCheckEnds take their
        /// non-tutorial branch unless Counter is zero.
        /// </summary>
        IEnumerator WaitForCheckAnimationToEnd()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(ftdElementsTutorial.tutorialFocusAnimatorLeft.GetCurrentAnimatorStateInfo(0).length);
            yield return new WaitForSeconds(0.7f);
            firstOtherRunElements.tutorialMenu.GetComponent<TutorialMenu>().TutorialPhases = Enums.TutorialPhases.DEFAULT;
            firstOtherRunElements.tutorialMenu.SetActive(true);
            firstOtherRunElements.tutorialMenu.transform.Find("BlackBackground").gameObject.SetActive(true);
            menuManager.ShowMenu(firstOtherRunElements.tutorialMenu);
        }
        #endregion
        #region DisableHint

        /// <summary>
        /// Clears hintOn and deactivates the objects tagged Hint. FindGameObjectsWithTag returns
        /// only active objects, so markers that are already hidden are left as they are.
        /// TutorialGame calls this after each find, and WaitForAnimation calls it once a pause
        /// completes.
        /// </summary>
        public void DisableHint()
        {
            hints.hintOn = false;

            GameObject[] hintObjects = GameObject.FindGameObjectsWithTag("Hint");

            if (hintObjects != null)
            {
                for (int i = 0; i < hintObjects.Length; i++)
                {
                    hintObjects[i].SetActive(false);
                }
                EnableBtnHint();
            }
        }

        void EnableBtnHint()
        {
            hints.btnHint.interactable = true;
        }
        void DisableBtnHint()
        {
            hints.btnHint.interactable = false;
        }

        #endregion

        #region Raycast

        /// <summary>
        /// Chooses the camera by screen half and then casts a zero-length ray, which returns the
        /// collider under that world point or null. Screen.width / 2 uses integer division.
        /// Example: on a 1920-pixel screen, x = 959 uses cameraLeft and x = 960 uses cameraRight.
        /// </summary>
        public Transform RaycastFunct2D(Vector3 v)
        {
            Vector2 world;

            
            if (v.x < Screen.width/2) {
                world = ftdElementsTutorial.cameraLeft.ScreenToWorldPoint(v);
            }
            else {
                world = ftdElementsTutorial.cameraRight.ScreenToWorldPoint(v);
            }

            var hit = Physics2D.Raycast(world, Vector2.zero);

            if (hit.collider != null)
            {
                return hit.transform;
            }

            return null;
        }
        #endregion
        #endregion

    }
