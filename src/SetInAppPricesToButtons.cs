/*
 * Fills the shop panel each time it is shown. Prices come from the GeneralSettings strings set by
 * InAppManager.GetPrices, and labels join fixed coin amounts with localized text from
 * LanguageManager. In scenes whose name contains "Menu", the panel hides the add-coins and
 * settings back buttons while it is open and restores the add-coins button when it closes. The
 * back button decides where to return from whether a purchase succeeded and whether the scene is a
 * menu or a level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetInAppPricesToButtons : MonoBehaviour
{
    /// <summary>
    /// These amounts must agree with the coins added in InAppManager.consumePurchaseSucceededEvent,
    /// or the shop shows one number and credits another.
    /// </summary>
    private const string coins1value = "150 ";
    private const string coins2value = "1000 ";
    private const string coins3value = "2300 ";
    private const string rewardedVideoValue = "100 ";

    private const string plusSymbol = " + ";

    public GameObject addCoinsPlusButton;
    public GameObject settingsSubMenuBackButton;

    public Text inAppButton1Text;
    public Text inAppButton2Text;
    public Text inAppButton3Text;

    public GameControllerMenu menuController;

    public TextExtender mostPopular;
    public TextExtender removeAds1;
    public TextExtender removeAds2;
    public TextExtender coins1;
    public TextExtender coins2;
    public TextExtender coins3;
    public TextExtender coins4;
    public TextExtender watchVideo;
    public TextExtender free;

    void OnEnable()
    {
        // Until the inventory query fills these strings, the buttons show whatever GeneralSettings
        // held before.
        inAppButton1Text.text = GeneralSettings.smallCoinsPackPrice;
        inAppButton2Text.text = GeneralSettings.mediumCoinsPackPrice;
        inAppButton3Text.text = GeneralSettings.largeCoinsPackPrice;

        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            addCoinsPlusButton.SetActive(false);
            settingsSubMenuBackButton.SetActive(false);
        }

        mostPopular.Set(LanguageManager.inAppMostPopular);
        removeAds1.Set(plusSymbol + LanguageManager.inAppRemoveAds);
        removeAds2.Set(plusSymbol + LanguageManager.inAppRemoveAds);
        coins1.Set(coins1value + LanguageManager.inAppCoins);
        coins2.Set(coins2value + LanguageManager.inAppCoins);
        coins3.Set(coins3value + LanguageManager.inAppCoins);
        coins4.Set(rewardedVideoValue + LanguageManager.inAppCoins);
        free.Set(LanguageManager.inAppFree);
        watchVideo.Set(LanguageManager.watchVideo);
    }

    void OnDisable()
    {
        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            // Only the add-coins button is restored; settingsSubMenuBackButton stays hidden.
            addCoinsPlusButton.SetActive(true);
        }
    }

    public void InAppBackButtonAction()
    {
        // After a successful purchase the panel returns to the normal flow; otherwise it offers
        // the video-for-coins menu.
        if (GeneralSettings.isInAppBought)
        {
            string sceneName = SceneManager.GetActiveScene().name;

            if (sceneName.Contains("Menu")) //scene is menu scene
            {
                GameObject parentGO = transform.parent.gameObject;
                // The main menu is taken as the third child of this panel's parent, so reordering
                // that hierarchy changes which menu opens.
                GameObject mainMenu = parentGO.transform.GetChild(2).gameObject;

                parentGO.GetComponent<MenuManager>().ShowMenu(mainMenu);
            }
            else if (sceneName.Contains("Level")) //scene is level scene
            {
                // Level scenes need an object tagged GameController that carries a
                // GameControllerBaseClass. The game is resumed instead of opening a menu.
                GameControllerBaseClass gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerBaseClass>();
                gameController.ResumeGame();
            }
        }
        else
        {
            string sceneName = SceneManager.GetActiveScene().name;
            GameObject parentGO = transform.parent.gameObject;

            if (sceneName.Contains("Menu")) //scene is menu scene
            {
                parentGO.GetComponent<MenuManager>().ShowMenu(menuController.menus.videoForCoinsMenu);
            }
            else if (sceneName.Contains("Level")) //scene is level scene
            {
                GameControllerBaseClass gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerBaseClass>();
                parentGO.GetComponent<MenuManager>().ShowMenu(gameController.menus.videoForCoinsMenu);
            }
        }

        // Plays in every case, including scene names with neither "Menu" nor "Level", where
        // nothing else happens.
        SoundManager.Instance.SoundClickPlay();
    }
}
