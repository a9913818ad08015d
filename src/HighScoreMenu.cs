/*
 * Shows the end-of-stage result screen. On first activation it switches to the finish music and
 * restores the star bar from the level's saved fill, lighting each big star already earned.
 * FinishHolderInHighScoreMenu clears the pause and game flags and compares the run total with the
 * level's best score, then shows either the high-score animation or the points card.
 * FillStarsInStarsInfoCard sets a shared flag that makes Update animate the bar toward the level's
 * current points, lighting stars and recording how many were won. ContinueBtn saves the level's
 * values to PlayerPrefs, may show an interstitial, and loads the loading scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 스테이지 결과 창 (별, 포인트 획득)
public class HighScoreMenu : MonoBehaviour {

  // 큰 별
	public BigStars bigStars;

  // 큰 별들의 애니메이션
	public BigStarsAnimations bigStarsAnims;

  // Fill Amount 로 별을 채울 때 쓰이는 수치
	public Image finishStars;

  // "pointswon" 문구
	public TextExtender pointsWonText;

  // "pointstonextstar" 문구
	public TextExtender pointsToNextStarFinish;

  // 계속(버튼)
	public GameObject btnContinue;

  // 하이스코어 애니메이션
	public GameObject highScoreAnimHolder;

  // "pointswon" 애니메이션
	public GameObject pointsWonAnimHolder;

  // 획득한 코인 애니메이션
	public GameObject coinsRewardAnimHolder;

  // 별 정보 애니메이션
	public GameObject starsInfoAnimHolder;

  // 다음 별 안내 애니메이션
	public GameObject nextStarsAnimHolder;

  // 다음 별을 채우기 위한 FillAmount
	private float newFillAmount;

  // 다음 별 안내를 호출했는지 여부
	private bool invokeNextStar;

  // 전면 광고 확인 여부
	private bool isInterstitialFired;

  // "ShowNextStarInfo" 문자열
	private static readonly string showNextStarInfoString = "ShowNextStarInfo";

	#region ------------------ Basic -------------------

  // 초기 설정
  private void Awake() {
    // Both flags start false, so each result screen instance can schedule the next-star hint once
    // and count the interstitial once.
    invokeNextStar = isInterstitialFired = false;
  }

	void Start() {
		// The coroutine receives this component's own GameObject and polls its active state.
		StartCoroutine(HighScoreMenuStart(gameObject));
	}

  // 스테이지 결과 창 상황 설정
	IEnumerator HighScoreMenuStart(GameObject highScoreMenu) {
		// Polls once per frame until the object itself is active. activeSelf ignores parents, so
		// an inactive parent does not hold this loop.
		while( !highScoreMenu.activeSelf ) { yield return null; } //Wait

		// Stops both background tracks before the finish music starts.
		SoundManager.Instance.BackgroundMusicStop();
		SoundManager.Instance.BackgroundMenuMusicStop();
		SoundManager.Instance.FinishMenuMusicPlay();

		// Cleared so Update does not start the fill animation until FillStarsInStarsInfoCard sets
		// the flag again.
		Variables.starsInfoInHighScoreOn = false;

		// 별의 채워지는 양을 FillAmount 로 조절
		finishStars.fillAmount = GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel];

    // 큰 별들의 오브젝트를 켜줌
		if( finishStars.fillAmount >= 0.2f ) {
			// Each star covers 0.2 of the bar, so a saved fill of 0.5 pre-lights stars 1 and 2.
			// Stars turned on here are not replayed, because the animation checks
			// activeInHierarchy before lighting a star.
			bigStars.finishBigStar1.SetActive(true);
		}
		if( finishStars.fillAmount >= 0.4f ) {
			bigStars.finishBigStar2.SetActive(true);
		}
		if( finishStars.fillAmount >= 0.6f ) {
			bigStars.finishBigStar3.SetActive(true);
		}
		if( finishStars.fillAmount >= 0.8f ) {
			bigStars.finishBigStar4.SetActive(true);
		}
		if( finishStars.fillAmount >= 1.0f ) {
			bigStars.finishBigStar5.SetActive(true);
		}
	}

  // 별 채우기가 켜져 있으면 별을 채움
	void Update() {
		// The shared flag is the only switch for the animation. FillStarsInFinishMenu runs every
		// frame while it is true, including after the target fill has been reached.
		if( Variables.starsInfoInHighScoreOn ) {
			FillStarsInFinishMenu();
		}
	}

	#endregion

/*==================ORDINARY==================*/
  // 스테이지 결과 창을 정상적으로 활성화 해주고 최고 점수와 현재 스테이지 점수 판단
	public void FinishHolderInHighScoreMenu() {
		// Clears the pause and game-running flags before the result is judged.
		Variables.penaltyPauseOn 	= false;
		Variables.pauseOn 			= false;
		Variables.startGame 		= false;

		// Keeps the star fill stopped until the star-info step turns it on.
		Variables.starsInfoInHighScoreOn = false;

		CheckHighScore();
	}

  // 최고 점수가 갱신되었는지 판단
	void CheckHighScore() {
    // 최고 점수가 갱신 되었다면
		if( GeneralSettings.pointsSum > GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel] ) {
			// Only a strictly greater total counts as a record, so matching the best score takes
			// the else branch. When a record is set, this method does not show the points card
			// itself.
			highScoreAnimHolder.SetActive(true);  // 최고 기록 애니메이션을 On

			// 최고 점수 갱신
			GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel] = GeneralSettings.pointsSum;
		} else {
			// 최고 점수가 갱신 되지 못했다면 - 획득한 포인트 텍스트 표시
			highScoreAnimHolder.SetActive(false);
			ShowPointsWonCard();
		}

		SoundManager.Instance.SoundPeopleInFinishMenu();
	}

  // 획득한 포인트 텍스트 표시
	public void ShowPointsWonCard() {
    // 획득한 포인트 표시
    if( GeneralSettings.pointsSum == 0 ) {
			// The custom format "##,#" renders zero as an empty string, so zero is written out as
			// "0" explicitly.
			pointsWonText.TextOnEnable = LanguageManager.pointsWon + "0";
		} else {
			pointsWonText.TextOnEnable = LanguageManager.pointsWon + GeneralSettings.pointsSum.ToString("##,#");
		}

    // 다음 별까지 남은 포인트를 표시
		if( GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] ) {
			// Checks the thresholds from the lowest upward and shows the gap to the first one not
			// yet reached. For example, with first and second thresholds of 100 and 250 and 180
			// level points, the text shows 70. The strict < keeps the gap above zero, so "##,#"
			// never prints an empty string here.
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		} else if( GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] ) {
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		} else if( GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] ) {
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		} else if( GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] ) {
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		} else if( GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] ) {
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		} else {
			// Reached when the level's points equal or exceed the fifth threshold.
			pointsToNextStarFinish.TextOnEnable = LanguageManager.youWonAllStars;
		}

		pointsWonAnimHolder.SetActive(true);
	}

  // 획득한 코인 보상 표시
	public void ShowCoinsRewardCard() {
		coinsRewardAnimHolder.SetActive(true);
	}

  // 별 정보 카드 표시
	public void ShowStarsInfoCard() {
		starsInfoAnimHolder.SetActive(true);
	}

  // 별을 채움
	public void FillStarsInStarsInfoCard() {
    // true 로 하면 Update 에서 FillStarsInFinishMenu() 를 호출(별을 채움)
		Variables.starsInfoInHighScoreOn = true;
	}

  // 다음 별을 채우기 위해 별을 더 획득해야 된다는 것을 표시
	public void ShowNextStarInfo() {
		// This method is also invoked by name through showNextStarInfoString after a one-second
		// delay, so renaming it breaks that call without any compile error.
		nextStarsAnimHolder.SetActive(true);
	}

  // PlayerPrefs의 값을 변경
	public void SetPlayerPrefs() {
		// 획득한 별의 갯수
		PlayerPrefs.SetInt(GeneralSettings.starsWonInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel]);

		// 별을 채우는 비율
		PlayerPrefs.SetFloat(GeneralSettings.fillAmountForStarsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel]);

		// 스테이지에서 플레이한 게임의 횟수
		PlayerPrefs.SetInt(GeneralSettings.gameNumberString + (GeneralSettings.currentLevel + 1), GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]);

		// 스테이지의 최고 점수
		PlayerPrefs.SetInt(GeneralSettings.highScoreInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel]);

		// 현재 스테이지의 획득한 포인트
		PlayerPrefs.SetInt(GeneralSettings.pointsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.points[GeneralSettings.currentLevel]);

		// 변경한 PlayerPrefs를 저장
		PlayerPrefs.Save();
	}

