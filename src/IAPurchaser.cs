using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP. InitializePurchasing registers the products once player data
/// is loaded; a product is granted only in ProcessPurchase, which the store calls for a paid (or
/// restored) purchase. A failed purchase only logs and grants nothing.
/// </summary>
public class IAPurchaser : IStoreListener
{
    public const string PRODUCT_ID_NOADS = "noads";
    public const string PRODUCT_ID_PREMIUM2 = "premium2";
    public const string PRODUCT_ID_BOX = "box";
    public const string PRODUCT_ID_BOX1 = "box1";
    public const string PRODUCT_ID_BOX2 = "box2";
    public const string PRODUCT_ID_BOX3 = "box3";
    public const string PRODUCT_ID_BOX4 = "box4";
    public const string PRODUCT_ID_CASE_RUBY = "case_ruby";
    public const string PRODUCT_ID_CASE_SAPHIRE = "case_saphire";
    public const string PRODUCT_ID_CASE_BLACKPEARL = "case_blackpearl";
    public const string PRODUCT_ID_CASE_EMERALD = "case_emerald";
    public const string PRODUCT_ID_PATTERNCASE1 = "patterncase1";
    public const string PRODUCT_ID_PATTERNCASE2 = "patterncase2";
    public const string PRODUCT_ID_PATTERNCASE3 = "patterncase3";

    /// <summary>
    /// Consumable products that give cases: CASE_IDS[i] cases, CASE_COUNTS[i] of them, for
    /// CASE_PRODUCTS[i]. The ids are the ones the shop's drop info shows (500x cases, 700x boxes).
    /// </summary>
    private static readonly string[] CASE_PRODUCTS = new string[] {
        PRODUCT_ID_BOX, PRODUCT_ID_BOX1, PRODUCT_ID_BOX2, PRODUCT_ID_BOX3, PRODUCT_ID_BOX4,
        PRODUCT_ID_CASE_RUBY, PRODUCT_ID_CASE_SAPHIRE, PRODUCT_ID_CASE_BLACKPEARL, PRODUCT_ID_CASE_EMERALD,
        PRODUCT_ID_PATTERNCASE1, PRODUCT_ID_PATTERNCASE2, PRODUCT_ID_PATTERNCASE3 };
    private static readonly int[] CASE_IDS = new int[] {
        7001, 7001, 7001, 7002, 7003,
        5001, 5002, 5003, 5004,
        5005, 5005, 5005 };
    private static readonly int[] CASE_COUNTS = new int[] {
        1, 1, 5, 1, 1,
        1, 1, 1, 1,
        1, 5, 10 };

    /// <summary>
    /// Premium membership also gives one of each case its drop info shows.
    /// </summary>
    private static readonly int[] PREMIUM_CASE_IDS = new int[] { 5005, 5001, 7003 };

    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;
    private IShopInterface listener;

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_ID_NOADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_ID_PREMIUM2, ProductType.NonConsumable);
        for (int i = 0; i < CASE_PRODUCTS.Length; i++)
        {
            builder.AddProduct(CASE_PRODUCTS[i], ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return storeController != null && storeExtensionProvider != null;
    }

    /// <summary>
    /// listener is told after the product has been granted; it is kept until the next purchase.
    /// </summary>
    public void BuyProduct(string productId, IShopInterface listener)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProduct FAIL. Not initialized.");
            return;
        }
        this.listener = listener;
        storeController.InitiatePurchase(productId);
    }

    /// <summary>
    /// Restored purchases arrive through ProcessPurchase. Only the App Store needs this call; the
    /// other stores restore on their own at initialisation.
    /// </summary>
    public void RestorePurchasesOnlyIOS()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
        {
            Debug.Log("RestorePurchases: " + result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialisation failed: " + error);
    }

    /// <summary>
    /// Grants the product, saves, logs the purchase and tells the listener, in that order.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product product = args.purchasedProduct;
        string productId = product.definition.id;

        if (productId == PRODUCT_ID_PREMIUM2)
        {
            Singleton<PlayerData>.Instance.PremiumMember.Set(true);
            for (int i = 0; i < PREMIUM_CASE_IDS.Length; i++)
            {
                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(PREMIUM_CASE_IDS[i], 1, true, true);
            }
        }
        else if (productId == PRODUCT_ID_NOADS)
        {
            Singleton<PlayerData>.Instance.NoAds.Set(true);
        }
        else
        {
            int idx = Array.IndexOf(CASE_PRODUCTS, productId);
            Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(CASE_IDS[idx], CASE_COUNTS[idx], true, true);
        }

        Singleton<PlayerData>.Instance.Save();
        Analytics.LogIAP(productId, (float)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);

        // Restored purchases have no listener.
        if (listener != null)
        {
            if (productId == PRODUCT_ID_PREMIUM2)
            {
                listener.OnPremiumSuccess();
            }
            else
            {
                listener.OnItemSuccess(productId);
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
    }
}
