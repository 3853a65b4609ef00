using System;
using UnityEngine;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
using UnityEngine.Purchasing;
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using Bribedex;

/// <summary>
/// Connects Unity Purchasing to PlayFab receipt validation and the purchase success and error
/// frames.
/// </summary>
public class Purchaser : Singleton<Purchaser>, IStoreListener
{
    // Store controller.
    private static IStoreController m_StoreController;
    // Store extension provider.
    private static IExtensionProvider m_StoreExtensionProvider;
    //Currently active product.
    private InAppProduct validProduct;
    // purchase update prices
    public System.Collections.Hashtable updatedPrices;

    /// <summary>
    /// Store references are static, so a replacement instance still sees an earlier initialization.
    /// </summary>
    private static System.Action<bool> bgc;

 
    public Purchaser() { }

    // Constant definitions
    private static string coins_handful = "coins_handful";
    private static string coins_pouch = "coins_pouch";
    private static string coins_bag = "coins_bag";
    private static string coins_box = "coins_box";
    private static string coins_crate = "coins_crate";
    private static string coins_handful_apple = "com.lanretor.potionpunch.handfulofcoins";
    private static string coins_pouch_apple = "com.lanretor.potionpunch.pouchofcoins";
    private static string coins_bag_apple = "com.lanretor.potionpunch.bagofcoins";
    private static string coins_box_apple = "com.lanretor.potionpunch.boxofcoins";
    private static string coins_crate_apple = "com.lanretor.potionpunch.crateofcoins";
    private static string coins_handful_google = "com.lanretor.potionpunch.handfulofcoins";
    private static string coins_pouch_google = "com.lanretor.potionpunch.pouchofcoins";
    private static string coins_bag_google = "com.lanretor.potionpunch.bagofcoins";
    private static string coins_box_google = "com.lanretor.potionpunch.boxofcoins";
    private static string coins_crate_google = "com.lanretor.potionpunch.crateofcoins";

    private static string gems_handful = "gems_handful";
    private static string gems_pouch = "gems_pouch";
    private static string gems_bag = "gems_bag";
    private static string gems_box = "gems_box";
    private static string gems_crate = "gems_crate";
    private static string gems_handful_apple = "com.lanretor.potionpunch.handfulofgems";
    private static string gems_pouch_apple = "com.lanretor.potionpunch.pouchofgems";
    private static string gems_bag_apple = "com.lanretor.potionpunch.bagofgems";
    private static string gems_box_apple = "com.lanretor.potionpunch.boxofgems";
    private static string gems_crate_apple = "com.lanretor.potionpunch.crateofgems";
    private static string gems_handful_google = "com.lanretor.potionpunch.handfulofgems";
    private static string gems_pouch_google = "com.lanretor.potionpunch.pouchofgems";
    private static string gems_bag_google = "com.lanretor.potionpunch.bagofgems";
    private static string gems_box_google = "com.lanretor.potionpunch.boxofgems";
    private static string gems_crate_google = "com.lanretor.potionpunch.crateofgems";

    private static string remove_ads = "remove_ads";
    private static string remove_ads_apple = "com.lanretor.potionpunch.removeads";
    private static string remove_ads_google = "com.lanretor.potionpunch.removeads";


