/*
 * Runs one level of a split-screen hidden-object game. Awake loads and instantiates the level's
 * scene holder from an asset bundle, copies its hidden-object list, starts the music, and waits
 * for the intro menus before setting Variables.startGame. Each frame, Update runs a short window
 * in which misses add up; five misses inside it bring up a penalty pause, and Escape toggles
 * pause. Points are multiplied by the active combo level held in the Combos flags. Hints spend
 * coins to reveal the first object still clickable, or open the in-app menu when coins are short.
 * Pause, resume and the video handlers flip the shared static flags in Variables together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameControllerBaseClass : MonoBehaviour
{
   /// <summary>
   /// Running score, copied into GeneralSettings.pointsSum by AddScore and zeroed in Awake.
   /// </summary>
   [HideInInspector] public int pointsSum;
   /// <summary>
   /// Count of objects found. HintTheObject increments it and shows it in scoreText. FillCombo does
   /// nothing while it is 0.
   /// </summary>
   [HideInInspector] public int numberOfHiddenObjects;
   [HideInInspector] public float startGameTime;
   /// <summary>
   /// Seconds left in the miss window. WrongAnswer sets it to 2, and Update counts it down only
   /// while isWrongAnswer is true. When it reaches 0, the miss count is cleared.
   /// </summary>
   [HideInInspector] public float timerForWrongAnswers;
   protected bool isWrongAnswer;
   /// <summary>
   /// Reaching 5 while the window is open triggers PauseGameOnFiveWrongAnswers.
   /// </summary>
   [HideInInspector] public int numberOfWrongAnswers;

   public MenuManager menuManager;
   public GameObject game;
   public FTDElements ftdElements;
   public Scripts scripts;
   public Combos combos;
   public Menus menus;
   public HintClass hints;
   public Bingo bingos;

   /// <summary>
   /// Found by tag in Awake. If it is null, StartDownloadingNextLevel skips the download.
   /// </summary>
   GameObject assetController;
   /// <summary>
   /// Handle kept by PauseGame so that ResumeGame can stop the pending hide of the game object
   /// before it fires.
   /// </summary>
   Coroutine waitForAnimation;

   /// <summary>
   /// Filled by SceneHolderSetUp from the bundle's BundleImporter. HintTheObject scans it in index
   /// order.
   /// </summary>
   public GameObject[] hiddenObjectsInThisGame;

   #region Unity Methods
   /// <summary>
   /// SceneHolderSetUp must run first, because it replaces `game` with the new scene holder that
   /// the activeSelf check below then tests.
   /// </summary>
   protected virtual void Awake()
   {
      SceneHolderSetUp();
      assetController = GameObject.FindGameObjectWithTag("AssetsController");

      // Stores the current level index so the level can be restored on the next launch.
      PlayerPrefs.SetInt(GeneralSettings.levelString, GeneralSettings.currentLevel);
      PlayerPrefs.Save();

      startGameTime = 1.25f;
      // The chained assignment zeroes the static score, the instance score and the found-object
      // count.
      GeneralSettings.pointsSum = pointsSum = numberOfHiddenObjects = 0;

      if (game.activeSelf == false)
         game.SetActive(true);

      SoundManager.Instance.BackgroundMenuMusicStop();
      SoundManager.Instance.BackgroundMusicPlay();
      // The level's own AudioSource starts only when musicOnOff equals 1.
      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
      }

      StartDownloadingNextLevel();
      StartCoroutine(StartGameWrapper(startGameTime));
   }

   /// <summary>
   /// Passing true to Unload also destroys objects loaded from the previous bundle. The new bundle
   /// is read from the player's assets with a jar:file path, numbered one above the level index:
   /// currentLevel 0 loads SceneHolder1.unity3d. The first GameObject asset whose name contains
   /// "SceneHolder" is then instantiated at the origin.
   /// </summary>
   public void SceneHolderSetUp()
   {
      // Destroy previous Scene asset bundle....
      if (AssetsController.Instance.bundleForSceneHolders != null)
         AssetsController.Instance.bundleForSceneHolders.Unload(true);

      AssetsController.Instance.bundleForSceneHolders = AssetBundle.LoadFromFile("jar:file://" + Application.dataPath + "!/assets/" +
                                                                                "SceneHolder" + (GeneralSettings.currentLevel + 1) + ".unity3d");
      GameObject toInstantiate = AssetsController.Instance.bundleForSceneHolders.LoadAllAssets<GameObject>().ToList()
         .Find(x => x.name.Contains("SceneHolder"));

      GameObject sceneHolder = Instantiate(toInstantiate, Vector3.zero, Quaternion.identity);

      GameObject[] bundlesHiddenObjects = sceneHolder.GetComponent<BundleImporter>().hiddenObjectsInThisGame;
      // A new array is filled element by element, so resizing or reassigning it here leaves the
      // BundleImporter's own array untouched.
      hiddenObjectsInThisGame = new GameObject[bundlesHiddenObjects.Length];

      for (int i = 0; i < bundlesHiddenObjects.Length; i++)
      {
         hiddenObjectsInThisGame[i] = bundlesHiddenObjects[i];
      }

      game = sceneHolder;

      // Game_X is found by name after instantiation. It is given a back-reference to this
      // controller and the HighScoreMenu under the object tagged Canvas.
      GameObject Game_X = GameObject.Find("Game_X");
      Game_X.GetComponent<LevelXGameXBaseClass>().gameController = this;
      Game_X.GetComponent<LevelXGameXBaseClass>().highScoreScript =
         GameObject.FindGameObjectWithTag("Canvas").transform.Find("HighScoreMenu").GetComponent<HighScoreMenu>();
   }

   /// <summary>
   /// Asks for the bundle one level ahead, using the same +1 numbering as SceneHolderSetUp. For
   /// example, currentLevel 0 gives nextLevel 1 and no request, while currentLevel 1 requests scene
   /// 3. The request is made only when Variables.isInternetOn is set and assetController was found.
   /// </summary>
   private void StartDownloadingNextLevel()
   {
      int nextLevel = GeneralSettings.currentLevel + 1;
      if (nextLevel >= 2)          // Because 0-xml 1. scene, 1-xml 2. scene ...
      {
         if (Variables.isInternetOn && assetController != null)
            StartCoroutine(assetController.GetComponent<AssetsController>().CheckAsset(false, Enums.TypeOfFilesForDownload.SCENE, nextLevel + 1));
      }
   }

   /// <summary>
   /// Polls once per frame until the character screen is inactive and the holdReady menu is closed.
   /// Only then does gameplay start and the combo state get cleared, so misses and timers cannot
   /// run behind the intro menus.
   /// </summary>
   protected IEnumerator StartGameWrapper(float startGameTime)
   {
      while (menus.character.activeSelf || menus.holdReady.GetComponent<Menu>().IsOpen)
      {
         yield return null;
      }

      HelperClass.AdjustThaiLanguageForAllTextComponents();
      menuManager.ShowMenu(menus.gamePlayMenu);

      Variables.startGame = true;

      combos.comboFull.fillAmount = 0;
      combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
   }

   /// <summary>
   /// The miss window is active only while startGame is true. When no miss is pending, the timer
   /// sits at 0 and the reset branch simply re-zeroes the values each frame.
   /// </summary>
   private void Update()
   {
      if (Variables.startGame)
      {
         if (isWrongAnswer)
            timerForWrongAnswers -= Time.deltaTime;

         if (timerForWrongAnswers <= 0)
         {
            timerForWrongAnswers = 0;
            numberOfWrongAnswers = 0;
            isWrongAnswer = false;
         }

         // Checked every frame after the timer update, so a fifth miss pauses the game on the
         // frame it happens.
         PauseGameOnFiveWrongAnswers();
      }

      // Escape is read even while paused, which lets the same key resume the game. It is ignored
      // while the character screen is anywhere active in the hierarchy.
      if (Input.GetKeyUp(KeyCode.Escape))
      {
         if (menus.character.activeInHierarchy == false)
            PauseGameOnBackspace();
      }
	}

   /// <summary>
   /// Outside the in-app menu, Escape toggles the game: playing pauses it and paused resumes it,
   /// and with neither flag set it does nothing. On the in-app menu, it opens videoForCoinsMenu
   /// through the MenuManager on that menu's parent canvas instead.
   /// </summary>
   private void PauseGameOnBackspace()
   {
      if (menuManager.CurrentMenu.name != "InAppMenu")
      {
         if (Variables.startGame)
            PauseGame();
         else if (Variables.pauseOn)
            ResumeGame();
      }
      else if (menuManager.CurrentMenu.name == "InAppMenu")
      {
         Canvas canvas = menus.videoForCoinsMenu.transform.parent.GetComponent<Canvas>();
         canvas.GetComponent<MenuManager>().ShowMenu(menus.videoForCoinsMenu);
      }
   }

   #endregion Unity Methods

   #region Main Methods

   /// <summary>
   /// Waits at least one frame, then waits until layer 0's normalizedTime reaches 1, meaning one
   /// full play of the current state. It then hides the game, stops every coroutine on this
   /// component, and clears the combo.
   /// </summary>
   public IEnumerator WaitForAnimation(Animator animator)
   {
      AnimatorStateInfo state;

      do
      {
         yield return null;
         state = animator.GetCurrentAnimatorStateInfo(0);
      } while (state.normalizedTime < 1.0f);

      game.SetActive(false);
      StopAllCoroutines();

      ResetCombo();
   }

   /// <summary>
   /// Swaps to menu music, shows the pause menu, and clears startGame so Update stops counting
   /// misses. The started coroutine hides the game once the pause menu's animation finishes.
   /// </summary>
   public void PauseGame()
   {
      SoundManager.Instance.BackgroundMusicStop();
      SoundManager.Instance.BackgroundMenuMusicPlay();
      SoundManager.Instance.SoundClickPlay();

      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Stop();
      }

      menuManager.ShowMenu(menus.pauseMenu);
      menus.gamePlayMenu.SetActive(false);

      Variables.startGame = false;
      Variables.pauseOn = true;

      waitForAnimation = StartCoroutine(WaitForAnimation(menus.pauseMenu.GetComponent<Animator>()));
   }

   /// <summary>
   /// Stopping waitForAnimation first keeps a pause that is still animating from hiding the game
   /// after resuming. startGame is deliberately not set here; WaitForPauseMenuToClose sets it
   /// later.
   /// </summary>
   public void ResumeGame()
   {
      if (waitForAnimation != null)
         StopCoroutine(waitForAnimation);

      SoundManager.Instance.BackgroundMenuMusicStop();
      SoundManager.Instance.BackgroundMusicPlay();
      SoundManager.Instance.SoundClickPlay();

      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
      }

      menuManager.ShowMenu(menus.gamePlayMenu);

      StartCoroutine(WaitForPauseMenuToClose());

      if (game.activeSelf == false)
         game.SetActive(true);
   }

   /// <summary>
   /// Gameplay restarts only after both the pause menu and the penalty menu are inactive, so
   /// nothing counts during their closing animations.
   /// </summary>
   protected IEnumerator WaitForPauseMenuToClose()
   {
      do
      {
         yield return null;
      } while (menus.pauseMenu.activeSelf || menus.penaltyPauseMenu.activeSelf);

      Variables.startGame = true;
      Variables.pauseOn = false;
   }

   /// <summary>
   /// Uses the first combo flag that is set, from 2x up to 6x. For example, with combo3x set and 10
   /// points per object, the score grows by 30. With no flag set, the base points are added.
   /// </summary>
   public void AddScore(int pointsPerObject)
   {
      if (combos.combo2x)
         pointsSum += 2 * pointsPerObject;
      else if (combos.combo3x)
         pointsSum += 3 * pointsPerObject;
      else if (combos.combo4x)
         pointsSum += 4 * pointsPerObject;
      else if (combos.combo5x)
         pointsSum += 5 * pointsPerObject;
      else if (combos.combo6x)
         pointsSum += 6 * pointsPerObject;
      else
         pointsSum += pointsPerObject;

      GeneralSettings.pointsSum = pointsSum;
   }

   /// <summary>
   /// Each call made after the bar has started draining (fill below 1) raises the multiplier one
   /// step and refills the bar. For example, an empty bar starts 2x, and a call at fill 0.6 with 2x
   /// moves to 3x. At 6x the level stays at 6x and only the bar refills. A call while the fill is
   /// exactly 1 matches no branch.
   /// </summary>
   public void FillCombo()
   {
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
   /// Drains the bar by one third per second, so a full bar empties in 3 seconds and clears every
   /// multiplier. At 60 fps, each frame removes about 0.0056. Each branch also clears the lower
   /// flags so that only one stays set. With no multiplier active, isCombo is cleared.
   /// </summary>
   public void ComboByTime()
   {
      if (combos.combo2x)
      {
         combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;
         if (combos.comboFull.fillAmount <= 0)
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      }
      else if (combos.combo3x)
      {
         combos.combo2x = false;
         combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;
         if (combos.comboFull.fillAmount <= 0)
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      }
      else if (combos.combo4x)
      {
         combos.combo2x = combos.combo3x = false;
         combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;
         if (combos.comboFull.fillAmount <= 0)
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      }
      else if (combos.combo5x)
      {
         combos.combo2x = combos.combo3x = combos.combo4x = false;
         combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;
         if (combos.comboFull.fillAmount <= 0)
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      }
      else if (combos.combo6x)
      {
         combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
         combos.comboFull.fillAmount -= (1f / 3) * Time.deltaTime;
         if (combos.comboFull.fillAmount <= 0)
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      }
      else
         combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.isCombo = false;
   }

   // Method is called when Player misses some object.
   public void WrongAnswer()
   {
      // Every miss resets the window to 2 seconds, so five misses, each within 2 seconds of the
      // previous one, trigger the penalty.
      isWrongAnswer = true;
      timerForWrongAnswers = 2.0f;

      if (timerForWrongAnswers >= 0)
         numberOfWrongAnswers++;

      // If the pool has no free marker, the miss still counts, but no marker, sound or combo reset
      // happens.
      GameObject go = WrongAnswerObjectPooler.instance.GetPooledObject();
      if (go == null)
         return;

      Ray ray;
      Vector3 v3 = Input.mousePosition;
      // The screen is split at half its width. For example, at a width of 1080, x 300 uses the
      // left camera and canvas. The marker is placed at the ray origin's x and y with z fixed at
      // 20.
      if (v3.x < Screen.width / 2)
      {
         ray = ftdElements.cameraLeft.ScreenPointToRay(v3);
         go.transform.SetParent(ftdElements.canvasLeft.transform);
      }
      else
      {
         ray = ftdElements.cameraRight.ScreenPointToRay(v3);
         go.transform.SetParent(ftdElements.canvasRight.transform);
      }

      go.transform.position = new Vector3(ray.origin.x, ray.origin.y, 20);
      go.transform.rotation = this.transform.rotation;
      go.transform.localScale = Vector3.one;
      go.SetActive(true);

      SoundManager.Instance.SoundWrongPlay();

      ResetCombo();
   }

   /// <summary>
   /// Runs only when misses have been counted. FindGameObjectsWithTag returns only active objects,
   /// so only the visible miss markers are hidden.
   /// </summary>
   public void ResetWrongAnswers()
   {
      if (numberOfWrongAnswers > 0)
      {
         numberOfWrongAnswers = 0;
         timerForWrongAnswers = 0;
         isWrongAnswer = false;
         
         GameObject[] restore = GameObject.FindGameObjectsWithTag("WrongAnswer");
         if (restore != null)
         {
            for (int i = 0; i < restore.Length; i++)
               restore[i].SetActive(false);
         }
      }
   }

   /// <summary>
   /// The count is cleared before pausing so the check does not fire again on the next frame.
   /// PauseGame shows the normal pause menu, which is then replaced by penaltyPauseMenu.
   /// WaitForPauseMenuToClose waits on both menus.
   /// </summary>
   public void PauseGameOnFiveWrongAnswers()
   {
      if (numberOfWrongAnswers >= 5)
      {
         numberOfWrongAnswers = 0;
         timerForWrongAnswers = 0;
         isWrongAnswer = false;

         PauseGame();

        
         if (menus.pauseMenu.activeSelf)
            menus.pauseMenu.SetActive(false);

         menuManager.ShowMenu(menus.penaltyPauseMenu);
         menus.gamePlayMenu.SetActive(false);
      }
   }

   public void ResetCombo()
   {
      combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
      combos.comboFull.fillAmount = 0;
   }

   /// <summary>
   /// Works only while no hint is showing. Coins are deducted and saved before the reveal. The
   /// combo reset and click sound run on every call, including when a hint is already on.
   /// </summary>
   public void Hint()
   {
      GeneralSettings.isInAppBought = false;

      if (hints.hintOn == false)
      {
         if (GeneralSettings.coins >= GeneralSettings.coinsForHint)
         {
            GeneralSettings.coins -= GeneralSettings.coinsForHint;
            PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);

            hints.lostCoinsAnimator.Play(HintClass.lostCoinsState, -1, 0);
            HintTheObject();

            // The daily hint count restarts at 1 whenever the stored day-of-month differs from
            // today's. Otherwise SendHintEvent increments the stored count. Only the day number is
            // compared, not the month.
            int dayInMonth = PlayerPrefs.GetInt("dayInMonth", 0);
            if (dayInMonth != System.DateTime.Now.Day)
            {
               PlayerPrefs.SetInt("dayInMonth", System.DateTime.Now.Day);
               PlayerPrefs.SetInt(GeneralSettings.hintsString, 1);
            }
            else
            {
               PlayerPrefs.SetInt(GeneralSettings.hintsString, SendHintEvent(PlayerPrefs.GetInt(GeneralSettings.hintsString, 1)));
            }
            PlayerPrefs.Save();
         }
         else
            BuyCoins();
      }

      ResetCombo();
      SoundManager.Instance.SoundClickPlay();
   }

   /// <summary>
   /// Returns the count plus one, and tells the Android activity when the new value is 10, 20, 30
   /// or 50. For example, a stored 9 becomes 10 and sends the event. Exceptions are only logged, so
   /// the caller still saves the incremented count.
   /// </summary>
   public int SendHintEvent(int hints)
   {
      hints++;
      if (hints == 10 || hints == 20 || hints == 30 || hints == 50)
      {
         try
         {
            AndroidNativeFunctions.currentActivity.Call("SendHintEvent", hints);
         }
         catch (System.Exception e)
         {
            UnityEngine.Debug.Log("Error Contacting Android for Hint Event!, e.Message: " + e.Message);
         }
      }
      return hints;
   }

   /// <summary>
   /// An object whose Collider2D is still enabled counts as not yet found. Every pooled hint effect
   /// is moved to its AnimationHolder/Pivot child if present, otherwise to the object itself. The
   /// object then counts as found and its collider is disabled, so it can be neither clicked nor
   /// hinted again. The break limits each hint to one object. If the pool returns null, the method
   /// returns after the coins were already deducted.
   /// </summary>
   private void HintTheObject()
   {
      for (int i = 0, l = hiddenObjectsInThisGame.Length; i < l; i++)
      {
         if (hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled)
         {
            List<GameObject> go = HintObjectPooler.instance.GetPooledObjects();
            if (go == null)
               return;

            hints.hintOn = false;

            Transform toInstantiateObjectProjectile = hiddenObjectsInThisGame[i].transform.Find("AnimationHolder/Pivot");

            for (int j = 0; j < go.Count; j++)
            {
               go[j].transform.position = (toInstantiateObjectProjectile != null) ? toInstantiateObjectProjectile.position : hiddenObjectsInThisGame[i].transform.position;
               go[j].transform.rotation = hiddenObjectsInThisGame[i].transform.rotation;
               go[j].SetActive(true);
            }

            numberOfHiddenObjects++;
            ftdElements.scoreText.text = numberOfHiddenObjects.ToString();
            hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = false;
            break;
         }
      }
   }

   private void EnableBtnHint()
   {
      hints.btnHint.interactable = true;
   }
   
   private void DisableBtnHint()
   {
      hints.btnHint.interactable = false;
   }

   /// <summary>
   /// Pauses play and shows the in-app menu. The game object is hidden by DisableGameXObject, which
   /// waits on the videoForCoinsMenu animator rather than the in-app menu's.
   /// </summary>
   private void BuyCoins()      // A.k.a VIDEO_FOR_COINS
   {
      menuManager.ShowMenu(menus.inAppMenu);

      Variables.startGame = false;
      Variables.pauseOn = true;

      StartCoroutine("DisableGameXObject");
      ResetCombo();

      SoundManager.Instance.BackgroundMusicStop();
      SoundManager.Instance.BackgroundMenuMusicPlay();
      SoundManager.Instance.SoundClickPlay();

      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Stop();
      }
   }

   /// <summary>
   /// Waits at least one frame, then until layer 0 of videoForCoinsMenu has played through once,
   /// then hides the game.
   /// </summary>
   private IEnumerator DisableGameXObject()
   {
      AnimatorStateInfo info;
      do
      {
         yield return null;
         info = menus.videoForCoinsMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
      } while (info.normalizedTime < 1.0f);

      game.SetActive(false);
   }

   /// <summary>
   /// Restores play immediately, without waiting for any menu animation. It reports event 2 when
   /// called from the in-app menu and event 0 otherwise.
   /// </summary>
   public void VideoForCoinsYes(bool isInApp)
   {
      BannerAndInterstital.Instance.ShowVideo();
      SoundManager.Instance.BackgroundMenuMusicStop();
      SoundManager.Instance.BackgroundMusicPlay();

      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
      }

      SoundManager.Instance.SoundClickPlay();

      Variables.startGame = true;
      Variables.pauseOn = false;

      if (game.activeSelf == false)
         game.SetActive(true);

      menuManager.ShowMenu(menus.gamePlayMenu);

      // NEW - Publisher - Video for Coins clicks YES
      if (!isInApp)
         SendVideoEvent(0);
      else        // In-app menu is closed. - Video for Coins clicks YES
         SendVideoEvent(2);
   }

   /// <summary>
   /// Restores play in the same way as VideoForCoinsYes, without showing a video, and reports event
   /// 1.
   /// </summary>
   public void VideoForCoinsNo()
   {
      SoundManager.Instance.BackgroundMenuMusicStop();
      SoundManager.Instance.BackgroundMusicPlay();

      if (SoundManager.Instance.musicOnOff == 1)
      {
         if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
      }

      SoundManager.Instance.SoundClickPlay();

      Variables.startGame = true;
      Variables.pauseOn = false;

      if (game.activeSelf == false)
         game.SetActive(true);

      menuManager.ShowMenu(menus.gamePlayMenu);

      // NEW - Publisher - Video for Coins clicks NO
      SendVideoEvent(1);
   }
   
   // NEW - Publisher - BackButton on Orientation Menu
   public void BackButton()
   {
      SendVideoEvent(3);
   }

   // NEW - Publisher - Video Events
   // yesNoWatchBack: 0 - YES; 1 - NO; 2 - WATCH COINS; 3 - BACK
   public void SendVideoEvent(int yesNoWatchBack)
   {
      // Any failure of the native call is logged and swallowed, so the calling handlers always
      // finish.
      try
      {
         AndroidNativeFunctions.currentActivity.Call("SendVideoEvent", yesNoWatchBack);
      }
      catch (System.Exception e)
      {
         UnityEngine.Debug.Log("Error Contacting Android for Video Event!, e.Message: " + e.Message);
      }
   }

   /// <summary>
   /// This is Raycast for the 3 or 2.5 - D object.
   /// </summary>
   /// <returns>Return the "Transform" of the clicked object.</returns>
   /// <param name="v">This is the Vector3 of the clicked point.</param>
   public Transform RaycastFunct2D(Vector3 v)
   {
      // Picks the camera by screen half in the same way as WrongAnswer, then casts a zero-length
      // ray at the world point, which hits the collider under that point. It returns that
      // collider's transform, or null when nothing is hit. Disabled colliders are not hit.
      Vector2 v2;

      if (v.x < Screen.width / 2)
         v2 = ftdElements.cameraLeft.ScreenToWorldPoint(v);
      else
         v2 = ftdElements.cameraRight.ScreenToWorldPoint(v);

      RaycastHit2D hit = Physics2D.Raycast(v2, Vector2.zero);
      if (hit.collider != null)
      {
         return hit.transform;
      }

      return null;
   }

   #endregion Main Methods
}
