/*
 * Runs a five-second penalty pause. Each time the object is enabled, it silences the ticking
 * clock and swaps to menu music. It then clears the game and pause flags and sets the penalty
 * flag. After that, each frame counts down on screen until the digits give way to the continue
 * button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PenaltyPauseMenu : MonoBehaviour
{
    private float timeForPenaltyFloat;
    private int timeForPenaltyInt;
    public GameObject penaltyContinueButton;
    public GameObject numbers;
    public Text timeForPenaltyText;
    void OnEnable()
    {
        if (SoundManager.Instance.soundClock.isPlaying)
        {
            SoundManager.Instance.ClockPlayStop();
        }
        StartCoroutine(PenaltyPauseMenuStart(gameObject));
    }

    /// <summary>
    /// Waits until the menu is actually active, so the music and shared flags only change once the
    /// window is visible.
    /// </summary>
    IEnumerator PenaltyPauseMenuStart(GameObject penaltyPauseMenu)
    {
        while (!penaltyPauseMenu.activeSelf)
        {
            yield return null;
        }
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        Variables.startGame = Variables.pauseOn = false;
        Variables.penaltyPauseOn = true;
        if(penaltyContinueButton.activeSelf)
        {
            penaltyContinueButton.SetActive(false);
        }
        if(!numbers.activeSelf)
        {
            numbers.SetActive(true);
        }
        timeForPenaltyFloat = 5;
        timeForPenaltyInt = 5;
    }

    // Update is called once per frame
    void Update()
    {
        if(Variables.penaltyPauseOn)
        {
            ManagePenaltyWindow();
        }
    }

    void ManagePenaltyWindow()
    {
        if(timeForPenaltyFloat > 0)
        {
            timeForPenaltyFloat -= Time.deltaTime;
            // The cast truncates, so 4.3 seconds shows as 4 and the last second shows 0.
            timeForPenaltyInt = (int)timeForPenaltyFloat;
            timeForPenaltyText.text = timeForPenaltyInt.ToString();
        }
        else
        {
            // After time runs out, this branch repeats every frame while the penalty flag stays
            // set.
            numbers.SetActive(false);
            penaltyContinueButton.SetActive(true);
        }
    }
}
