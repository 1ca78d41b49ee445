using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's billing over Unity IAP. It registers the products with the store, answers their
/// prices and buys one for a shop button. Only when the store confirms the payment does it pay
/// what the purchase grants: gold (coin 1000 and up is the amount) or crystals (coins 107..112),
/// doubled for an x2 offer; no ads (coin 106); a subscription; and VIP points, one per dollar of
/// the price, which raise the VIP level by the point thresholds.
/// </summary>
public class InAppManager : Singleton<InAppManager>, IStoreListener
{
    /// <summary>VIP points needed for VIP 1..12.</summary>
    static readonly int[] pointVip = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000 };

    const string SKU_REMOVE_ADS = "removeads";
    const string SKU_SUB_GOLD = "sub_gold_renewable";
    const string SKU_SUB_CRYSTAL = "sub_crystal_renewable";
    const string SKU_SUB_LEGENDARY = "sub_legendary_renewable";

    /// <summary>The gold and crystal packs, each with its x2 offer (double the amount, same price).</summary>
    static readonly string[] consumables =
    {
        "gold4000", "gold8000x2", "gold13000", "gold26000x2", "gold30000", "gold60000x2",
        "gold70000", "gold140000x2", "gold200000", "gold400000x2", "gold400000", "gold800000x2",
        "crystal6", "crystal299", "crystal299x2", "crystal20", "crystal40x2", "crystal50", "crystal100x2",
        "crystal120", "crystal240x2", "crystal400", "crystal800x2", "crystal800", "crystal1600x2",
    };

    IStoreController storeController;
    IExtensionProvider storeExtensions;

    // The purchase on its way: what it grants and whom to answer.
    int buyCoin;
    IapStatus buyStatus;
    bool buyX2;
    Action<PurchaseCallBack> buyCallback;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        InitializePurchasing();
    }

    void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string sku in consumables)
        {
            builder.AddProduct(sku, ProductType.Consumable);
        }
        builder.AddProduct(SKU_REMOVE_ADS, ProductType.NonConsumable);
        builder.AddProduct(SKU_SUB_GOLD, ProductType.Subscription);
        builder.AddProduct(SKU_SUB_CRYSTAL, ProductType.Subscription);
        builder.AddProduct(SKU_SUB_LEGENDARY, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        return storeController != null && storeExtensions != null;
    }

    /// <summary>
    /// The store's price text of the product, or null when the store is not ready or does not sell
    /// it (the buttons then show their own price).
    /// </summary>
    public string GetPrice(string sku)
    {
        if (!IsInitialized())
        {
            return null;
        }
        Product product = storeController.products.WithID(sku);
        if (product == null || !product.availableToPurchase)
        {
            return null;
        }
        return product.metadata.localizedPriceString;
    }

    /// <summary>
    /// Buys the product; the callback hears whether it was paid (and the VIP points it gave), or
    /// cancelled. coin says what it grants; isSaleX2 (or an x2 sku) doubles the gold or crystals.
    /// </summary>
    public void PurchaseProduct(string sku, int coin, IapStatus status, Action<PurchaseCallBack> callback, bool isSaleX2 = false)
    {
        Product product = IsInitialized() ? storeController.products.WithID(sku) : null;
        if (product == null || !product.availableToPurchase)
        {
            Debug.Log("PurchaseProduct FAIL. Not purchasing product: " + sku);
            callback(new PurchaseCallBack());
            return;
        }
        buyCoin = coin;
        buyStatus = status;
        buyX2 = isSaleX2 || sku.EndsWith("x2");
        buyCallback = callback;
        Singleton<WaitScene>.Instance.ShowProcessInapp();
        storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// Asks the store for the products the player owns again; only the App Store needs asking, other
    /// stores hand them over when billing starts.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
            {
                Debug.Log("RestorePurchases continuing: " + result);
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        // What the store says the player still owns is given back.
        foreach (Product product in controller.products.all)
        {
            if (product.hasReceipt)
            {
                Restore(product);
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (buyCallback == null)
        {
            Restore(e.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }
        PurchaseCallBack result = new PurchaseCallBack();
        result.success = true;
        result.vipPoint = Grant(e.purchasedProduct);
        Answer(result);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("OnPurchaseFailed: " + (product == null ? string.Empty : product.definition.id) + ", " + reason);
        PurchaseCallBack result = new PurchaseCallBack();
        result.cancel = reason == PurchaseFailureReason.UserCancelled;
        Answer(result);
    }

    void Answer(PurchaseCallBack result)
    {
        Singleton<WaitScene>.Instance.HideProcessInapp();
        Action<PurchaseCallBack> callback = buyCallback;
        buyCallback = null;
        if (callback != null)
        {
            callback(result);
        }
    }

    /// <summary>Pays a purchase and answers the VIP points it gave.</summary>
    int Grant(Product product)
    {
        string sku = product.definition.id;
        if (buyStatus == IapStatus.Subscription)
        {
            Singleton<ClientSubscriptionManager>.Instance.GetSubscription(SubscriptionOf(sku));
        }
        else if (buyCoin >= 1000)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(buyX2 ? buyCoin * 2 : buyCoin, CollectGold.Inapp);
        }
        else if (buyCoin >= 107 && buyCoin <= 112)
        {
            int crystal = CrystalOf(buyCoin, sku);
            Singleton<GoldInapp>.Instance.UpdateCrystal(buyX2 ? crystal * 2 : crystal, CollectCrystal.Inapp);
        }
        else if (buyCoin == 106)
        {
            PlayerPrefs.SetInt("RemoveAdsNew", 1);
        }
        DecodeData.Set(GAMESTATE.FIRST_BUY_INAPP, 1);
        int vipPoint = (int)Math.Ceiling(product.metadata.localizedPrice);
        AddVipPoint(vipPoint);
        return vipPoint;
    }

    /// <summary>Gives back a product the player owns: no ads, or a running subscription.</summary>
    void Restore(Product product)
    {
        string sku = product.definition.id;
        if (sku == SKU_REMOVE_ADS)
        {
            PlayerPrefs.SetInt("RemoveAdsNew", 1);
        }
        else if (product.definition.type == ProductType.Subscription)
        {
            SubscriptionInfo info = new SubscriptionManager(product, null).getSubscriptionInfo();
            Singleton<HandleSubscriptions>.Instance.ReceiveSubscriptionProduct(info, sku, false);
        }
    }

    /// <summary>The crystals of a shop pack by its coin; the first pack gives 10 at 2.99$, else 6.</summary>
    static int CrystalOf(int coin, string sku)
    {
        switch (coin)
        {
            case 107:
                return 400;
            case 108:
                return 120;
            case 109:
                return 50;
            case 110:
                return 20;
            case 111:
                return 800;
            default:
                return sku.StartsWith("crystal299") ? 10 : 6;
        }
    }

    static SubscriptionState SubscriptionOf(string sku)
    {
        switch (sku)
        {
            case SKU_SUB_GOLD:
                return SubscriptionState.GoldenSubscription;
            case SKU_SUB_CRYSTAL:
                return SubscriptionState.CrystalSubcription;
            default:
                return SubscriptionState.LegendarySubscription;
        }
    }

    void AddVipPoint(int point)
    {
        int total = DecodeData.Get(GAMESTATE.VIP_POINT, 0) + point;
        DecodeData.Set(GAMESTATE.VIP_POINT, total);
        PlayerPrefs.SetInt("PointVip", total);
        int vip = 0;
        while (vip < pointVip.Length && total >= pointVip[vip])
        {
            vip++;
        }
        if (vip > DecodeData.Get(GAMESTATE.VIP, 0))
        {
            Singleton<ItemManager>.Instance.SetVip(vip, pointVip.Length);
        }
    }
}
