/*
 * Drives the settings sub-menu that rewards visits to social pages and can restart the tutorial.
 * Each visit handler plays a click, clears the splash flag and opens the page. On the first visit
 * only, it sets a per-page flag and writes that flag and the coin total to PlayerPrefs, so the
 * reward persists across runs. OnEnable reads those flags to hide coin badges for pages already
 * visited.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsCoinsSubMenu : MonoBehaviour
{
    public GameObject levels_1;
    public GameObject backButton;
    public GameObject fbShareBtn, fbLikeBtn, twitterLikeBtn, instagramLikeBtn, twitterCoins, instagramCoins;

    /// <summary>
    /// The back button starts hidden; AddBackButton and RemoveBackButton toggle it later from other
    /// menus.
    /// </summary>
    void Start()
    {
        backButton.SetActive(false);
    }

    /// <summary>
    /// Runs on every enable, so badges reflect visits made since the menu was last shown; all three
    /// button groups are forced visible each time.
    /// </summary>
    void OnEnable()
    {
        fbLikeBtn.transform.parent.gameObject.SetActive(true);

        if (Variables.isTwitterPageLiked == 1)
            twitterCoins.SetActive(false);
        twitterLikeBtn.transform.parent.gameObject.SetActive(true);

        if (Variables.isInstagramPageLiked == 1)
            instagramCoins.SetActive(false);
        instagramLikeBtn.transform.parent.gameObject.SetActive(true);
    }

    public void AddBackButton()
    {
        backButton.SetActive(true);
    }

    public void RemoveBackButton()
    {
        backButton.SetActive(false);

        SoundManager.Instance.SoundClickPlay();
    }

    public void FacebookLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        // All three visit handlers turn the static splash flag off before handing control to the
        // external page.
        GeneralSettings.showSplash = false;

        // In both branches the native app link is used when its package is installed, with the web
        // address as the fallback.
        if (PlayerPrefs.GetString("choosenLanguage") == "_ru")
        { 
            // Russian VK Community
            if (AndroidNativeFunctions.isInstalledApp("com.vkontakte.android"))
                Application.OpenURL("vk://vk.com/club100000001");
            else
                Application.OpenURL("https://vk.com/club100000001");
        }
        else
        {
            // Facebook Social Networking
            if (AndroidNativeFunctions.isInstalledApp("com.facebook.katana"))
                Application.OpenURL("fb://page/100000000000001");
            else
                Application.OpenURL("https://www.facebook.com/Sample.Studio");
        }

        // On the first visit the flag becomes 1 and is saved together with the current coin total.
        if (Variables.isFBPageLiked == 0)
        {
            Variables.isFBPageLiked = 1;

            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isFBPageLiked", Variables.isFBPageLiked);
            PlayerPrefs.Save();
        }
    }

    public void TwitterLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;
        // Twitter Social Networking
        twitterCoins.SetActive(false);
        Application.OpenURL("https://twitter.com/SampleStudio");

        // The 0 check makes the 100-coin reward one-time: 250 coins become 350 on the first visit,
        // and later visits leave both values unchanged.
        if (Variables.isTwitterPageLiked == 0)
        {
            GeneralSettings.coins += 100;
            Variables.isTwitterPageLiked = 1;

            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isTwitterPageLiked", Variables.isTwitterPageLiked);
            PlayerPrefs.Save();
        }
    }

    public void InstagramLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;
        instagramCoins.SetActive(false);
        // Instagram Social Networking

        if (AndroidNativeFunctions.isInstalledApp("com.instagram.android"))
            Application.OpenURL("instagram://user?username=sample.studio");
        else
            Application.OpenURL("https://www.instagram.com/sample.studio/");

        // Same one-time reward as the Twitter handler, stored under its own PlayerPrefs key.
        if (Variables.isInstagramPageLiked == 0)
        {
            GeneralSettings.coins += 100;
            Variables.isInstagramPageLiked = 1;

            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isInstagramPageLiked", Variables.isInstagramPageLiked);
            PlayerPrefs.Save();
        }
    }

    public void ClearAllCashe()
    {
        Caching.CleanCache();
    }

    public void LoadTutorial()
    {
        // The tutorial flag is reset before the asynchronous load starts, so the Tutorial scene
        // reads the reset value.
        GeneralSettings.isTutorial = 0;
        SceneManager.LoadSceneAsync("Tutorial");
    }
}
