/*
 * Subscription offer popup for one of three tiers, chosen by
 * ClientSubscriptionManager.showSubscription. Start initializes the chosen tier, which records its
 * sku and pack id. ClickBuy purchases with those values, and ClickClose counts the dismissal for
 * the same pack id. ItemManager.isSubcriptionShow is raised while the popup is alive and lowered
 * on close or destroy. closeAction runs after a successful purchase, after closing and on destroy.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UiSubscription : SingletonPopup<UiSubscription>
{
    public Button btnClose;
    public Action closeAction;


    [Header("Golden")]
    public GameObject Golden;
    public GameObject textGoldAndroid;
    public GameObject textGoldIos;
    public GameObject btnRestore1;
    public Button btnBuyGoldSub;
    public Text txtTitleGold1;
    public Text txtTitleGold2;
    public Text txtTitleGold2_ios;
    public String priceGoldDefault;
    /// <summary>
    /// Store product id for this tier; InitGolden passes it to InitIapPrice, which copies it into
    /// sku for ClickBuy.
    /// </summary>
    String skuGolden = "sub_gold_renewable";

    [Header("Crystal")]
    public GameObject Crystal;
    public GameObject textCrystalAndroid;
    public GameObject textCrystalIos;
    public GameObject btnRestore2;
    public Button btnBuyCrystalSub;
    public Text txtTitleCrystal1;
    public Text txtTitleCrystal2;
    public Text txtTitleCrystal2_ios;
    public String priceCrystalDefault;
    String skuCrystal = "sub_crystal_renewable";

    [Header("Legendary")]
    public GameObject Legendary;
    public GameObject textLegendaryAndroid;
    public GameObject textLegendaryIos;
    public GameObject btnRestore3;
    public Button btnBuyLegendarySub;
    public Text txtTitleLegendary1;
    public Text txtTitleLegendary2_ios;
    public Text txtTitleLegendary2;
    public String priceLegendaryDefault;
    String skuLegendary = "sub_legendary_renewable";


    /// <summary>
    /// Remote-config value, capped at 2 in Start.
    /// </summary>
    private int subController;
    /// <summary>
    /// Set by the shown tier's Init method and read by ClickBuy, so a purchase needs Start to have
    /// run an Init method first.
    /// </summary>
    private string sku;
    private string priceDefault;

    private void Start()
    {
        // Raised first so other code can tell the popup is open; ClickClose and OnDestroy lower
        // it.
        ItemManager.isSubcriptionShow = true;
        subController = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.subscription_controller);
        // Values above 2 are capped at 2; smaller values, negatives included, pass through
        // unchanged.
        if (subController > 2)
        {
            subController = 2;
        }
        if (ClientSubscriptionManager.showSubscription == SubscriptionState.GoldenSubscription)
        {
            InitGolden();
        }
        else if (ClientSubscriptionManager.showSubscription == SubscriptionState.CrystalSubcription)
        {
            InitCrystal();
        }
        else if (ClientSubscriptionManager.showSubscription == SubscriptionState.LegendarySubscription)
        {
            InitLegendary();
        }
        else if (ClientSubscriptionManager.showSubscription == SubscriptionState.none)
        {
            // With no tier selected the popup hides itself, but the listeners below are still
            // added.
            Hide();
        }
        // Listeners are added once here. All three buy buttons share ClickBuy, which relies on the
        // sku of whichever tier was initialized.
        btnClose.onClick.AddListener(() => { ClickClose(); });

        btnBuyCrystalSub.onClick.AddListener(ClickBuy);
        btnBuyGoldSub.onClick.AddListener(ClickBuy);
        btnBuyLegendarySub.onClick.AddListener(ClickBuy);
    }

    public void ClickClose()
    {
        ItemManager.isSubcriptionShow = false;
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Dismissals are counted per pack id, so closing the gold offer twice adds 2 to the count
        // for pack 1.
        var countShow = ItemManager.Instance.GetCountShowSub(ItemManager.idPackSub)  + 1;
        ItemManager.Instance.SetCountShowSub(ItemManager.idPackSub, countShow);
        // closeAction runs in Hide's completion callback, after the popup has hidden.
        Hide(() => { closeAction?.Invoke(); });
    }

    /// <summary>
    /// A null callback keeps any earlier closeAction rather than clearing it. The two-argument call
    /// goes to the base Show overload.
    /// </summary>
    public new void Show(Action callback = null)
    {
        if (callback != null)
        {
            closeAction = callback;
        }
        Show(null, true);
        
    }

    /// <summary>
    /// Also runs closeAction here, so a caller's callback fires even when the popup is destroyed
    /// without ClickClose.
    /// </summary>
    private void OnDestroy()
    {
        ItemManager.isSubcriptionShow = false;
        closeAction?.Invoke();
    }

    #region SUB
    /// <summary>
    /// Records sku and default price, then returns the store's price string, or defaultPrice when
    /// the store gives null or empty.
    /// </summary>
    string InitIapPrice(string currentSku, string defaultPrice)
    {
        sku = currentSku;
        priceDefault = defaultPrice;
        if (string.IsNullOrEmpty(InAppManager.Instance.GetPrice(sku)))
        {
            return priceDefault;
        }
        else
        {
            return InAppManager.Instance.GetPrice(sku);
        }
    }

    /// <summary>
    /// Shows the gold panel with its price from InitIapPrice. It turns the Android text on and the
    /// iOS text and restore button off on every platform, fills the titles with the price, and sets
    /// pack id 1. InitCrystal and InitLegendary repeat this with pack ids 2 and 3.
    /// </summary>
    private void InitGolden()
    {
        Golden.SetActive(true);
        var IAPPack = InitIapPrice(skuGolden, "4.99$");
        textGoldAndroid.SetActive(true);
        textGoldIos.SetActive(false);
        btnRestore1.SetActive(false);
        txtTitleGold1.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_1", IAPPack, null);
        // title_sub_2 takes the localized tier name and the price as its two arguments.
        txtTitleGold2.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2", LocalizationManager.Instance.GetLocalizedValue("txt_goldsub"), IAPPack);
        txtTitleGold2_ios.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2_ios", LocalizationManager.Instance.GetLocalizedValue("txt_goldsub"), IAPPack);
        ItemManager.idPackSub = 1;
    }

    private void InitCrystal()
    {
        Crystal.SetActive(true);
        var IAPPack = InitIapPrice(skuCrystal, "9.99$");
        textCrystalAndroid.SetActive(true);
        textCrystalIos.SetActive(false);
        btnRestore2.SetActive(false);
        txtTitleCrystal1.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_1", IAPPack, null);
        txtTitleCrystal2.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2", LocalizationManager.Instance.GetLocalizedValue("txt_crystalsub"), IAPPack);
        txtTitleCrystal2_ios.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2_ios", LocalizationManager.Instance.GetLocalizedValue("txt_crystalsub"), IAPPack);
        ItemManager.idPackSub = 2;
    }

    private void InitLegendary()
    {
        Legendary.SetActive(true);
        var IAPPack = InitIapPrice(skuLegendary, "19.99$");
        textLegendaryAndroid.SetActive(true);
        textLegendaryIos.SetActive(false);
        btnRestore3.SetActive(false);
        txtTitleLegendary1.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_1", IAPPack, null);
        txtTitleLegendary2.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2", LocalizationManager.Instance.GetLocalizedValue("txt_legendarysub"), IAPPack);
        txtTitleLegendary2_ios.text = LocalizationManager.Instance.GetLocalizedValue("title_sub_2_ios", LocalizationManager.Instance.GetLocalizedValue("txt_legendarysub"), IAPPack);
        ItemManager.idPackSub = 3;
    }

    public void ClickBuy()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Offline players get a localized message and no purchase attempt.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet));
            return;
        }
        // Each outcome hides the popup first and acts in Hide's completion. Success hides the gift
        // screen's subscription button when no gameplay UI exists, shows the VIP points earned and
        // runs closeAction. Cancel only hides. Any other result shows the payment failure message,
        // and closeAction is not run.
        InAppManager.Instance.PurchaseProduct(sku, ItemManager.idPackSub, IapStatus.Subscription, (shop) =>
        {
            if (shop.success)
            {
                Hide(() =>
                {

                    if (UIGameplay.instance == null)
                    {
                        Giftcontrol.Instance.btnSubscription.gameObject.SetActive(false);
                    }
                    DialogGetVipPoint.Instance.Show(shop.vipPoint);
                    closeAction?.Invoke();
                });
            }
            else if (shop.cancel)
            {
                Hide(() => { });
            }
            else
            {
                Hide(() =>
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail));
                });
            }
    }, true);
    }
    #endregion

    /// <summary>
    /// Plays a click and opens the terms page in the browser; the two methods below do the same for
    /// their own pages.
    /// </summary>
    public void ClickTermOfService()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Application.OpenURL("https://www.studio.example/terms-of-service");
    }
    public void ClickPrivacyPolicy()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Application.OpenURL("https://www.studio.example/policy");
    }
    public void ClickSubscriptionTerm()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Application.OpenURL("https://www.studio.example/subscription-terms");
    }
    /// <summary>
    /// Hands restoring to InAppManager, with no sound or UI change here.
    /// </summary>
    public void ReStore()
    {
        InAppManager.Instance.RestorePurchases();
    }
}
