// Builders of the Level and Tutorial scenes and of the local bundles SceneHolderN.unity3d and Level 1/2.unity3d:
// only the objects, names, tags, wiring and clip events the scripts look up.
using UnityEngine;
using UnityEngine.UI;

static class LevelScenes
{
	/// <summary>
	/// World positions of hidden objects Object_1 to Object_5, indexed from 0. SceneHolder reads
	/// exactly five entries.
	/// </summary>
	static readonly Vector2[] objectPositions = { new Vector2(-2.5f, 2f), new Vector2(2f, 3f), new Vector2(-3f, -2.5f), new Vector2(1.5f, -1.5f), new Vector2(3f, -3.5f) };

	public static void Register()
	{
		StandIn.RegisterScene("Level", BuildLevel);
		StandIn.RegisterScene("Tutorial", BuildTutorial);
		// Bundles SceneHolder1 to SceneHolder30 all build the same prefab, and each load calls the
		// lambda for a fresh instance.
		for (int n = 1; n <= 30; n++)
			StandIn.RegisterBundle("SceneHolder" + n + ".unity3d", () => new Object[] { SceneHolder() });
		for (int n = 1; n <= 2; n++)
		{
			// level is captured per iteration, so "Level 2.unity3d" yields sprites named
			// level2_left and level2_right, in that order.
			string level = "level" + n;
			StandIn.RegisterBundle("Level " + n + ".unity3d", () => new Object[] { Picture(level + "_left"), Picture(level + "_right") });
		}
	}

	static Sprite Picture(string name)
	{
		// A 1×1 blank texture; only the sprite's name tells the two pictures apart.
		Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		s.name = name;
		return s;
	}

