/*
 * Shows and toggles the stored music, sound and notification settings. Start picks each button
 * sprite from SoundManager's on/off values and the notification label from GeneralSettings. The
 * audio handlers delegate the toggle to SoundManager, while the notification handler flips the
 * flags itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public MenuManager menuManager;
    public GameControllerMenu gameControllerMenu;
    public SpriteRenderer musicOn, musicOff, soundOn, soundOff;
    public Image settingsMusicButton, settingsSoundButton;
    public TextExtender notificationsButtonText;

    void Start()
    {
        settingsMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? musicOn.sprite : musicOff.sprite;
        settingsSoundButton.sprite =  SoundManager.Instance.soundOnOff == 1 ? soundOn.sprite : soundOff.sprite;
        notificationsButtonText.Set(GeneralSettings.showNotifications ? LanguageManager.notificationsONBtn : LanguageManager.notificationsOFFBtn);
    }

    public void ShowMenu()
    {
        gameControllerMenu.ShowMainMenu();
        // Going back to the main menu also hides the coins sub-menu back button, which plays a
        // click.
        gameControllerMenu.settingsCoinsScript.RemoveBackButton();
    }

    public void BackgroundMusicButton()
    { 
        SoundManager.Instance.ToggleMusic(settingsMusicButton, musicOn, musicOff);
        SoundManager.Instance.BackgroundMenuMusicPlay();
    }

    public void ClickSoundButton()
    {
        SoundManager.Instance.ToggleSound(settingsSoundButton, soundOn, soundOff);
        SoundManager.Instance.SoundClickPlay();
    }

    public void ClickSoundPlay()
    {
        SoundManager.Instance.SoundClickPlay();
    }

    public void NotificationsOnOff()
    {
        // The bool, its int copy, the label and the notification subscription call must change
        // together; editing one branch means mirroring it in the other.
        if (GeneralSettings.showNotifications)
        {
            GeneralSettings.showNotifications = false;
            GeneralSettings.showNotificationsInt = 0;
            notificationsButtonText.Set(LanguageManager.notificationsOFFBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(false);
        }
        else
        {
            GeneralSettings.showNotifications = true;
            GeneralSettings.showNotificationsInt = 1;
            notificationsButtonText.Set(LanguageManager.notificationsONBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(true);
        }
    }
}