/*==================ANIMATION==================*/
	// 별을 채우는 애니메이션
	private void FillStarsInFinishMenu() {
		#region 0.00 - 1.99

    // 하나도 획득하지 못했다면
		if( GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] ) {
      // 현재 포인트에서의 fillAmount를 구함
			newFillAmount = (float)GeneralSettings.points[GeneralSettings.currentLevel] / (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] * 0.2f;

      // 목표 fillAmount 까지 별을 채움
			if( finishStars.fillAmount <= newFillAmount ) {
				// The fill grows by 0.1 per second, so one star's 0.2 takes two seconds and the
				// full bar takes ten. Because the <= check comes before the step, the fill ends up
				// to one frame's step above the target.
				finishStars.fillAmount += Time.deltaTime * 0.1f;

        // 별 1개당 fillAmount = 0.2 - 5개 별을 다 채우면 1이 됨
        if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy) {
					// In this branch the target is at most 0.2, reached when points equal the
					// first threshold, so star 1 is the only star that can light.
					bigStars.finishBigStar1.SetActive(true);
					bigStarsAnims.bigStar1AnimationHolder.Play();

          // 획득한 별 갯수 표시
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

          // 별 획득 효과음
					SoundManager.Instance.SoundWinStarPlay();
				}
			} else {
				// Once the target is reached, this branch runs every frame. The flag lets only the
				// first of those frames schedule ShowNextStarInfo, one second later.
				if( invokeNextStar ) { // 다음 별 안내를 이미 호출했다면
					// The early return also skips the write-back of the fill at the end of the
					// method; the fill is unchanged in these frames anyway.
					return;
				}
				Invoke(showNextStarInfoString, 1.0f);
				// Flips the flag from false to true, so later frames return at the check above.
				invokeNextStar = !invokeNextStar;
			}
		}
		#endregion

		#region 2.00 - 3.99

    // 별을 하나 획득했다면
		else if( GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] ) {
      // 현재 포인트에서의 fillAmount를 구함
			newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) * 0.2f + 0.2f;

			// The target is 0.2 plus 0.2 times the fraction of the way from the first threshold to
			// the second. For example, thresholds 100 and 250 with 175 points give 75/150*0.2+0.2
			// = 0.3, so star 1 lights and the fill stops just past 0.3.
			if( finishStars.fillAmount <= newFillAmount ) {
				// Only one star lights per frame because the checks form an else-if chain. A star
				// whose threshold was crossed in the same frame lights on the next frame, since
				// its check is repeated.
				finishStars.fillAmount += Time.deltaTime * 0.1f;

        // 별 1개당 fillAmount = 0.2 - 5개 별을 다 채우면 1이 됨
        if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy) {
					bigStars.finishBigStar1.SetActive(true);
					bigStarsAnims.bigStar1AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy ) {
					bigStars.finishBigStar2.SetActive(true);
					bigStarsAnims.bigStar2AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
					SoundManager.Instance.SoundWinStarPlay();
				}
			} else {
				if( invokeNextStar ) { // 다음 별 안내를 이미 호출했다면
					return;
				}
				Invoke(showNextStarInfoString, 1.0f);
				invokeNextStar = !invokeNextStar;
			}
		}
		#endregion

		#region 4.00 - 5.99

    // 별을 두 개 획득했다면
		else if( GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] ) {
      // 현재 포인트에서의 fillAmount를 구함
			newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel]) * 0.2f + 0.4f;

			// Same scheme with base 0.4, between the second and third thresholds. The target lies
			// in 0.4–0.6, so up to three stars can light.
			if( finishStars.fillAmount <= newFillAmount ) {
				finishStars.fillAmount += Time.deltaTime * 0.1f;

        // 별 1개당 fillAmount = 0.2 - 5개 별을 다 채우면 1이 됨
        if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy) {
					bigStars.finishBigStar1.SetActive(true);
					bigStarsAnims.bigStar1AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy ) {
					bigStars.finishBigStar2.SetActive(true);
					bigStarsAnims.bigStar2AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy ) {
					bigStars.finishBigStar3.SetActive(true);
					bigStarsAnims.bigStar3AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
					SoundManager.Instance.SoundWinStarPlay();
				}
			} else {
				if( invokeNextStar ) { // 다음 별 안내를 이미 호출했다면
					return;
				}
				Invoke(showNextStarInfoString, 1.0f);
				invokeNextStar = !invokeNextStar;
			}
		}
		#endregion

		#region 6.00 - 7.99

    // 별을 세 개 획득했다면
		else if( GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] ) {
      // 현재 포인트에서의 fillAmount를 구함
			newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel]) * 0.2f + 0.6f;

			// Same scheme with base 0.6, between the third and fourth thresholds. The target lies
			// in 0.6–0.8, so up to four stars can light.
			if( finishStars.fillAmount <= newFillAmount ) {
				finishStars.fillAmount += Time.deltaTime * 0.1f;

        // 별 1개당 fillAmount = 0.2 - 5개 별을 다 채우면 1이 됨
        if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy) {
					bigStars.finishBigStar1.SetActive(true);
					bigStarsAnims.bigStar1AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy ) {
					bigStars.finishBigStar2.SetActive(true);
					bigStarsAnims.bigStar2AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy ) {
					bigStars.finishBigStar3.SetActive(true);
					bigStarsAnims.bigStar3AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy ) {
					bigStars.finishBigStar4.SetActive(true);
					bigStarsAnims.bigStar4AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
					SoundManager.Instance.SoundWinStarPlay();
				}
			} else {
				if( invokeNextStar ) { // 다음 별 안내를 이미 호출했다면
					return;
				}
				Invoke(showNextStarInfoString, 1.0f);
				invokeNextStar = !invokeNextStar;
			}
		}
		#endregion

		#region 8.00 - 9.99

    // 별을 네 개 획득했다면
		else if( GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] ) {
      // 현재 포인트에서의 fillAmount를 구함
			newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel]) * 0.2f + 0.8f;

			// Uses base 0.8, between the fourth and fifth thresholds. The comparison is strict
			// here, so the fill stops as soon as it reaches the target. With points equal to the
			// fifth threshold, the target is 1.0 and star 5 lights in the step that reaches it.
			if( finishStars.fillAmount < newFillAmount ) {
				finishStars.fillAmount += Time.deltaTime * 0.1f;

        // 별 1개당 fillAmount = 0.2 - 5개 별을 다 채우면 1이 됨
        if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy) {
					bigStars.finishBigStar1.SetActive(true);
					bigStarsAnims.bigStar1AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy ) {
					bigStars.finishBigStar2.SetActive(true);
					bigStarsAnims.bigStar2AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy ) {
					bigStars.finishBigStar3.SetActive(true);
					bigStarsAnims.bigStar3AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy ) {
					bigStars.finishBigStar4.SetActive(true);
					bigStarsAnims.bigStar4AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
					SoundManager.Instance.SoundWinStarPlay();
				} else if( finishStars.fillAmount >= 1.0f && !bigStars.finishBigStar5.activeInHierarchy ) {
					bigStars.finishBigStar5.SetActive(true);
					bigStarsAnims.bigStar5AnimationHolder.Play();
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;
					SoundManager.Instance.SoundWinStarPlay();
				}
			} else {
				if( invokeNextStar ) { // 다음 별 안내를 이미 호출했다면
					return;
				}
				Invoke(showNextStarInfoString, 1.0f);
				invokeNextStar = !invokeNextStar;
			}
		}
		#endregion

		#region 10+

    // 별을 5개 전부 획득했다면
		else if( GeneralSettings.points[GeneralSettings.currentLevel] > GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] ) {
			// This branch has no target. The fill rises every frame until all five stars are lit,
			// and Image keeps fillAmount within 0–1.
			finishStars.fillAmount += Time.deltaTime * 0.1f;

      // 별 1개 당 최대 fillAmount = 0.2
      if ( finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy ) {
				bigStars.finishBigStar1.SetActive(true);
				bigStarsAnims.bigStar1AnimationHolder.Play();
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
				SoundManager.Instance.SoundWinStarPlay();
			} else if( finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy ) {
				bigStars.finishBigStar2.SetActive(true);
				bigStarsAnims.bigStar2AnimationHolder.Play();
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
				SoundManager.Instance.SoundWinStarPlay();
			} else if( finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy ) {
				bigStars.finishBigStar3.SetActive(true);
				bigStarsAnims.bigStar3AnimationHolder.Play();
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
				SoundManager.Instance.SoundWinStarPlay();
			} else if( finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy ) {
				bigStars.finishBigStar4.SetActive(true);
				bigStarsAnims.bigStar4AnimationHolder.Play();
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
				SoundManager.Instance.SoundWinStarPlay();
			} else if( finishStars.fillAmount >= 1.0f && !bigStars.finishBigStar5.activeInHierarchy ) {
				bigStars.finishBigStar5.SetActive(true);
				bigStarsAnims.bigStar5AnimationHolder.Play();
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;
				SoundManager.Instance.SoundWinStarPlay();
				// Here the next-star card opens directly, with no one-second delay and no
				// invokeNextStar guard. On every later frame, the final else-if calls it again.
				ShowNextStarInfo();
			} else if( GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] == 5 ) {
        // 별 5개를 모두 획득했으면 다음 안내 표시
        ShowNextStarInfo();
			}
		}
		#endregion

		// Writes the animated fill back to the level's shared value each frame. SetPlayerPrefs
		// saves this value, and HighScoreMenuStart restores it the next time.
		GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel] = finishStars.fillAmount;
	}

