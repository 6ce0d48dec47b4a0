using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;


/// <summary>
/// Singleton wrapper over GoogleIAB. It holds the product list, copies Google's localized price and
/// description into it, and keeps one developer payload for the purchase in flight.
/// </summary>
public class IAB_Manager : MonoBehaviour
{
    // Gets this from the Developer Console.
    public string PublicKey;

    // Used to easily access this script via a singleton pattern
    public static IAB_Manager Instance;

    #region Fields

    #region Private

    // Since the billing result can return before the main UI menu, we check if the cached data is ready first, and then update the main menu (if its not already ready) when it is. 
    private bool IsCachedDataReady;

    // This is only set to true after the listing information about the products is fetched from Google
    private bool ItemDataReady;

    // Used to set how much verbosity you want in debug logging.
    public LogType MinLogLevel = LogType.Log;

    // Used to check support status
    private bool BillingSupported;
    private bool SubscriptionsSupported;

    #endregion

    #region Public

    // This list holds the inventory of products from your Developer app
    public List<IABInventory> ItemList = new List<IABInventory>();

    /// <summary>
    /// A list of handlers to be notified when additional price data is available
    /// </summary>
    public List<IAB_PriceHandler> PriceHandlers = new List<IAB_PriceHandler>();

    /// <summary>
    /// Has codes defining billing responses given from Google
    /// </summary>
    public enum BillingResponses
    {
        BILLING_RESPONSE_RESULT_OK = 0,
        BILLING_RESPONSE_RESULT_USER_CANCELED = 1,
        BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 2,
        BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 3,
        BILLING_RESPONSE_RESULT_DEVELOPER_ERROR = 4,
        BILLING_RESPONSE_RESULT_ERROR = 5,
        BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 6,
        BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 7
    };

    /// <summary>
    /// Has codes defining billing results
    /// </summary>
    public enum BillingCodes
    {
        OK = 0,
        CANCELED = 1,
        NOT_SUPPORTED = 2,
        UNAVAILABLE = 3,
        DEVELOPER_ERROR = 4,
        ERROR = 5,
        ALREADY_OWNED = 6,
        NOT_OWNED = 7
    };

    #endregion

    #region Private

    private string ActiveDeveloperPayload;

    #endregion

    #endregion

    private void DebugLog(string Message, LogType MessageLogType = LogType.Log)
    {
        // Return if the message log type isn't worth displaying
        if (MessageLogType > MinLogLevel)
            return;

        switch (MessageLogType)
        {
            case LogType.Log:
                Debug.Log(Message, this.gameObject);
                break;
            case LogType.Warning:
                Debug.LogWarning(Message, this.gameObject);
                break;
            case LogType.Error:
                Debug.LogError(Message, this.gameObject);
                break;
            // Assert and Exception pass the filter at the default level but print nothing here.
            default:
                break;
        }
    }

    void Awake()
    {
        // Set the instance to this if its null, else set to the prrevious instance
        Instance = (Instance == null) ? this : Instance;
    }

    // Use this for initialization
    void Start()

    {

        // Set product ids to different arrays for different item types
        string[] InAppSKUs = new string[ItemList.Count];
        for (int i = 0; i < ItemList.Count; i++)
        {
            // Every product is sent as an in-app SKU; the other two SKU arrays passed below are
            // empty.
            InAppSKUs[i] = ItemList[i].ProductID;
        }

        // Premium builds never start billing. ItemDataReady then stays false, purchases through
        // the checked overload are refused and price labels keep their placeholder.
        if (!GameManager.Instance.IsPremiumBuild)
        {
            // Initialize billing with the product IDs
            GoogleIAB.Instance().Initialize(PublicKey, InAppSKUs, new string[0] { }, new string[0] { }, string.Empty);
        }
    }


    /// <summary>
    /// True after item data arrives, or after a data failure while cached data is ready.
    /// </summary>
    public bool IsBillingReady()
    {
        return ItemDataReady;
    }

