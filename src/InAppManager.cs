/*
 * Sells three consumable coin packs through OpenIAB and credits coins only after the store
 * confirms a purchase was consumed. Awake keeps a single persistent instance and checks whether
 * any listed package is installed. Start maps the SKUs and initializes billing; once billing is
 * supported, billingSupportedEvent schedules an inventory query. The inventory result fills the
 * shared price strings in GeneralSettings and consumes any leftover purchases, so they are still
 * credited. A purchase runs PurchaseProduct, then purchaseSucceededEvent (which consumes it), then
 * consumePurchaseSucceededEvent, which adds coins and saves them to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later copies destroy themselves, so other scripts always
    /// reach the one live manager.
    /// </summary>
    public static InAppManager Instance;

    /// <summary>
    /// isInitialized becomes true once billing is reported supported. While isInAppDisabled is
    /// true, PurchaseProduct returns without buying.
    /// </summary>
    private bool isInitialized = false, isInAppDisabled;

    /// <summary>
    /// Last inventory received from the store. GetPrices reads it, so it must be assigned before
    /// GetPrices runs.
    /// </summary>
    private OnePF.Inventory inventory;

    /// <summary>
    /// Package names checked by IsAppInstalled. The list is filled only in Awake.
    /// </summary>
    private List<string> hackApps;

    // SKUs
    const string GP_SMALL_SKU = "ftdchristmassmallpack";
    /// <summary>
    /// Each value is both the store SKU and a switch label that routes prices and coin rewards. Any
    /// rename must still match the store listing and both switches.
    /// </summary>
    const string GP_MEDIUM_SKU = "ftdchristmasmediumpack";
    const string GP_LARGE_SKU = "ftdchristmaslargepack";
    private string googlePublicKey = "GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER"; //google public key

    void Awake()
    {
        // A second manager, such as one in a reloaded scene, is removed at once. Otherwise billing
        // events would be handled twice and coins credited twice.
        if (Instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            hackApps = new List<string>();

            hackApps.Add("com.cih.game_cih");
            hackApps.Add("cc.madkite.freedom");
            hackApps.Add("cc.cz.madkite.freedom");
            hackApps.Add("net.d2dynoaqua.gg");
            hackApps.Add("cn.mc1.sq");
            hackApps.Add("com.dimonvideo.luckypatcher");
            hackApps.Add("com.chelpus.lackypatch");
            hackApps.Add("com.android.xxx");
            hackApps.Add("org.sbtools.gamehack");
            hackApps.Add("com.aqua.gameguardian");
            hackApps.Add("it.evilsocket.dsploit");
            hackApps.Add("com.forpda.lp");
            hackApps.Add("com.dv.marketmod.installer");
            hackApps.Add("cn.mc.sq");
            hackApps.Add("org.creeplays.hack");
            hackApps.Add("com.v_ware.anonhacks");
            hackApps.Add("com.android.vending.billing.InAppBillingService.LUCK");

            // Runs only in the first instance's Awake, so a package installed later is not
            // detected until the app restarts.
            IsAppInstalled();

            // Logs an error naming the manager object if any SKU still contains "Template" or
            // lacks its size word. The check does not stop execution.
            if (GP_SMALL_SKU.Contains("Template") || GP_MEDIUM_SKU.Contains("Template") || GP_LARGE_SKU.Contains("Template") ||
                !GP_SMALL_SKU.Contains("small") || !GP_MEDIUM_SKU.Contains("medium") || !GP_LARGE_SKU.Contains("large"))
            {
                Debug.LogError("PODESI IN APP MANAGER", gameObject);
            }
        }
    }

    private void IsAppInstalled()
    {
        // Resets the flag, then stops at the first listed package that has a launch intent.
        isInAppDisabled = false;

        AndroidJavaObject launchIntent = null;
        AndroidJavaObject manager = AndroidNativeFunctions.currentActivity.Call<AndroidJavaObject>("getPackageManager");

        for (int i = 0, cnt = hackApps.Count; i < cnt; i++)
        {
            try
            {
                // Android returns null here for a package that is absent or has no launcher
                // activity, so a non-null result marks the package as present. A call that throws
                // is only logged and treated as absent, because launchIntent still holds the null
                // left by earlier iterations.
                launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", hackApps[i]);
            }
            catch (System.Exception e)
            {
                Debug.Log("UNITY: " + e.Message);
            }

            if (launchIntent != null)
                break;
        }

        if (launchIntent != null)
            isInAppDisabled = true;
    }

    /// <summary>
    /// Handlers subscribe on enable and unsubscribe on disable, so the static OpenIAB events never
    /// call into a disabled or destroyed manager.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Unsubscribe from all events
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    // Use this for initialization
    void Start()
    {
        // Maps each SKU to the same id in the Google store before init runs.
        OnePF.OpenIAB.mapSku(GP_SMALL_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_SMALL_SKU);
        OnePF.OpenIAB.mapSku(GP_MEDIUM_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_MEDIUM_SKU);
        OnePF.OpenIAB.mapSku(GP_LARGE_SKU, OnePF.OpenIAB_Android.STORE_GOOGLE, GP_LARGE_SKU);

        if (googlePublicKey.Contains("TemplateGooglePublicKey"))
        {
            Debug.LogError("PODESI IN APP MANAGER GOOGLE PUBLIC KEY");
        }

        var options = new OnePF.Options();

        // Timeouts are in milliseconds: 50 s for the inventory check and 25 s for store discovery.
        options.checkInventoryTimeoutMs = 50000;
        options.discoveryTimeoutMs = 25000;
        options.checkInventory = true;
        options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;

        options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, googlePublicKey);

        options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;

        // Initialize IAB
        OnePF.OpenIAB.init(options);
    }

    #region BILLING EVENTS
    private void billingSupportedEvent()
    {
        isInitialized = true;

        // Invoke finds QueryInventory by its name as a string. Renaming that method would silently
        // stop both price loading and purchase restoring.
        Invoke("QueryInventory", 1.0f);
    }

    private void billingNotSupportedEvent(string error)
    {
    }

    private void queryInventorySucceededEvent(OnePF.Inventory inventory)
    {
        // A null inventory is ignored: prices keep their old values and nothing is consumed.
        if (inventory != null)
        {
            this.inventory = inventory;

            List<OnePF.Purchase> purchases = inventory.GetAllPurchases();

            // Prices are copied before any consume starts, so the buttons get local price strings
            // even if a consume fails.
            GetPrices();

            for (int p = 0; p < purchases.Count; p++)
            {
                // Only purchases in state 0 and of the in-app item type are consumed. Each
                // successful consume reaches consumePurchaseSucceededEvent, which credits that
                // pack.
                if (purchases[p].PurchaseState == 0 && purchases[p].ItemType == "ITEM_TYPE_INAPP")
                {
                    OnePF.OpenIAB.consumeProduct(purchases[p]);
                }
            }
        }
    }

    private void GetPrices()
    {
        // Stores each known SKU's localized price string in GeneralSettings, where
        // SetInAppPricesToButtons reads it on enable. SKUs not in the switch are skipped.
        List<OnePF.SkuDetails> productList = inventory.GetAllAvailableSkus();

        string s = string.Empty;
        for (int p = 0; p < productList.Count; p++)
        {
            s = "SKU: " + productList[p].Sku + ", price: " + productList[p].Price + "\n";

            switch (productList[p].Sku)
            {
                case GP_SMALL_SKU:
                    GeneralSettings.smallCoinsPackPrice = (productList[p].Price);
                    break;
                case GP_MEDIUM_SKU:
                    GeneralSettings.mediumCoinsPackPrice = (productList[p].Price);
                    break;
                case GP_LARGE_SKU:
                    GeneralSettings.largeCoinsPackPrice = (productList[p].Price);
                    break;
                default:
                    break;
            }
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
    }

    private void purchaseSucceededEvent(OnePF.Purchase purchase)
    {
        // The shop's back button reads this flag to choose its target menu. Coins are not added
        // here but after the consume succeeds.
        GeneralSettings.isInAppBought = true;

        OnePF.OpenIAB.consumeProduct(purchase);
    }

    private void purchaseFailedEvent(int errorNumber, string error)
    {
        // An owned item cannot be bought again until it is consumed. The inventory is queried
        // again with no SKU list, and queryInventorySucceededEvent then consumes and credits it.
        if (error.Contains("Item Already Owned"))
        {
            OnePF.OpenIAB.queryInventory();
        }
    }

    private void consumePurchaseSucceededEvent(OnePF.Purchase purchase)
    {
        // Each consume adds its pack's coins: 150, 1000 plus ad removal, or 2300. An unknown SKU
        // adds nothing, but the current values are still saved.
        switch (purchase.Sku)
        {
            case GP_SMALL_SKU:
                GeneralSettings.coins = GeneralSettings.coins + 150;
                break;
            case GP_MEDIUM_SKU:
                GeneralSettings.coins = GeneralSettings.coins + 1000;
                GeneralSettings.isAdsRemovedInt = 1;
                GeneralSettings.isAdsRemoved = true;
                break;
            case GP_LARGE_SKU:
                GeneralSettings.coins = GeneralSettings.coins + 2300;
                break;
            default:
                break;
        }
        // Writing and saving right away keeps the credit across restarts. For example, 200 coins
        // plus the medium pack stores 1200.
        PlayerPrefs.SetInt(GeneralSettings.isAdsRemovedString, GeneralSettings.isAdsRemovedInt);
        PlayerPrefs.SetInt(GeneralSettings.coinsString, GeneralSettings.coins);
        PlayerPrefs.Save();
    }

    private void consumePurchaseFailedEvent(string error)
    {
    }
    #endregion

    #region APP SPECIFIC

    public void QueryInventory()
    {
        // Limits the query to the three shop SKUs so their prices are returned.
        OnePF.OpenIAB.queryInventory(new string[] { GP_SMALL_SKU, GP_MEDIUM_SKU, GP_LARGE_SKU });
    }

    public void PurchaseProduct(int amount)
    {
        // The click sound and showSplash = false take effect even when buying is blocked.
        SoundManager.Instance.SoundClickPlay();

        GeneralSettings.showSplash = false;

        // Purchases are refused without any message when Awake found a listed package.
        if (isInAppDisabled)
        {
            return;
        }

        string sku = GP_SMALL_SKU;

        // Maps the button index to a pack: 0 is small, 1 medium, 2 large. Any other value, such as
        // 5, keeps the small pack.
        switch (amount)
        {
            case 0:
                sku = GP_SMALL_SKU;
                break;
            case 1:
                sku = GP_MEDIUM_SKU;
                break;
            case 2:
                sku = GP_LARGE_SKU;
                break;
            default:
                break;
        }

        // Passes an empty payload. The result arrives through purchaseSucceededEvent or
        // purchaseFailedEvent.
        OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
    }
    #endregion
}