/*==================ORDINARY==================*/
  // 계속(버튼)
	public void ContinueBtn() {
		Variables.firstRun = false;
		// Hides the button so it cannot be pressed again on this screen.
		btnContinue.SetActive(false);

		SoundManager.Instance.soundPeopleInFinishMenu.Stop();
		SoundManager.Instance.SoundClickPlay();

		// Saves this level's stars, fill, game count, best score and points under keys suffixed
		// with the one-based level number (index 0 gets suffix 1), then calls PlayerPrefs.Save.
		SetPlayerPrefs();

		// The flag makes the session game counter rise at most once per result screen.
		if( !isInterstitialFired ) {
			isInterstitialFired = true;
			GeneralSettings.gamesInSession++;
			// Shows the interstitial on the 3rd, 5th, 7th and later odd-numbered counted games of
			// the session; counts 1, 2 and 4 show none.
			if( GeneralSettings.gamesInSession >= 3 && GeneralSettings.gamesInSession % 2 == 1 ) {
				BannerAndInterstital.Instance.ShowInterstitial();
			}
		}

    // 게임에서 로딩씬으로 이동함을 표시
		Variables.isLoadingFromGame = true;

		// The first finished game sets the tutorial flag to 1 and saves it at once.
		if( GeneralSettings.isTutorial == 0 ) {
			GeneralSettings.isTutorial = 1;
			PlayerPrefs.SetInt("isTutorial", GeneralSettings.isTutorial);
			PlayerPrefs.Save();
		}

    // 로딩씬으로 이동해서 스테이지맵씬으로 돌아감
		SceneManager.LoadScene(Variables.loadingSceneString);
	}


  // 스테이지 결과 창이 비활성화 될 때 invoke를 제거함
  private void OnDisable() {
    // Drops a pending delayed ShowNextStarInfo if the screen is disabled within its one-second
    // delay.
    CancelInvoke();
  }
}
