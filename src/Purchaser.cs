/*
 * Sells in-game cash packs and an ad-removal item through Unity IAP. Start triggers a one-time
 * asynchronous store setup that registers six products. The store then calls OnInitialized, which
 * keeps the controller and extension provider in static fields shared by every instance and fills
 * each shop row with a localized price or disables it. Buy buttons route through BuyProductID,
 * which does nothing until setup has completed. The store answers with ProcessPurchase, which
 * validates the receipt, grants coins or the no-ads flag and closes the panel, or with
 * OnPurchaseFailed, which hides the panel and shows an error popup.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;


// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so setup done by one instance is reused by later ones; Start skips initialization
    /// while this is non-null, and BuyProductID and setPrice read products through it.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    [SerializeField] private AudioSource closeAS;
    /// <summary>
    /// Each shop row object; setPrice edits the first Button and the first Text found in its
    /// hierarchy, so the price label must be the Text that search finds first.
    /// </summary>
    [SerializeField] GameObject GO_remove_ads;
    [SerializeField] GameObject GO_cash_25000;
    [SerializeField] GameObject GO_cash_100000;
    [SerializeField] GameObject GO_cash_250000;
    [SerializeField] GameObject GO_cash_500000;
    [SerializeField] GameObject GO_cash_5000000;



    /// <summary>
    /// General product IDs, registered with the builder and matched with ordinal comparison in
    /// giveReward to decide the reward.
    /// </summary>
    private static string kProductIDCash_25000 = "cash_25000";
    private static string kProductIDCash_100000 = "cash_100000";
    private static string kProductIDCash_250000 = "cash_250000";
    private static string kProductIDCash_500000 = "cash_500000";
    private static string kProductIDCash_5000000 = "cash_5000000";
    private static string kProductIDRemoveAds = "remove_ads";

    // Apple App Store-specific product identifiers.
    private static string kProductNameAppleCash_25000 = "cash_25000";
    private static string kProductNameAppleCash_100000 = "cash_100000";
    private static string kProductNameAppleCash_250000 = "cash_250000";
    private static string kProductNameAppleCash_500000 = "cash_500000";
    private static string kProductNameAppleCash_5000000 = "cash_5000000";
    private static string kProductNameAppleRemoveAds = "remove_ads";

    // Google Play Store-specific product identifiers.
    private static string kProductNameGooglePlayCash_25000 = "cash_25000";
    private static string kProductNameGooglePlayCash_100000 = "cash_100000";
    private static string kProductNameGooglePlayCash_250000 = "cash_250000";
    private static string kProductNameGooglePlayCash_500000 = "cash_500000";
    private static string kProductNameGooglePlayCash_5000000 = "cash_5000000";
    private static string kProductNameGooglePlayRemoveAds = "remove_ads";

    // Use this for initialization
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Registers every product under the same ID for both the Apple and Google stores, then hands
    /// this listener to UnityPurchasing, which reports back through OnInitialized or
    /// OnInitializeFailed; the early return stops a second initialization from a repeated call or a
    /// later instance.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDCash_25000, ProductType.Consumable, new IDs
        {
            { kProductNameAppleCash_25000, AppleAppStore.Name },
            { kProductNameGooglePlayCash_25000, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCash_100000, ProductType.Consumable, new IDs
        {
            { kProductNameAppleCash_100000, AppleAppStore.Name },
            { kProductNameGooglePlayCash_100000, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCash_250000, ProductType.Consumable, new IDs
        {
            { kProductNameAppleCash_250000, AppleAppStore.Name },
            { kProductNameGooglePlayCash_250000, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCash_500000, ProductType.Consumable, new IDs
        {
            { kProductNameAppleCash_500000, AppleAppStore.Name },
            { kProductNameGooglePlayCash_500000, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCash_5000000, ProductType.Consumable, new IDs
        {
            { kProductNameAppleCash_5000000, AppleAppStore.Name },
            { kProductNameGooglePlayCash_5000000, GooglePlay.Name },
        });
        // remove_ads is registered like the cash packs; its only effect is the noAds PlayerPrefs
        // flag set in giveReward.
        builder.AddProduct(kProductIDRemoveAds, ProductType.Consumable, new IDs
        {
            { kProductNameAppleRemoveAds, AppleAppStore.Name },
            { kProductNameGooglePlayRemoveAds, GooglePlay.Name },
        });

        // Initialization is asynchronous: no product can be bought or priced until OnInitialized
        // has assigned the static fields.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references must be set; they are assigned together in OnInitialized.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Public entry points for UI buttons; each forwards one general product ID.
    /// </summary>
    public void BuyCash_25000()
    {
        BuyProductID(kProductIDCash_25000);

    }

    public void BuyCash_100000()
    {
        BuyProductID(kProductIDCash_100000);

    }

    public void BuyCash_250000()
    {
        BuyProductID(kProductIDCash_250000);
    }

    public void BuyCash_500000()
    {
        BuyProductID(kProductIDCash_500000);
    }

    public void BuyCash_5000000()
    {
        BuyProductID(kProductIDCash_5000000);
    }

    public void BuyNoAds()
    {
        BuyProductID(kProductIDRemoveAds);
    }

    /// <summary>
    /// Looks the ID up in the controller's product collection and starts a purchase only if the
    /// store reports it available; otherwise, or before setup, it only logs. Exceptions from the
    /// lookup or the purchase call are caught and logged, so they don't leave this method.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e + " \n");
        }
    }

    /// <summary>
    /// Called by the store once it is ready; the references must be stored before the setPrice
    /// calls, because setPrice reads m_StoreController.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // CustomConsole.instance must exist when the store calls back, or this line throws before
        // the references below are stored.
        CustomConsole.instance.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        setPrice(kProductIDCash_25000, GO_cash_25000);
        setPrice(kProductIDCash_100000, GO_cash_100000);
        setPrice(kProductIDCash_250000, GO_cash_250000);
        setPrice(kProductIDCash_500000, GO_cash_500000);
        setPrice(kProductIDCash_5000000, GO_cash_5000000);
        setPrice(kProductIDRemoveAds, GO_remove_ads);

    }

    /// <summary>
    /// When the product is available, enables the row's button and shows the store's localized
    /// price; otherwise disables the button and shows N/A, so an unavailable product can't be
    /// clicked from its row.
    /// </summary>
    void setPrice(string productId, GameObject go)
    {
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            go.GetComponentInChildren<Button>().interactable     = true;
            go.GetComponentInChildren<Text>().text = product.metadata.localizedPriceString;
        }
        else
        {
            Debug.Log("setPrice: FAIL. Either is not found or is not available for purchase");
            go.GetComponentInChildren<Button>().interactable = false;
            go.GetComponentInChildren<Text>().text = "N/A";
        }
    }

    /// <summary>
    /// The static references stay null here, so a later Start retries setup and BuyProductID keeps
    /// reporting the store as uninitialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The validator checks the receipt against the tangle data and the app's bundle identifier; a
    /// failing receipt raises IAPSecurityException, which skips giveReward. Valid or not, the panel
    /// closes and Complete is returned, so the store treats the transaction as finished and does
    /// not deliver it again. Exceptions of any other type are not caught here.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // Logging only; on Apple a receipt can list several products, but the reward is chosen
            // from args, not from these entries.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
            // Reached only when Validate did not throw.
            giveReward(args);
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
        }

        closePanel();

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Picks the reward by ordinal comparison of the purchased ID. Each cash pack adds its amount
    /// to Coins, and every pack except the 25000 one also sets noAds to 1. remove_ads sets only
    /// that flag, and any match plays closeAS. Unknown IDs are logged and grant nothing.
    /// </summary>
    void giveReward(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_25000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            CustomConsole.instance.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 25000);
            closeAS.Play();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_100000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 100000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_250000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 250000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_500000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 500000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCash_5000000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000000);
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
            closeAS.Play();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));           
            PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds,1);
            closeAS.Play();
        }

        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
    }

    /// <summary>
    /// Hides this panel and shows the failure reason in a popup; unlike closePanel it does not
    /// raise InAppBought, so listeners of that event are not told.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        gameObject.SetActive(false);
        CareerMenuUI.instance.Popup("ERROR", string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1} ",
            product.definition.storeSpecificId, failureReason));

    }

    /// <summary>
    /// Raises InAppBought before deactivating this object, so listeners run while the purchase's
    /// PlayerPrefs changes are already made.
    /// </summary>
    public void closePanel()
    {
        EventsManager.TriggerEvent("InAppBought");
        gameObject.SetActive(false);
    }
}