	// The SceneHolder prefab: two pictures and five hidden objects whose colliders the game switches on.
	static GameObject SceneHolder()
	{
		GameObject root = Build.Obj("SceneHolder");
		BundleImporter importer = root.AddComponent<BundleImporter>();
		Build.Obj<LevelXGameXBaseClass>("Game_X", root.transform);
		for (int i = 0; i < 2; i++)
			importer.spriteReferences.Add(new BundleImporter.SpritesReference { spriteRef = Build.Obj<SpriteRenderer>(i == 0 ? "PictureLeft" : "PictureRight", root.transform), bundleSpriteId = i });
		// The holder carries the HiddenObjects tag; the five objects are its children.
		Transform parent = Build.Obj("HiddenObjects", root.transform, true, "HiddenObjects").transform;
		importer.hiddenObjectsInThisGame = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject o = Build.Obj<HiddenObject>("Object_" + (i + 1), parent).gameObject;
			o.transform.position = objectPositions[i];
			// Each object gets a one-unit box collider that starts disabled, so show prints no tap
			// point for it until the collider is enabled.
			BoxCollider2D c = o.AddComponent<BoxCollider2D>();
			c.size = Vector2.one;
			c.enabled = false;
			// Each hidden object has an AnimationHolder child with a Pivot child of its own.
			Build.Obj("Pivot", Build.Obj("AnimationHolder", o.transform).transform);
			importer.hiddenObjectsInThisGame[i] = o;
		}
		return root;
	}

	// What both scenes share; built by Stage in an order that lets each Awake find what it reads.
	static Camera camLeft, camRight;
	/// <summary>
	/// These are reassigned by each Stage call, so they always refer to the scene built last.
	/// BuildLevel and BuildTutorial read them right after Stage.
	/// </summary>
	static GameObject canvasLeft, canvasRight, gameplay, bingo, pauseMenu;
	static Transform canvas;
	static MenuManager menuManager;
	static Text scoreText, numberText, coinsForHintText, bingoText;
	static Image comboFull;
	static Button btnHint;
	static Animator lostCoins;
	static HighScoreMenu highScore;

	static Camera Cam(string name, float x, string tag = null)
	{
		Camera c = Build.Obj<Camera>(name, null, true, tag);
		// Both cameras are orthographic with size 5 and sit at z -10. The left one fills the
		// screen's left half (x 0) and the right one its right half (x 0.5). A world point at the
		// origin seen by the left camera maps to 0.25 of the screen width.
		c.orthographic = true;
		c.orthographicSize = 5;
		c.rect = new Rect(x, 0, 0.5f, 1);
		c.transform.position = new Vector3(0, 0, -10);
		return c;
	}

	static GameObject CanvasObj(string name, Transform parent = null, string tag = null)
	{
		GameObject go = Build.Obj(name, parent, true, tag);
		go.AddComponent<Canvas>();
		return go;
	}

	static void Stage(bool gameplayActive)
	{
		// Only the left camera carries the MainCamera tag.
		camLeft = Cam("CameraLeft", 0, "MainCamera");
		camRight = Cam("CameraRight", 0.5f);
		canvasLeft = CanvasObj("CanvasLeft");
		canvasRight = CanvasObj("CanvasRight");
		canvas = CanvasObj("Canvas", null, "Canvas").transform;
		// The MenuManager sits on the Canvas object tagged Canvas, and its background holder with
		// a closed Background menu comes first.
		menuManager = canvas.gameObject.AddComponent<MenuManager>();
		menuManager.backgroundHolder = Build.Obj("BackgroundHolder", canvas);
		Build.Menu("Background", menuManager.backgroundHolder.transform);

		// The gameplay menu starts open only when asked: the tutorial passes true and the level
		// false.
		gameplay = Build.Menu("GameplayMenu", canvas, gameplayActive);
		Transform g = gameplay.transform;
		scoreText = Build.Obj<Text>("Score", g);
		// The score text starts at "0"; the other texts start empty.
		scoreText.text = "0";
		numberText = Build.Obj<Text>("NumberOfObjects", g);
		comboFull = Build.Obj<Image>("ComboFull", g);
		Build.Obj<Button>("ButtonPause", g);
		btnHint = Build.Obj<Button>("ButtonHint", g);
		// The lost-coins animator and the coins-for-hint text are children of the hint button.
		lostCoins = Build.Obj<Animator>("LostCoins", btnHint.transform);
		coinsForHintText = Build.Obj<Text>("CoinsForHint", btnHint.transform);
		bingo = Build.Obj<Animator>("Bingo", g).gameObject;
		bingoText = Build.Obj<Text>("BingoMultiplier", bingo.transform);

		// The pause menu starts inactive, since Build.Menu defaults to inactive.
		pauseMenu = Build.Menu("PauseMenu", canvas);
		pauseMenu.AddComponent<PauseMenu>();
		// The results screen is built last and hangs under the Canvas set above.
		highScore = Results();
	}

	// The results screen: each card's clip shows the next card, as the results animations do.
	static HighScoreMenu Results()
	{
		GameObject m = Build.Menu("HighScoreMenu", canvas);
		HighScoreMenu hs = m.AddComponent<HighScoreMenu>();
		// The continue button starts inactive until the last card's ShowContinueButton event.
		hs.btnContinue = Build.Obj<Button>("BtnContinue", m.transform, false).gameObject;
		// The cards run in a chain: HighScore, then PointsWon, CoinsReward, StarsInfo and
		// NextStars. Each card's clip calls the method that shows the next one at its default 1.5
		// s.
		hs.highScoreAnimHolder = Card<ShowPointsWonCardAnimEvent>("HighScoreAnimHolder", hs, "PlayPointsWon");
		Build.Obj<Text>("NewHighScore", hs.highScoreAnimHolder.transform).text = "New high score";
		hs.pointsWonAnimHolder = Card<ShowCoinsRewardAnimEvent>("PointsWonAnimHolder", hs, "PlayCoinsReward");
		hs.pointsWonText = Build.Obj<TextExtender>("PointsWon", hs.pointsWonAnimHolder.transform);
		hs.pointsToNextStarFinish = Build.Obj<TextExtender>("PointsToNextStar", hs.pointsWonAnimHolder.transform);
		hs.coinsRewardAnimHolder = Card<ShowStarsInfoAnimEvent>("CoinsRewardAnimHolder", hs, "PlayStarsInfo");
		hs.starsInfoAnimHolder = Card<FillingTheStarsAnimEvent>("StarsInfoAnimHolder", hs, "FillTheStars");
		Transform stars = hs.starsInfoAnimHolder.transform;
		hs.finishStars = Build.Obj<Image>("FinishStars", stars);
		Animation[] a = new Animation[5];
		for (int i = 0; i < 5; i++)
			a[i] = Build.Obj<Animation>("BigStar" + (i + 1), stars, false);
		hs.bigStars = new BigStars { finishBigStar1 = a[0].gameObject, finishBigStar2 = a[1].gameObject, finishBigStar3 = a[2].gameObject, finishBigStar4 = a[3].gameObject, finishBigStar5 = a[4].gameObject };
		hs.bigStarsAnims = new BigStarsAnimations { bigStar1AnimationHolder = a[0], bigStar2AnimationHolder = a[1], bigStar3AnimationHolder = a[2], bigStar4AnimationHolder = a[3], bigStar5AnimationHolder = a[4] };
		// The last card fires PlayStarParticles at 0.5 s and ShowContinueButton at 1 s on the same
		// animator. The second event is handled by the ShowContinueButtonAnimEvent added below.
		GameObject next = Card<ShowNextStarInfoAnimEvent>("NextStarsAnimHolder", hs, "PlayStarParticles", 0.5f);
		next.GetComponent<ShowNextStarInfoAnimEvent>().numberOfStars = Build.Obj<Text>("NumberOfStars", next.transform);
		next.AddComponent<ShowContinueButtonAnimEvent>().highScoreScript = hs;
		Build.Event(next, "", 1f, "ShowContinueButton");
		hs.nextStarsAnimHolder = next;
		return hs;
	}

	// An inactive card of the results screen with its clip-event script; its clip sends method when shown.
	static GameObject Card<T>(string name, HighScoreMenu hs, string method, float time = 1.5f) where T : MonoBehaviour
	{
		GameObject go = Build.Obj(name, hs.transform, false);
		T script = go.AddComponent<T>();
		// Every T used here must declare a public field named highScoreScript; otherwise GetField
		// returns null and this line fails.
		typeof(T).GetField("highScoreScript").SetValue(script, hs);
		// A card sound event at 0.1 s is added only when T has a public ShowFinishMenuCardSound
		// method, so it plays before the card's main event.
		if (typeof(T).GetMethod("ShowFinishMenuCardSound") != null)
			Build.Event(go, "", 0.1f, "ShowFinishMenuCardSound");
		Build.Event(go, "", time, method);
		return go;
	}

	// The pools of wrong-answer and check markers, with their prefabs.
	static void Poolers()
	{
		// The wrong-answer pool draws on the left canvas only, while the hint pool gets both
		// canvases. Each prefab is built through StandIn.Asset with its own tag.
		WrongAnswerObjectPooler w = Build.Obj<WrongAnswerObjectPooler>("WrongAnswerPooler");
		w.canvas = canvasLeft.GetComponent<Canvas>();
		w.pooledObject = StandIn.Asset(() => Build.Obj<DestroyWrongAnswer>("WrongAnswer", null, true, "WrongAnswer").gameObject);
		HintObjectPooler h = Build.Obj<HintObjectPooler>("HintPooler");
		h.canvasLeft = canvasLeft.GetComponent<Canvas>();
		h.canvasRight = canvasRight.GetComponent<Canvas>();
		h.pooledObject = StandIn.Asset(() => Build.Obj<DestroyHint>("Hint", null, true, "Hint").gameObject);
	}

	static void BuildLevel()
	{
		// The level's gameplay menu starts closed, waiting for the ready-go.
		Stage(false);
		// Open at load so that the game waits for the ready-go, which closes itself.
		GameObject ready = Build.Menu("HolderReady", canvas, true);
		ready.AddComponent<OpenAtLoad>();
		GameObject readyGo = Build.Obj<StartMenuAnimEvent>("ReadyGo", ready.transform).gameObject;
		// ReadyGo plays its sound at 0.1 s and hides at 2 s.
		Build.Event(readyGo, "", 0.1f, "StartAnimationSound");
		Build.Event(readyGo, "", 2f, "Hide");
		// The ready holder is the current menu at load.
		menuManager.CurrentMenu = ready.GetComponent<Menu>();

		GameObject inApp = Build.Menu("InAppMenu", canvas);
		inApp.AddComponent<SetInAppPricesToButtons>();
		GameObject video = Build.Menu("VideoForCoinsMenu", canvas);
		GameObject penalty = Build.Menu("PenaltyPauseMenu", canvas);
		PenaltyPauseMenu pp = penalty.AddComponent<PenaltyPauseMenu>();
		// The penalty continue button starts inactive, while the countdown text sits under the
		// Numbers object.
		pp.penaltyContinueButton = Build.Obj<Button>("PenaltyContinueButton", penalty.transform, false).gameObject;
		pp.numbers = Build.Obj("Numbers", penalty.transform);
		pp.timeForPenaltyText = Build.Obj<Text>("TimeForPenalty", pp.numbers.transform);
		// CharacterMenu is a plain inactive object here, with no Menu component.
		GameObject character = Build.Obj("CharacterMenu", canvas, false);
		Poolers();

		// Last: its Awake instantiates the SceneHolder and reads the menus above.
		GameControllerBaseClass gc = Build.Obj<GameControllerBaseClass>("GameController", null, true, "GameController");
		gc.menuManager = menuManager;
		// The controller's groups hold the shared objects from Stage: both cameras, both side
		// canvases and the score and object-count texts.
		gc.ftdElements = new FTDElements { scoreText = scoreText, numberOfObjectsText = numberText, cameraLeft = camLeft, cameraRight = camRight, canvasLeft = canvasLeft, canvasRight = canvasRight };
		gc.scripts = new Scripts { highScoreScript = highScore, penaltyPauseMenuScript = pp };
		gc.combos = new Combos { comboFull = comboFull };
		gc.menus = new Menus { gamePlayMenu = gameplay, highScoreMenu = highScore.gameObject, pauseMenu = pauseMenu, penaltyPauseMenu = penalty, holdReady = ready, character = character, videoForCoinsMenu = video, inAppMenu = inApp };
		gc.hints = new HintClass { btnHint = btnHint, lostCoinsAnimator = lostCoins };
		// The bingo animator is the one Stage put on the Bingo object.
		gc.bingos = new Bingo { bingo = bingo, bingoMultiplierText = bingoText, bingoAnimator = bingo.GetComponent<Animator>() };
	}

	static void BuildTutorial()
	{
		// First: TutorialMenu's OnEnable at load reads the hidden objects this Awake picks.
		GameControllerTutorial gc = Build.Obj<GameControllerTutorial>("GameController", null, true, "GameController");
		// The tutorial stages with the gameplay menu already open.
		Stage(true);
		// Each side canvas gets its own focus animator, and the main Canvas gets a third.
		Animator focusLeft = Focus("TutorialFocusLeft", canvasLeft.transform), focusRight = Focus("TutorialFocusRight", canvasRight.transform), focusMain = Focus("TutorialFocusMain", canvas);

		GameObject menu = Build.Menu("TutorialMenu", canvas, true);
		TutorialMenu tm = menu.AddComponent<TutorialMenu>();
		Transform t = menu.transform;
		tm.gameController = gc;
		tm.cameraLeft = camLeft;
		tm.cameraRight = camRight;
		tm.blackBackground = Build.Obj("BlackBackground", t);
		tm.frameText = Build.Obj<TextExtender>("FrameText", t);
		tm.skipText = Build.Obj("Skip", t);
		// TapToContinue and the three click blockers start inactive, while the three black
		// backgrounds start active.
		tm.TapToContinueText = Build.Obj("TapToContinue", t, false);
		tm.nextStepInTutorialButton = Build.Obj<Button>("NextStep", t);
		tm.tutorialFocusAnimatorLeft = focusLeft;
		tm.tutorialFocusAnimatorRight = focusRight;
		tm.tutorialFocusAnimatorMainScreen = focusMain;
		tm.clickBlockerMain = Build.Obj("ClickBlockerMain", canvas, false);
		tm.clickBlockerLeft = Build.Obj("ClickBlockerLeft", canvasLeft.transform, false);
		tm.clickBlockerRight = Build.Obj("ClickBlockerRight", canvasRight.transform, false);
		tm.blackBackgroundMain = Build.Obj("BlackBackgroundMain", canvas);
		tm.blackBackgroundLeft = Build.Obj("BlackBackgroundLeft", canvasLeft.transform);
		tm.blackBackgroundRight = Build.Obj("BlackBackgroundRight", canvasRight.transform);
		tm.tapHandAnimatorLeft = Hand("TapHandLeft", canvasLeft.transform);
		tm.tapHandAnimatorRight = Hand("TapHandRight", canvasRight.transform);
		tm.zoomHandAnimator = Hand("ZoomHand", canvas);
		tm.focusedHint = btnHint.transform;
		tm.centerTransform = Build.Obj("Center", canvas).transform;
		// The tutorial menu is open at load and is the current menu.
		menuManager.CurrentMenu = menu.GetComponent<Menu>();

		TutorialFocusScript focus = Build.Obj<TutorialFocusScript>("TutorialFocus");
		focus.gameObject.AddComponent<Animator>();
		// The focus object is a root with a 0.5-radius circle collider, so show lists it with a
		// tap point. Its tap hand starts inactive.
		focus.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
		focus.gameController = gc;
		focus.tapHandAnimator = Build.Obj<Animator>("TapHand", focus.transform, false);
		Poolers();

		gc.menuManager = menuManager;
		// Five object numbers, one for each of the five hidden objects in the SceneHolder prefab.
		gc.objectNumbers = new[] { "1", "2", "3", "4", "5" };
		gc.ftdElementsTutorial = new FTDElementsTutorial { scoreText = scoreText, numberOfObjectsText = numberText, cameraLeft = camLeft, cameraRight = camRight, canvasLeft = canvasLeft, canvasRight = canvasRight, tutorialFocusAnimatorLeft = focusLeft };
		gc.combos = new CombosTutorial { comboFull = comboFull };
		gc.menus = new MenusTutorial { gamePlayMenu = gameplay, highScoreMenu = highScore.gameObject, pauseMenu = pauseMenu };
		gc.hints = new HintTutorial { coinsForHintText = coinsForHintText, btnHint = btnHint, lostCoinsAnimator = lostCoins };
		gc.bingos = new BingoTutorial { bingo = bingo, bingoMultiplierText = bingoText, bingoAnimator = bingo.GetComponent<Animator>() };
		// The first-run group holds the tutorial menu and the objects of all three focus
		// animators.
		gc.firstOtherRunElements = new FirstOtherRunElements { tutorialMenu = menu, tutorialFocusElementMenuLeft = focusLeft.gameObject, tutorialFocusElementMenuRight = focusRight.gameObject, tutorialFocusElementMenuMainScreen = focusMain.gameObject };
	}

	// A focus cutout placed by viewport anchors.
	static Animator Focus(string name, Transform parent)
	{
		GameObject go = Build.Obj(name, parent);
		go.AddComponent<RectTransform>();
		return go.AddComponent<Animator>();
	}

	static Animator Hand(string name, Transform parent)
	{
		Animator a = Focus(name, parent);
		// A hand is a focus object deactivated right after it is built.
		a.gameObject.SetActive(false);
		return a;
	}
}

// Stands in for HolderReady's animator controller, whose IsOpen starts true.
class OpenAtLoad : MonoBehaviour
{
	/// <summary>
	/// Requires a Menu on the same object, so it is used only on objects built by Build.Menu.
	/// </summary>
	void Awake() => GetComponent<Menu>().IsOpen = true;
}
