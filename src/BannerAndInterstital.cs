/*
 * Loads the ad order lists and forwards ad, notification and analytics requests to the Android
 * activity. On Awake the first instance becomes a persistent singleton and registers as a network
 * observer. NetworkChecked then starts a coroutine that waits on AssetsController, fetches the ads
 * JSON and parses the interstitial and video order lists. ShowInterstitial and ShowVideo step
 * round-robin through those lists, passing one entry per call to the native side. Every native
 * call sits in a try/catch that only logs, so a failed Android call never stops the game.
 */
using Lanredor.Network;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BannerAndInterstital : MonoBehaviour, INetworkInformationsObserver
{
    private static BannerAndInterstital _instance;
    public static BannerAndInterstital Instance { get; private set; }
    /// <summary>
    /// Public flags that other code can set and read; nothing in this class changes them.
    /// </summary>
    public bool isVideoSkipped = false;
    public bool isVideoStarted = false;
    public bool exitButtonClickedYes = false;
    public bool isInterstitialStarted = false;
    private string[] bannerOrderArray;
    private string[] interstitialOrderArray;
    private string[] videoOrderArray;
    /// <summary>
    /// Round-robin cursors into the order arrays; each one wraps back to 0 after the last entry.
    /// </summary>
    private int numberOfBannerShown = 0;
    private int numberOfInterstitialShown = 0;
    private int numberOfVideosShown = 0;
    private WWW www;
    private string json;
    /// <summary>
    /// Top-level keys of the ads JSON that ParseJSONElements reads.
    /// </summary>
    private readonly string INTERSTITIALSString = "INTERSTITIALS";
    private readonly string VIDEOSString = "VIDEOS";

    private void Awake()
    {
        // A duplicate from a later scene load is destroyed at once, so only the first instance
        // survives and starts the network check.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            StartCoroutine(CheckInternetConnection());
        }
    }

    private void Start()
    {
        // Ads are preloaded only from the second app start onward, and never once ads are removed.
        if (GeneralSettings.numberOfAppStarts > 1)
        {
            if (!GeneralSettings.isAdsRemoved)
            {
                LoadAds();
            }
        }
    }

    IEnumerator CheckInternetConnection()
    {
        // Registering first means NetworkChecked is called back when the reachability check ends.
        NetworkInformations.Instance.SetObserver(this);
        NetworkInformations.Instance.StartCheckInternetReachabilityCoroutine();

        yield return null;
    }

    public void NetworkChecked(bool reached)
    {
        // Unsubscribes before starting the download, so a later check result does not start a
        // second download.
        NetworkInformations.Instance.RemoveObserverByType(typeof(BannerAndInterstital));

        StartCoroutine(DownloadNeededAssets(reached));
    }

    IEnumerator DownloadNeededAssets(bool reached)
    {
        if (!reached)
        {
            // "false" is the failure sentinel; the check at the end skips parsing when it is set.
            json = "false";
        }
        else
        {
            // Cekiranje ADS
            while (!AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone())
            {
                yield return null;
            }

            // Waits until AssetsController is idle, asks it to check the ads JSON, then waits
            // until that check has finished before reading the result.
            StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(false, Enums.TypeOfFilesForDownload.ADS_JSON));

            while (!AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone())
            {
                yield return null;
            }

            json = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(Enums.TypeOfFilesForDownload.ADS_JSON);

            if (json == "false")
            {
                // On failure the stored JSON version is reset to "0" and the same check is run
                // once more; a second "false" leaves both order arrays null.
                PlayerPrefs.SetString("CurrentJsonVersion", "0");

                while (!AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone())
                {
                    yield return null;
                }

                StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(false, Enums.TypeOfFilesForDownload.ADS_JSON));

                while (!AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone())
                {
                    yield return null;
                }

                json = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(Enums.TypeOfFilesForDownload.ADS_JSON);
            }
        }

        if (json != "false")
        {
            ParseJSONElements();
        }
    }

    private void ParseJSONElements()
    {
        JSONNode json_data = JSON.Parse(json);

        interstitialOrderArray = new string[json_data[INTERSTITIALSString].Count];
        for (int i = 0, len = json_data[INTERSTITIALSString].Count; i < len; i++)
        {
            // SimpleJSON's ToString on a string node keeps its quotes, so they are stripped: the
            // node "abc" becomes abc.
            interstitialOrderArray[i] = json_data[INTERSTITIALSString][i].ToString().Replace("\"", string.Empty);
        }

        videoOrderArray = new string[json_data[VIDEOSString].Count];
        for (int i = 0, len = json_data[VIDEOSString].Count; i < len; i++)
        {
            videoOrderArray[i] = json_data[VIDEOSString][i].ToString().Replace("\"", string.Empty);
        }
    }

    public void ShowInterstitial()
    {
        // If parsing never ran, the array access throws and the catch only logs it, so no
        // interstitial is shown.
        if (!GeneralSettings.isAdsRemoved)
        {
            GeneralSettings.showSplash = false;
            try
            {
                AndroidNativeFunctions.currentActivity.Call("StartShowInterstitial", interstitialOrderArray[numberOfInterstitialShown]);

                // With three entries the indexes go 0, 1, 2, then back to 0.
                if (numberOfInterstitialShown == interstitialOrderArray.Length - 1)
                {
                    numberOfInterstitialShown = 0;
                }
                else
                {
                    numberOfInterstitialShown++;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Contacting Android u ShowInterstitial!, e.Message: " + e.Message);
                Debug.Log("Error Contacting Android u ShowInterstitial!, e.StackTrace: " + e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Unlike ShowInterstitial, this runs even when ads are removed and takes no order entry.
    /// </summary>
    public void ShowAdMobStartInterstitial()
    {
        GeneralSettings.showSplash = false;
        try
        {
            AndroidNativeFunctions.currentActivity.Call("ShowAdMobStartInterstitial");
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u ShowAdMobStartInterstitial!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u ShowAdMobStartInterstitial!, e.StackTrace: " + e.StackTrace);
        }
    }

    public void ShowVideo()
    {
        GeneralSettings.showSplash = false;
        try
        {
            // The try covers only posting the runnable; its body runs later on the Android UI
            // thread.
            AndroidNativeFunctions.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
            if (videoOrderArray != null)
            {
                AndroidNativeFunctions.currentActivity.Call("StartShowVideo", videoOrderArray[numberOfVideosShown]);
                
                if (numberOfVideosShown == videoOrderArray.Length - 1)
                {
                    numberOfVideosShown = 0;
                }
                else
                {
                    numberOfVideosShown++;
                }
            }
            else
            {
                // With no order list, the reward is reported as failed by passing "false".
                RewardVideoManager.Instance.RewardVideoCompleted("false");
            } }));
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u ShowVideo!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u ShowVideo!, e.StackTrace: " + e.StackTrace);
            // A failed native call is also reported as a failed reward, so RewardVideoManager gets
            // a result either way.
            RewardVideoManager.Instance.RewardVideoCompleted("false");
        }
    }

    public void LoadAds()
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("LoadAds");
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u LoadAds! StackTrace: " + e.StackTrace);
            Debug.Log("Error Contacting Android u LoadAds! Message: " + e.Message);
        }
    }

    public void SendFirebaseNotifications(bool send)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendFirebaseNotifications", send);
            // The success message is logged only when Call returns without throwing.
            Debug.Log("Poslata poruka iz unity: SendFirebaseNotificationToUser!");
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u SendFirebaseNotificationToUser!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u SendFirebaseNotificationToUser!, e.StackTrace: " + e.StackTrace);
        }
    }

    public void SendNotificationToUser()
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendNotificationToUser");
            Debug.Log("Poslata poruka iz unity: SendNotificationToUser!");
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android u SendNotificationToUser!, e.Message: " + e.Message);
            Debug.Log("Error Contacting Android u SendNotificationToUser!, e.StackTrace: " + e.StackTrace);
        }
    }

    public void SendFirebaseEvent(string level)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendFirebaseEvent", level);
        }
        catch (System.Exception e)
        {
            // Only the message is logged here, not the stack trace.
            Debug.Log("Error Contacting Android for Firebase Event!, e.Message: " + e.Message);
        }
    }
}