    // Use this for initialization
    void Awake()
    {
        // Only the registered singleton survives; any other copy destroys its own GameObject.
        if (Singleton<Purchaser>.Instance != null)
        {
            if (Singleton<Purchaser>.Instance != this)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }

    private void Initialize()
    {
        // Create the ConfigurationBuilder and UnityEvents to be used with InitializePurchasing().
        // Add products that will be purchasable and indicate its type.
        // Purchasing may be deferred by the StoreController if it cannot connect to the Store
        // When it connects, OnInitialized will be called.
        if (m_StoreController == null)
        {
            // updatedPrices must exist before OnInitialized runs, because that callback writes
            // into it.
            updatedPrices = new System.Collections.Hashtable();
            this.InitializePurchasing();
        }
    }

    /// <summary>
    /// Consumables can be bought repeatedly; remove_ads is NonConsumable, so stores that support
    /// restoring can send it again through ProcessPurchase.
    /// </summary>
    public void InitializePurchasing()
    {

        // 2 check if we are already initialized ...
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder
            .AddProduct(coins_handful, ProductType.Consumable, new IDs { { coins_handful_apple, "AppleAppStore" }, { coins_handful_google, "GooglePlay" } })
            .AddProduct(coins_pouch, ProductType.Consumable, new IDs { { coins_pouch_apple, "AppleAppStore" }, { coins_pouch_google, "GooglePlay" } })
            .AddProduct(coins_bag, ProductType.Consumable, new IDs { { coins_bag_apple, "AppleAppStore" }, { coins_bag_google, "GooglePlay" } })
            .AddProduct(coins_box, ProductType.Consumable, new IDs { { coins_box_apple, "AppleAppStore" }, { coins_box_google, "GooglePlay" } })
            .AddProduct(coins_crate, ProductType.Consumable, new IDs { { coins_crate_apple, "AppleAppStore" }, { coins_crate_google, "GooglePlay" } })

            .AddProduct(gems_handful, ProductType.Consumable, new IDs { { gems_handful_apple, "AppleAppStore" }, { gems_handful_google, "GooglePlay" } })
            .AddProduct(gems_pouch, ProductType.Consumable, new IDs { { gems_pouch_apple, "AppleAppStore" }, { gems_pouch_google, "GooglePlay" } })
            .AddProduct(gems_bag, ProductType.Consumable, new IDs { { gems_bag_apple, "AppleAppStore" }, { gems_bag_google, "GooglePlay" } })
            .AddProduct(gems_box, ProductType.Consumable, new IDs { { gems_box_apple, "AppleAppStore" }, { gems_box_google, "GooglePlay" } })
            .AddProduct(gems_crate, ProductType.Consumable, new IDs { { gems_crate_apple, "AppleAppStore" }, { gems_crate_google, "GooglePlay" } })

            .AddProduct(remove_ads, ProductType.NonConsumable, new IDs { { remove_ads_apple, "AppleAppStore" }, { remove_ads_google, "GooglePlay" } })
            ;

        // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("Checking if store is initialized.");
        // Both references are set together only in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	/// <summary>
	/// Starts a real store purchase, using a general product id such as "coins_pouch".
	/// </summary>
	public void PurchaseInApp(string productId) {
        BuyProductID(productId);
	}

    /// <summary>
    /// This overload never contacts the store; it only shows the success frame for the given
    /// product.
    /// </summary>
    public void PurchaseInApp(string productId, InAppType type, int quantity)
    {
        ShowPurchaseModal(productId, type, quantity);
    }


    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            // If the store is not ready, the user sees the no-internet error; any exception shows
            // the exception error instead.
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... log the attempt ...
                                                                                                                 // ... and ask the store system to buy the product.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
                ShowPurchaseModal("PurchaseFrame.ErrorNoInternet");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            ShowPurchaseModal("PurchaseFrame.ErrorException");
        }
    }




