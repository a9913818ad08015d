/*
 * A level's play, on Game_X of each scene holder: taps on the pictures find the hidden objects
 * (score with the combo multiplier, check marks, sound), other taps are wrong answers, and when
 * every object is found the level is won and the results screen opens.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Start returns early and Update does nothing while gameController is unset. highScoreScript is
/// used only once the level is won.
/// </summary>
public class LevelXGameXBaseClass : MonoBehaviour
{
	public GameControllerBaseClass gameController;
	public HighScoreMenu highScoreScript;

	/// <summary>
	/// The amount passed to AddScore for each find.
	/// </summary>
	private const int pointsPerObject = 10000;
	/// <summary>
	/// Set once by SetWinParameters, so the win steps run once and later frames ignore taps.
	/// </summary>
	private bool isWon;

	// Taps on these (UI colliders) are neither finds nor wrong answers.
	private static readonly string[] ignoredNames = { "Buttons", "BuyCoins", "ButtonPause", "ButtonHint", "GameplayMenu" };

	void Start()
	{
		if (gameController == null)
			return;

		GameObject[] hiddenObjects = gameController.hiddenObjectsInThisGame;
		HelperClass.EnableCollidersOnScene(hiddenObjects);

		// Each object shows in one picture only: layer 8 or 9, one per camera.
		for (int i = 0; i < hiddenObjects.Length; i++)
		{
			// The int overload excludes the upper bound, so each object gets 8 or 9 with even
			// odds.
			int layer = Random.Range(8, 10);
			// This includes the object's own transform, so the whole hierarchy, root included,
			// moves to the chosen layer.
			Transform[] ts = hiddenObjects[i].transform.GetComponentsInChildren<Transform>();
			for (int k = 0; k < ts.Length; k++)
				ts[k].gameObject.layer = layer;
		}

		gameController.ftdElements.numberOfObjectsText.text = hiddenObjects.Length.ToString();
	}

	void Update()
	{
		if (!Variables.startGame || isWon || gameController == null)
			return;

		// Checked before the tap so that the win comes on the frame after the last find. With no
		// hidden objects, the level is won on the first frame of play.
		if (gameController.numberOfHiddenObjects >= gameController.hiddenObjectsInThisGame.Length)
		{
			SetWinParameters();
			return;
		}

		// Only a single finger being lifted counts, and not while panning or zooming, so drags and
		// pinches are not scored as wrong answers.
		if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			&& !Variables.isMovingZoomedImage && !Variables.isZooming)
		{
			FindHiddenObjects();
		}

		if (gameController.combos.isCombo)
			gameController.ComboByTime();
	}

	#region Find

	void FindHiddenObjects()
	{
		Transform result = gameController.RaycastFunct2D(Input.mousePosition);
		// A tap on the UI returns here, with no find and no penalty.
		if (result != null && System.Array.IndexOf(ignoredNames, result.name) >= 0)
			return;

		GameObject[] hiddenObjects = gameController.hiddenObjectsInThisGame;
		for (int i = 0; i < hiddenObjects.Length; i++)
		{
			Collider2D collider = hiddenObjects[i].GetComponent<Collider2D>();
			// ObjectFound disables the collider, so an object already found can't match again.
			if (result != null && result == hiddenObjects[i].transform && collider != null && collider.enabled)
			{
				ObjectFound(hiddenObjects[i], collider);
				return;
			}
		}

		// Any other tap, on empty picture or on a found object, counts as wrong.
		gameController.WrongAnswer();
	}

	void ObjectFound(GameObject hiddenObject, Collider2D collider)
	{
		// Runs before FillCombo, so the multiplier text shows the combo as it stood before this
		// find.
		SetBingo(hiddenObject);
		collider.enabled = false;

		gameController.numberOfHiddenObjects++;
		gameController.ftdElements.scoreText.text = gameController.numberOfHiddenObjects.ToString();
		gameController.AddScore(pointsPerObject);
		gameController.FillCombo();

		// The object's own AudioSource is preferred. The fallback goes through PlaySound, which
		// checks soundOnOff again.
		if (SoundManager.Instance.soundOnOff == 1)
		{
			AudioSource own = hiddenObject.GetComponentInChildren<AudioSource>();
			if (own != null)
				own.Play();
			else
				SoundManager.Instance.SoundCorrectPlay();
		}

		SpawnCheckImage(hiddenObject);
	}

	// Check marks on both pictures at the object's pivot.
	void SpawnCheckImage(GameObject item)
	{
		var hintObjects = HintObjectPooler.instance.GetPooledObjects();
		// With no pooled objects, the find still counts but shows no marks.
		if (hintObjects == null)
			return;

		// When the pivot child is missing, the object's own position is used.
		Transform pivot = item.transform.Find("AnimationHolder/Pivot");
		for (int i = 0; i < hintObjects.Count; i++)
		{
			hintObjects[i].transform.position = pivot != null ? pivot.position : item.transform.position;
			hintObjects[i].transform.rotation = item.transform.rotation;
			hintObjects[i].SetActive(true);
		}
	}

	// The bingo at the object, with the multiplier this find scores at.
	void SetBingo(GameObject hiddenObject)
	{
		Bingo bingos = gameController.bingos;
		Combos combos = gameController.combos;
		Transform pivot = hiddenObject.transform.Find("AnimationHolder/Pivot");

		// The tap's x picks the picture. On a 1080-wide screen, x = 400 < 540 puts the bingo on
		// canvasLeft.
		GameObject canvas = Input.mousePosition.x < Screen.width / 2 ? gameController.ftdElements.canvasLeft : gameController.ftdElements.canvasRight;
		bingos.bingo.transform.SetParent(canvas.transform);
		bingos.bingo.transform.position = pivot != null ? pivot.position : hiddenObject.transform.position;
		// SetParent keeps the world scale by default, so the scale is reset to the canvas's.
		bingos.bingo.transform.localScale = Vector3.one;
		// Normalized time 0 restarts the bingo animation even if it is still playing.
		bingos.bingoAnimator.Play(Bingo.bingoStateHash, -1, 0f);

		// The first set flag wins, in order from 2x to 6x; with none set, the text is X1.
		bingos.bingoMultiplierText.text = combos.combo2x ? "X2" : combos.combo3x ? "X3" : combos.combo4x ? "X4"
			: combos.combo5x ? "X5" : combos.combo6x ? "X6" : "X1";
	}

	#endregion

	#region Win

	void SetWinParameters()
	{
		isWon = true;
		Variables.startGame = false;
		gameController.ResetCombo();

		int level = GeneralSettings.currentLevel;
		GeneralSettings.coins += GeneralSettings.coinsAddedOnEndOfLevel;
		// For example, 30000 saved plus a 40000-point game gives 70000, which is past the third
		// threshold.
		GeneralSettings.points[level] += gameController.pointsSum;
		GeneralSettings.gameNumberInLevel[level]++;

		PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);
		// Keys use level + 1, so index 2 is saved as "pointsInLevel3", the key LoadSavedProgress
		// reads.
		PlayerPrefs.SetInt(GeneralSettings.pointsInLevelString + (level + 1), GeneralSettings.points[level]);
		PlayerPrefs.SetInt(GeneralSettings.gameNumberString + (level + 1), GeneralSettings.gameNumberInLevel[level]);
		// Saved at once, so the result is kept if the app is killed before quitting.
		PlayerPrefs.Save();

		StartCoroutine(CallFinishLevelHolder());
	}

	IEnumerator CallFinishLevelHolder()
	{
		// Scaled time: the results menu opens only after 1.1 s of game time.
		yield return new WaitForSeconds(1.1f);

		gameController.menuManager.ShowMenu(gameController.menus.highScoreMenu);
		gameController.menus.gamePlayMenu.SetActive(false);
		highScoreScript.FinishHolderInHighScoreMenu();

		Animator animator = gameController.menus.highScoreMenu.GetComponent<Animator>();
		AnimatorStateInfo stateInfo;
		// Yields once before reading, so the state read is the results menu's. The loop ends when
		// the current state's normalized time reaches 1.
		do
		{
			yield return null;
			stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		} while (stateInfo.normalizedTime < 1);

		// The game is hidden only after the results animation has finished.
		gameController.game.SetActive(false);
	}

	#endregion
}