    // Get an IABInventory product by it's productID
    public IABInventory GetItem(string ProductID)
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].IsProductID(ProductID))
            {
                return ItemList[i];
            }
        }
        return null;
    }

    // Update prices
    public void UpdateIABPrices()
    {
        foreach (var handler in PriceHandlers)
        {
            handler.UpdateIABPrices();
        }
    }

    #region MonoBehaviour methods

    void OnEnable()
    {
        // Listen to all billing events
        GoogleIABAgent.OnBillingSupported += OnBillingSupported;
        GoogleIABAgent.OnSubscriptionSupported += OnSubscriptionSupported;
        GoogleIABAgent.OnItemDataReady += OnItemDataReady;
        GoogleIABAgent.OnItemDataFailed += OnItemDataFailed;
        GoogleIABAgent.OnOwnedItemReported += OnOwnedItemReported;
        GoogleIABAgent.OnPurchaseCompleted += OnPurchaseCompleted;
        GoogleIABAgent.OnPurchaseFailed += OnPurchaseFailed;
        GoogleIABAgent.OnPurchaseCancelled += OnPurchaseCancelled;
        GoogleIABAgent.OnItemConsumed += OnItemConsumed;
        GoogleIABAgent.OnItemFailedToConsume += OnItemFailedToConsume;
        GoogleIABAgent.OnReceiptPosted += OnReceiptPosted;
        GoogleIABAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
    }

    void OnDisable()
    {
        GoogleIABAgent.OnBillingSupported -= OnBillingSupported;
        GoogleIABAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
        GoogleIABAgent.OnItemDataReady -= OnItemDataReady;
        GoogleIABAgent.OnItemDataFailed -= OnItemDataFailed;
        GoogleIABAgent.OnOwnedItemReported -= OnOwnedItemReported;
        GoogleIABAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
        GoogleIABAgent.OnPurchaseFailed -= OnPurchaseFailed;
        GoogleIABAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
        GoogleIABAgent.OnItemConsumed -= OnItemConsumed;
        GoogleIABAgent.OnItemFailedToConsume -= OnItemFailedToConsume;
        GoogleIABAgent.OnReceiptPosted -= OnReceiptPosted;
        GoogleIABAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
    }

    #endregion

    public void PurchaseItem(string ProductID)
    {
        // No readiness check here. Each call replaces the payload, so a receipt for an earlier,
        // unfinished purchase no longer matches.
        ActiveDeveloperPayload = GenerateUniqueID();

        // Buy the item by productID
        GoogleIAB.Instance().Purchase(ProductID, GoogleIAB.PurchaseType.INAPP, ActiveDeveloperPayload);    
    }

    // Used to async purchases
    public bool PurchaseItem(string ProductID, out string ErrorMessage)
    {
        // Without item data, prices are unknown and the purchase is refused.
        if (ItemDataReady)
        {
            // Set the payload;
            ActiveDeveloperPayload = GenerateUniqueID();

            // Buy the item by productID;
            GoogleIAB.Instance().Purchase(ProductID, GoogleIAB.PurchaseType.INAPP, ActiveDeveloperPayload);

            ErrorMessage = string.Empty;
            return true;
        }
        else
        {
            ErrorMessage = "You need an active internet connection to purchase items!";
            return false;
        }
    }

    // Generates a random number for the developer payload
    public string GenerateUniqueID()
    {
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            byte[] randomBytes = new byte[4];
            rng.GetBytes(randomBytes);
            // A signed 32-bit random value joined to the tick count with no separator. For
            // example, -42 and 638000000000000000 give "-42638000000000000000".
            return BitConverter.ToInt32(randomBytes, 0).ToString() + DateTime.Now.Ticks.ToString();
        }
    }

    public IABInventory GetItemByProductID(string ProductID)
    {
        foreach (IABInventory item in ItemList)
        {
            // Only the argument is lowercased. Matching then depends on how IsProductID compares
            // it with the stored ID.
            if (item.IsProductID(ProductID.ToLowerInvariant()))
                return item;
        }
        return null;
    }

    #region Billing support events

    //Event handler called when billing is supported, and sends a string with the error response code
    void OnBillingSupported(bool IsSupported, string ResponseCodeString)
    {
        BillingSupported = IsSupported;

        // Cast string to enum
        BillingResponses ResponseCode;
        // Enum.Parse accepts a member name or a numeric string; any other text throws inside the
        // event handler.
        ResponseCode = (BillingResponses)Enum.Parse(typeof(BillingResponses), ResponseCodeString);
    }

    //Event handler called when subscriptions are supported, and sends a string with the error response code
    void OnSubscriptionSupported(bool IsSupported, string ResponseCodeString)
    {
        SubscriptionsSupported = IsSupported;

        // Cast string to enum
        BillingResponses ResponseCode;
        ResponseCode = (BillingResponses)Enum.Parse(typeof(BillingResponses), ResponseCodeString);
    }

    #endregion

    #region Item list events

    // Event when the item list is populated with information from Google
    void OnItemDataReady()
    {
        DebugLog("Item data ready!");

        // With an empty ItemList, ItemDataReady is never set and no price handler is refreshed.
        if (ItemList.Count > 0)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                DebugLog("Item " + i);
                if (GoogleIAB.Instance() != null)
                {
                    DebugLog("Getting SKU info for " + ItemList[i].ProductID);
                    GoogleIABItem googleItem = GoogleIAB.Instance().GetItemInfo(ItemList[i].ProductID);
                    DebugLog("Product ID: " + ItemList[i].ProductID);
                    // Products Google returns no info for keep their previous description and
                    // price.
                    if (googleItem != null)
                    {
                        ItemList[i].ProductDescription = googleItem.description;
                        ItemList[i].FormattedPrices = googleItem.formattedPrice;
                    }
                    else { DebugLog("IABItem is null!"); }
                }
                else
                {
                    DebugLog("Google IAB is null!", LogType.Error);
                }
            }

            DebugLog("Item data done!");

            // Set only after the loop, so handlers read filled prices. It is set even if some
            // products had no info.
            ItemDataReady = true;
            UpdateIABPrices();
        }
        else
        {
            DebugLog("ItemDetailsList is empty!");
        }
    }

    //Event when the item list wasn't populated with information from Google
    private void OnItemDataFailed(string Error)
    {
        DebugLog("ItemDataFailed! " + Error);

        // On failure, purchases stay blocked unless cached data is already ready.
        if (IsCachedDataReady)
        {
            ItemDataReady = true;
            UpdateIABPrices();
        }
    }

    // Event when an item is reported as owned from Google
    private void OnOwnedItemReported(string ProductID)
    {
        DebugLog("Owned item reported: " + ProductID);

    }

    #endregion

    #region Purchase Events

    // Event from IABManager when an item is successfully purchased or restored (by our user)
    void OnPurchaseCompleted(GoogleIABReceipt Receipt)
    {
        // Only the receipt for the purchase this manager started is handled.
        if (Receipt.developerPayload == ActiveDeveloperPayload)
        {
            DebugLog("Product ID: " + Receipt.sku);
            DebugLog("PurchaseTime: " + Receipt.purchaseTime.ToString());
            DebugLog("Order ID: " + Receipt.orderId);
            // The token and receipt data are masked so they don't reach the log.
            DebugLog("Purchase Token: " + (string.IsNullOrEmpty(Receipt.purchaseToken) ? "none" : "[hidden]"));
            DebugLog("Purchase State: " + Receipt.purchaseState);
            DebugLog("Package Name: " + Receipt.packageName);
            DebugLog("JSON Data: " + Receipt.packageName);
            DebugLog("Developer Payload: " + Receipt.developerPayload);
            DebugLog("Data: " + (string.IsNullOrEmpty(Receipt.data) ? "none" : "[hidden]"));

            // Items are not consumed, so nothing else is done with the purchased item
            IABInventory purchasedItem = GetItemByProductID(Receipt.sku);
        }
        // Cleared on every completion, matching or not, so a repeated callback for the same
        // purchase is ignored.
        ActiveDeveloperPayload = string.Empty;
    }

    // Event from IABManager when a purchase fails
    private void OnPurchaseFailed(string ProductID, string Error)
    {
        ActiveDeveloperPayload = string.Empty;

    }

    // Event from IABManager when a purchase is cancelled by the user
    private void OnPurchaseCancelled(string ProductID)
    {
        ActiveDeveloperPayload = string.Empty;

    }

    // For future use
    private void OnItemAlreadyOwned(string ProductID)
    {
        ActiveDeveloperPayload = string.Empty;

    }

    // For future use
    private void OnPurchaseCancelledByGoogle(string ProductID)
    {
        ActiveDeveloperPayload = string.Empty;
    }

    // Event from IABManager when an item is consumed
    private void OnItemConsumed(string ProductID)
    {
        DebugLog("OnItemConsumed (" + ProductID + ")");
    }

    // Event from IABManager when an item failed to consume
    private void OnItemFailedToConsume(string ProductID)
    {
        
    }

    // Event from IABManager when a receipt is posted from Google's backend (Allows bi-directional communication on purchases to/from Google)
    void OnReceiptPosted(string ResponseCode)
    {
        DebugLog("Receipt posted! Server said: " + ResponseCode);

    }

    // Event from IABManager when a receipt failed to post to Google's backend
    void OnFailedToPostReceipt(string Error)
    {
        ActiveDeveloperPayload = string.Empty;
    }

    #endregion
}