    // Restore purchases previously made by this customer. 
    // Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for safety.
    public void RestorePurchases()
    {
        // DEBUG
        Debug.Log("RESTORE PURCHASE");

        // 1 Check if the platform is apple, like previously ... If it is initialized, we are calling GetExtension<IAppleExtensions> 
        // and calling RestoreTransactions, passing it the callback function to be called when transactions are restored.
        if (!IsInitialized())
        {
            // ... otherwise report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only requested on iPhone and macOS players. Restored products arrive
        // through ProcessPurchase like new purchases.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer )
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        foreach (var item in controller.products.all)
        {
            // The Contains check prevents Hashtable.Add from throwing on a key that is already
            // present. The first cached price for an id stays in place.
            if (!updatedPrices.Contains(item.definition.id))
            {
                updatedPrices.Add(item.definition.id, item.metadata.localizedPriceString);
            }
        }
    }
    /// <summary>
    /// Must be run with StartCoroutine. Buys coins_pouch after a 3 second wait.
    /// </summary>
    public System.Collections.IEnumerator purchaseLater()
    {
        yield return new WaitForSeconds(3);
        PurchaseInApp("coins_pouch");
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The reset means an unrecognized product leaves an empty id with quantity 0.
        validProduct = new InAppProduct(string.Empty, InAppType.Coins, 0);

        int coinAmount = 0;
        int gemAmount = 0;
        bool removeAds = false;

        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, coins_handful, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            coinAmount = 2500;

        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins_pouch, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            coinAmount = 7500;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins_bag, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            coinAmount = 32500;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins_box, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            coinAmount = 106250;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins_crate, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            coinAmount = 250000;
        }

        else if (String.Equals(args.purchasedProduct.definition.id, gems_handful, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gemAmount = 20;

        }
        else if (String.Equals(args.purchasedProduct.definition.id, gems_pouch, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gemAmount = 60;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, gems_bag, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gemAmount = 260;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, gems_box, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gemAmount = 850;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, gems_crate, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gemAmount = 2000;
        }

        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, remove_ads, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            removeAds = true;

        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Each id sets at most one of these three, so at most one assignment takes effect.
        if (coinAmount > 0) { validProduct = new InAppProduct(args.purchasedProduct.definition.id, InAppType.Coins, coinAmount); }
        if (gemAmount > 0) { validProduct = new InAppProduct(args.purchasedProduct.definition.id, InAppType.Gems, gemAmount); }
        if (removeAds) { validProduct = new InAppProduct(args.purchasedProduct.definition.id, InAppType.RemoveAds, 0); }

        // The Unity IAP receipt is a JSON wrapper. Its "Payload" is itself JSON carrying "json"
        // and "signature" fields, and the payload is parsed once for each field.
        var receipt = (args.purchasedProduct.receipt as string);

        var wrapper = (Dictionary<string, object>)MiniJsonExtensions.HashtableFromJson(receipt);
        var payload = (string)wrapper["Payload"];

        // PLAYFAB
        ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest();
        request.ReceiptJson = (string)((Dictionary<string, object>)MiniJsonExtensions.HashtableFromJson(payload))["json"];
        request.Signature = (string)((Dictionary<string, object>)MiniJsonExtensions.HashtableFromJson(payload))["signature"];
        request.CurrencyCode = "USD";
        request.PurchasePrice = 199;

        PlayFabClientAPI.ValidateGooglePlayPurchase(request, OnValidateGoogleResult, OnPlayFabError);

        // Complete tells Unity Purchasing the transaction is finished at once, before PlayFab
        // answers. The reward frame is shown later from the validation callback.
        return PurchaseProcessingResult.Complete;
    }
    

    public void OnValidateResult(ValidateIOSReceiptResult result)
    {
            Debug.Log("PLAYFAB --- Your receipt is valid");
            // validProduct holds only the most recently processed purchase; it is read when the
            // response arrives.
            ShowPurchaseModal(validProduct.productId, validProduct.type, validProduct.quantity);
    }

    public void OnValidateGoogleResult(ValidateGooglePlayPurchaseResult result)
    {
        Debug.Log("PLAYFAB --- Your android receipt is valid");
        ShowPurchaseModal(validProduct.productId, validProduct.type, validProduct.quantity);
    }

    public void OnPlayFabError(PlayFabError error)
    {
            Debug.Log("PLAYFAB --- Your receipt is invalid " + error.ErrorMessage + " wew " + error.ErrorDetails);
            // Any PlayFab error, including a rejected receipt, shows the invalid-receipt error.
            ShowPurchaseModal("PurchaseFrame.ErrorInvalid");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Every failure reason, not only a cancel, shows the cancelled error.
        ShowPurchaseModal("PurchaseFrame.ErrorCancelled");
    }

    public void ShowPurchaseModal(string productId, InAppType type, int quantity)
    {
        // Requires an active GameObject tagged "LoadingIndicator" with a LoadingIndicator
        // component. FindGameObjectWithTag returns null otherwise, and GetComponent then throws.
        LoadingIndicator loadingIndicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        loadingIndicator.HideLoading();
        PPFrameManager.Instance.ShowPurchaseSuccess(productId, type, quantity);

    }

    public void ShowPurchaseModal(string failureReason)
    {
        LoadingIndicator loadingIndicator = GameObject.FindGameObjectWithTag("LoadingIndicator").GetComponent<LoadingIndicator>();
        loadingIndicator.HideLoading();
        // failureReason is passed through unchanged to ShowPurchaseError.
        PPFrameManager.Instance.ShowPurchaseError(failureReason);
    }

    /// <summary>
    /// Store setup is deferred until the first coin frame is shown. When the singleton is null,
    /// nothing happens.
    /// </summary>
    public void StartPurchaser(CoinFrameShownEvent shownEvent)
    {
        if (Singleton<Purchaser>.Instance != null)
        {
            if (Singleton<Purchaser>.Instance == this)
            {
                Initialize();
            }
            else
            {
                GameObject.Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Assumes the EventManager instance exists when enabled; OnDisable tolerates a null instance.
    /// </summary>
    public void OnEnable()
    {
        Singleton<EventManager>.Instance.AddListener<CoinFrameShownEvent>(StartPurchaser);
    }

    public void OnDisable()
    {
        if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<CoinFrameShownEvent>(StartPurchaser);
        }
    }
}
