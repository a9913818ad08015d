/*
 * Records the player's ad consent choice and location status in GeneralSettings and PlayerPrefs,
 * and passes the choice to the Android activity. A consentStatus of 2 means personalized ads and 1
 * means non-personalized; the two green buttons show which is selected. Closing the form sends the
 * stored status to Android. The Android side reports location through SetEeaTrue or SetEeaFalse,
 * which save the value and call gameController.StartAwake.
 */
using UnityEngine;

public class ConsentPolicyForm : MonoBehaviour
{
    public GameObject greenButtonYes;
    public GameObject greenButtonNo;
    public GameControllerMenu gameController;
    public GameObject policyHolder;

    void Start()
    {
        greenButtonNo.SetActive(false);
        greenButtonYes.SetActive(true);
    }

    public void OpenConsentPolicyForm()
    {
        // Opening the form selects personalized ads (2) by default, matching the Yes button that
        // Start turns on.
        GeneralSettings.consentStatus = 2;
        PlayerPrefs.SetInt(GeneralSettings.consentStatusString, GeneralSettings.consentStatus);
        policyHolder.SetActive(true);
    }

    public void personalizedAds()
    {
        greenButtonNo.SetActive(false);
        greenButtonYes.SetActive(true);
        GeneralSettings.consentStatus = 2;
        PlayerPrefs.SetInt(GeneralSettings.consentStatusString, GeneralSettings.consentStatus);
    }

    public void nonPersonalizedAds()
    {
        greenButtonNo.SetActive(true);
        greenButtonYes.SetActive(false);
        GeneralSettings.consentStatus = 1;
        PlayerPrefs.SetInt(GeneralSettings.consentStatusString, GeneralSettings.consentStatus);
    }

    public void SetConsentStatus()
    {
        try
        {
            // Copies the value first, so the runnable sends the status as it was at call time even
            // though it runs later on the UI thread.
            int myConsentStatus = GeneralSettings.consentStatus;
            AndroidNativeFunctions.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidNativeFunctions.currentActivity.Call("saveConsentStatus", myConsentStatus);
            }));
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u saveConsentStatus!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u saveConsentStatus!, e.StackTrace: " + e.StackTrace);
        }
    }

    public void EeaLocation()
    {
        Debug.Log("Uso u EeaLocation()");
        try
        {
            AndroidNativeFunctions.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidNativeFunctions.currentActivity.Call("isEeaLocation", 5);
            }));
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u saveConsentStatus!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u saveConsentStatus!, e.StackTrace: " + e.StackTrace);
        }
    }
    /// <summary>
    /// Stores 0 for true; SetEeaFalse stores 1. The string argument is not read.
    /// </summary>
    public void SetEeaTrue(string b)
    {
        Debug.LogError("UNity seteetrue");
        GeneralSettings.europeanEconomicArea = 0;
        PlayerPrefs.SetInt(GeneralSettings.europeanEconomicAreaString, GeneralSettings.europeanEconomicArea);
        gameController.StartAwake();
    }
    public void SetEeaFalse(string b)
    {
        Debug.LogError("UNity set eea false");
        GeneralSettings.europeanEconomicArea = 1;
        PlayerPrefs.SetInt(GeneralSettings.europeanEconomicAreaString, GeneralSettings.europeanEconomicArea);
        gameController.StartAwake();
    }

    public void CloseConsentPolicyForm()
    {
        // Sends the status before hiding the form.
        SetConsentStatus();
        policyHolder.SetActive(false);
    }
}
