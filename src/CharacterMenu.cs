/*
 * Shows a dialog panel that types a message into frameText one character at a time, then lets the
 * player continue or, in phase SHOW_4, answer with yes/no buttons. OnEnable picks the message from
 * the CharacterMenuPhases value and LanguageManager's static strings, then starts the AnimateText
 * coroutine; SkipText stops it and shows the whole text. QuitGameButton acts on the answer by
 * quitting, returning to the level menu or setting GeneralSettings.crossPromoQuitMenuActive.
 * OnDisable advances the early phases, so the phase in place when the object is enabled decides
 * what appears.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class CharacterMenu : MonoBehaviour
{
    #region Public Variables
    public MenuManager menuManager;
    public GameControllerMenu gameControllerMenu;
    public TextExtender frameText;
    public GameObject blackBackground;
    public GameObject skipText;
    public GameObject TapToContinueText;
    public GameObject yesNoButtons;
    public Button nextStepInTutorialButton;
    public ParticleSystem magicParticle;
    #endregion
    #region Private Variables
    /// <summary>
    /// OnEnable reads this to choose the message; OnDisable moves SHOW_1 to SHOW_2 and SHOW_2 to
    /// SHOW_3.
    /// </summary>
    Enums.CharacterMenuPhases characterMenuPhases;
    /// <summary>
    /// Full message, kept so SkipText can show it whole. Only SHOW_4, and SHOW_5 with a loaded
    /// bundle, assign it; otherwise the previous text, or the initial empty string, is typed again.
    /// </summary>
    string loremIspum = string.Empty;
    #endregion
    #region Properties
    public Enums.CharacterMenuPhases CharacterMenuPhases
    {
        get
        {
            return characterMenuPhases;
        }
        set
        {
            characterMenuPhases = value;
        }
    }
    #endregion

    void OnEnable()
    {
        // Continuing stays blocked until the text finishes typing or SkipText runs.
        blackBackground.SetActive(true);
        TapToContinueText.SetActive(false);
        nextStepInTutorialButton.interactable = false;

        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(true);
            magicParticle.Play(true);
        }
        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_4:

                // With a bundle loaded and the quit flag clear, the prompt offers more games;
                // otherwise it is the plain quit question. QuitGameButton reads the same buttons
                // differently in these two cases.
                if (AssetsController.Instance.getAssetBundle() != null && !GeneralSettings.crossPromoQuitMenuActive)
                {
                    loremIspum = LanguageManager.characterMenuMoreSimilarGames;
                }
                else
                {
                    loremIspum = LanguageManager.quitGame;
                }

                // Arabic text is broken into rows that fit frameText's rect before ArabicFixer.Fix
                // runs; AnimateText later splits on '\n' and reveals these rows one at a time.
                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                {
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicSupport.ArabicFixer.Fix(loremIspum);
                }
                break;
            case Enums.CharacterMenuPhases.SHOW_5:
                if (AssetsController.Instance.getAssetBundle() != null)
                {
                    loremIspum = LanguageManager.characterMenuEndGame;
                    gameControllerMenu.menus.crosPromoMenu.transform.Find("BackButton").gameObject.SetActive(true);
                }
                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                {
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicSupport.ArabicFixer.Fix(loremIspum);
                }
                break;
            default:
                break;
        }
        StartCoroutine(AnimateText(loremIspum));
    }

    /// <summary>
    /// Waits 0.02 s of scaled time per step, so a 50-character message takes about one second; at
    /// the end it enables continuing, or the yes/no buttons for SHOW_4.
    /// </summary>
    IEnumerator AnimateText(string strComplete, Transform fo = null)
    {
        skipText.SetActive(true);
        string str = string.Empty;
        float waitTime = 0.02f;
        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
        {
            frameText.alignment = TextAnchor.UpperRight;
            string[] strCompleteSplite = strComplete.Split('\n');
            for (int j = 0; j < strCompleteSplite.Length; j++)
            {
                // Each Arabic row grows from its last character back to its first: row "abc" shows
                // "c", then "bc", then "abc". Finished rows stay in str, so the next row is
                // appended below them.
                for (int i = 1; i <= strCompleteSplite[j].Length; i++)
                {
                    frameText.text = str + strCompleteSplite[j].Substring(strCompleteSplite[j].Length - i, i);
                    yield return new WaitForSeconds(waitTime);
                }
                str = frameText.text;
                str += System.Environment.NewLine;
                frameText.text = str;
            }
        }
        else
        {
            for (int i = 0; i < strComplete.Length;)
            {
                str = str + strComplete[i++];
                frameText.text = str;
                yield return new WaitForSeconds(waitTime);
            }

        }
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;
        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            nextStepInTutorialButton.interactable = false;
            TapToContinueText.SetActive(false);
            yesNoButtons.SetActive(true);
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, not only the typing one, then shows the stored
    /// message whole.
    /// </summary>
    public void SkipText()
    {
        StopAllCoroutines();
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;
        frameText.text = loremIspum;

        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            nextStepInTutorialButton.interactable = false;
            yesNoButtons.SetActive(true);
        }
    }

    public void CloseCharacterMenu()
    {
        blackBackground.SetActive(false);
        gameObject.SetActive(false);

 
    }

    /// <summary>
    /// Without a loaded bundle, 0 and 1 are swapped first: there 0 closes and returns to the level
    /// menu, and 1 takes the quit path. With a bundle, 0 quits, or returns to the level menu and
    /// clears the flag if it is set.
    /// </summary>
    public void QuitGameButton(int yesNo)
    {
        if (AssetsController.Instance.getAssetBundle() == null)
        {
            if (yesNo == 0) { yesNo = 1; } else { yesNo = 0; }
        }
        if (yesNo == 0)
        {
            if (GeneralSettings.crossPromoQuitMenuActive)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.levelMenu);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSubMenu);
                menuManager.DisableObject(gameControllerMenu.menus.crosPromoMenu);
                GeneralSettings.crossPromoQuitMenuActive = false;
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            CloseCharacterMenu();
            if (AssetsController.Instance.getAssetBundle() == null)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.levelMenu);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSubMenu);

            }
            else
            {
                // The first time, this only sets the flag, so the next SHOW_4 opening shows the
                // plain quit question; giving the same answer again then quits.
                if (!GeneralSettings.crossPromoQuitMenuActive)
                {
                    GeneralSettings.crossPromoQuitMenuActive = true;
                }
                else
                {
                    Application.Quit();
                }
            }
         
        }
        SoundManager.Instance.SoundClickPlay();
    }

    void OnDisable()
    {
        // Other phases stay as they are, so reopening the menu repeats them.
        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_1:
                CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_2;
                break;
            case Enums.CharacterMenuPhases.SHOW_2:
                CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_3;
                break;
        }
        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(false);
        }
    }
}
