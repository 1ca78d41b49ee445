/*
 * Runs a shop button for an in-app product. On Start it picks the product SKU to buy and the price
 * text to show, from the inspector's coin value, PlayerPrefs flags and ItemManager state. A click
 * sends that SKU to InAppManager.PurchaseProduct. The shared sku field is rewritten in stages:
 * first to an "x2" variant when gobPlus ends up active, then to a "sale" variant, while "offer" is
 * appended only for a price lookup. Each price lookup falls back to the inspector strings
 * priceText or priceSale when GetPrice returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class InappButton : MonoBehaviour
{
    public GameObject oneTimeOffer;
    public Text txtPriceOffer, txtValueOffer;
    public string sku;
    public int coin;
    private Vector3 saveScale;
    public string priceText;
    public Text coinText;
    public string priceSale;
    public GameObject saleactive;
    public GameObject gobPlus;
    public Text txtCoinX2;
    public Text txtSale;
    public Sprite sprSale;
    public Image bgPack1;
    /// <summary>
    /// Holds the x2 SKU while CheckOneTimeOffer appends "offer" for a price lookup, so the suffix
    /// can be dropped again afterwards.
    /// </summary>
    private string skuSaveX2;
    /// <summary>
    /// Holds the SKU as it stood before any x2, offer or sale rewrite. The purchase callback
    /// restores sku from it before rebuilding the button.
    /// </summary>
    private string skuSave;
    /// <summary>
    /// Recomputed on every click from gobPlus visibility and passed as the last PurchaseProduct
    /// argument.
    /// </summary>
    bool isSaleX2 = false;
    /// <summary>
    /// Base crystal amounts, indexed by pack. Doubled displays read from here, e.g. coin 109 reads
    /// index 2 (50) and shows 100. Index 0 can be overwritten to 10 for coin 112.
    /// </summary>
    int[] valueCrystal = new int[] { 6, 20, 50, 120, 400, 800 };
    int valueSave;
    string skuCrystalSub1 = "crystal299";
    string skuCrystalSub1x2 = "crystal299x2";

    // Use this for initialization
    void Start()
    {
        // Runs once on Start. It runs again only after a successful one-time-offer purchase.
        SetInfoShop();
    }

    /// <summary>
    /// The order of steps matters: the base SKU is fixed first, then saved, then replaced by x2
    /// variants, then possibly suffixed with "sale". Each later step builds on the sku left by the
    /// earlier one.
    /// </summary>
    void SetInfoShop()
    {
        // The button hides itself when the PlayerPrefs flag is 1. gobPlus is shown and coinText
        // cleared before the object is deactivated.
        if (coin == 106 && PlayerPrefs.GetInt("RemoveAdsNew") == 1)
        {
            gobPlus.SetActive(true);
            coinText.text = string.Empty;
            this.gameObject.SetActive(false);
            return;
        }

        // For coin 112, a firstCrystalPrice of 3 switches to the "crystal299" SKU, a first amount
        // of 10 and a 2.99$ fallback price. txtValueOffer shows index 0 in either case.
        if (coin == 112)
        {
            if (ItemManager.firstCrystalPrice == 3)
            {
                sku = skuCrystalSub1;
                valueCrystal[0] = 10;
                priceText = "2.99$";
            }

            txtValueOffer.text = valueCrystal[0].ToString();
        }

        // Captured before the crystal and gold branches below can swap in x2 SKUs.
        skuSave = skuSaveX2 = sku;

        // Coin values 107 to 112 are the crystal packs mapped by the switches below.
        if (coin >= 107 && coin <= 112)
        {
            // The offer object is hidden first. CheckOneTimeOffer then shows it again only when
            // the offer for this coin reads 0.
            if (ItemManager.isOneTimeOffer)
            {
                if (oneTimeOffer != null)
                    oneTimeOffer.SetActive(false);
                CheckOneTimeOffer();
            }

            // The x2Crystal flag shows gobPlus on every crystal pack, then the user group turns it
            // off for some packs. For example, group 2 leaves 110 and 112 on their base SKU and
            // price.
            if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
            {
                gobPlus.SetActive(true);
                int groupUser = Singleton<ItemManager>.Instance.GetGroupUserInapp();

                switch (groupUser)
                {
                    case 1:
                        if (coin == 112)
                        {
                            gobPlus.SetActive(false);
                        }
                        break;
                       
                    case 2:
                        if (coin == 112 || coin == 110)
                        {
                            gobPlus.SetActive(false);
                        }
                        break;
                    case 3:
                        if (coin == 112 || coin == 110 || coin == 109)
                        {
                            gobPlus.SetActive(false);
                        }
                        break;
                    case 4:
                        if (coin == 112 || coin == 110 || coin == 109)
                        {
                            gobPlus.SetActive(false);
                        }
                        break;
                }

                // Branches on the resulting gobPlus state rather than the flag, so only packs the
                // group switch left active get the x2 SKU and doubled amount. Coin 112 has no case
                // here and keeps its SKU.
                if (gobPlus.activeInHierarchy)
                {
                    switch (coin)
                    {
                        case 110:
                            sku = "crystal40x2";
                            txtCoinX2.text = (valueCrystal[1] * 2).ToString();
                            break;

                        case 109:
                            sku = "crystal100x2";
                            txtCoinX2.text = (valueCrystal[2] * 2).ToString();
                            break;

                        case 108:
                            sku = "crystal240x2";
                            txtCoinX2.text = (valueCrystal[3] * 2).ToString();
                            break;
                        case 107:
                            sku = "crystal800x2";
                            txtCoinX2.text = (valueCrystal[4] * 2).ToString();
                            break;
                        case 111:
                            sku = "crystal1600x2";
                            txtCoinX2.text = (valueCrystal[5] * 2).ToString();
                            break;
                        
                    } 
                }
               
            }
            else
            {
                gobPlus.SetActive(false);
            }
        }
        // Gold packs pair each listed coin value with its own PlayerPrefs flag, x2Inapp1 to
        // x2Inapp6. Any other value of 1000 or more leaves gobPlus and sku unchanged.
        if (coin >= 1000)
        {
            if (coin == 4000)
            {
                if (PlayerPrefs.GetInt("x2Inapp1", 0) == 1)
                {
                    gobPlus.SetActive(true);
                    sku = "gold8000x2";
                }
                else
                {
                    gobPlus.SetActive(false);
                }
            }
            else if (coin == 400000)
            {
                if (PlayerPrefs.GetInt("x2Inapp2", 0) == 1)
                {
                    gobPlus.SetActive(true);
                    sku = "gold800000x2";
                }
                else
                {
                    gobPlus.SetActive(false);
                }
            }
            else if (coin == 13000)
            {
                if (PlayerPrefs.GetInt("x2Inapp3", 0) == 1)
                {
                    gobPlus.SetActive(true);
                    sku = "gold26000x2";
                }
                else
                {
                    gobPlus.SetActive(false);
                }
            }
            else if (coin == 30000){
            if (PlayerPrefs.GetInt("x2Inapp4", 0) == 1)
            {
                gobPlus.SetActive(true);
                sku = "gold60000x2";
            }
            else
            {
                gobPlus.SetActive(false);
            }
        }
            else if (coin == 70000)
            {
                if (PlayerPrefs.GetInt("x2Inapp5", 0) == 1)
                {
                    gobPlus.SetActive(true);
                    sku = "gold140000x2";
                }
                else
                {
                    gobPlus.SetActive(false);
                }
            }
            else if (coin == 200000)
            {
                if (PlayerPrefs.GetInt("x2Inapp6", 0) == 1)
                {
                    gobPlus.SetActive(true);
                    sku = "gold400000x2";
                }
                else
                {
                    gobPlus.SetActive(false);
                }
            }
        }
        saveScale = this.transform.localScale;

        // PlayerPrefs "ItemSale" holds the coin value of the pack on sale. The sale view needs
        // saleactive to be assigned.
        if (PlayerPrefs.GetInt("ItemSale") == coin && saleactive != null)
        {
            saleactive.SetActive(true);
            if (bgPack1 != null)
            {
                bgPack1.sprite = sprSale;
            }
            string s = string.Empty;
            s = sku;

            // txtSale gets the price of the SKU before the sale suffix, falling back to priceText.
            if (Singleton<InAppManager>.Instance.GetPrice(sku) != null)
            {
                if (txtSale != null)
                {
                    txtSale.text = Singleton<InAppManager>.Instance.GetPrice(sku);
                }
            }
            else
            {
                 if (txtSale != null)
                {
                    txtSale.text = priceText;
                }
            }
            sku = s;
            // sku keeps the "sale" suffix, e.g. "gold8000x2" becomes "gold8000x2sale", so ClickBuy
            // purchases the sale product. coinText shows its price, or priceSale when it is
            // unknown.
            sku = sku + "sale";
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                coinText.text = priceSale;
                Debug.Log("A");
            }
            else
            {
                coinText.text = Singleton<InAppManager>.Instance.GetPrice(sku);
                Debug.Log("B");
            }
        }
        else
        {
            // While the offer object is active, CheckOneTimeOffer has already filled coinText, so
            // it is not overwritten here.
            if (oneTimeOffer == null || (oneTimeOffer != null && !oneTimeOffer.activeInHierarchy))
            {
                if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
                {
                    coinText.text = priceText;
                }
                else
                {
                    coinText.text = Singleton<InAppManager>.Instance.GetPrice(sku);
                }
            }
        }
    }

    /// <summary>
    /// Coins 111 and 112 never show the one-time offer. For 107–110, a GetOneTimeOffer result of 0
    /// shows the offer, swaps in the x2 SKU and shows the doubled amount, e.g. 108 shows 240.
    /// </summary>
    void CheckOneTimeOffer()
    {
        if (coin == 111 || coin == 112)
            return;

        if (Singleton<ItemManager>.Instance.GetOneTimeOffer(coin) == 0)
        {
            if (oneTimeOffer != null)
                oneTimeOffer.SetActive(true);

            switch (coin)
            {
                case 110:
                    sku = "crystal40x2";
                    txtValueOffer.text = (valueCrystal[1] * 2).ToString();
                    break;

                case 109:
                    sku = "crystal100x2";
                    txtValueOffer.text = (valueCrystal[2] * 2).ToString();
                    break;

                case 108:
                    sku = "crystal240x2";
                    txtValueOffer.text = (valueCrystal[3] * 2).ToString();
                    break;

                case 107:
                    sku = "crystal800x2";
                    txtValueOffer.text = (valueCrystal[4] * 2).ToString();
                    break;
            }

            skuSaveX2 = sku;
            // The "offer" suffix is used only to look up txtPriceOffer, falling back to priceSale.
            sku = sku + "offer";
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                txtPriceOffer.text = priceSale;
            }

            else
            {
                txtPriceOffer.text = Singleton<InAppManager>.Instance.GetPrice(sku);
            }

            // sku goes back to the x2 SKU without the suffix, so a click buys the x2 product and
            // coinText shows its price.
            sku = skuSaveX2;
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                coinText.text = priceText;
            }
            else
            {
                coinText.text = Singleton<InAppManager>.Instance.GetPrice(sku);
            }
        }
    }

    /// <summary>
    /// Unity calls this when the mouse is released over the same collider it was pressed on, so the
    /// object needs a Collider for it to fire.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        ClickBuy();
    }

    /// <summary>
    /// Only index 1 is handled. It checks connectivity, buys the current sku, and on success adds
    /// 10 to ItemManager.numPower and refreshes it.
    /// </summary>
    void BuyItem(int index)
    {
        switch (index)
        {
            case 1:
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Error. Check internet connection!");
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet), null, null, string.Empty);
                    return;
                }
                
                Singleton<InAppManager>.Instance.PurchaseProduct(sku, coin, IapStatus.BuyItem, (PurchaseCallBack shop) =>
                {
                    if (shop.success == true)
                    {
                        ItemManager.numPower += 10;
                        Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    }
                    else
                    {
                        // A cancelled purchase returns silently. Any other failure shows the
                        // localized payment-failed dialog.
                        if (shop.cancel == true)
                        {
                            return;
                        }
                        ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null, string.Empty);
                        return;
                    }
                }, true);

                break;
        }

    }

    /// <summary>
    /// Plays the click sound, records whether the x2 badge is showing, checks connectivity, then
    /// purchases whatever sku SetInfoShop left.
    /// </summary>
    public void ClickBuy()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (gobPlus != null && gobPlus.activeInHierarchy == true)
        {  
            isSaleX2 = true;
        }

        else
        { 
            isSaleX2 =false;
        }
        // With no connection, a localized dialog is shown and no purchase is started.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet), null, null, string.Empty);
            return;
        }
      
        Singleton<InAppManager>.Instance.PurchaseProduct(sku, coin, IapStatus.BuyItem, (PurchaseCallBack shop) =>
        {
            // A parent DialogSaleItem is hidden on every result, including failure and cancel,
            // because this runs before the success check.
            DialogSaleItem shopNew = this.GetComponentInParent<DialogSaleItem>();
            if (shopNew != null)
            {
                ABIPlugins.SingletonPopup<DialogSaleItem>.Instance.Hide();
            }

            if (shop.success == true)
            {
                // After a successful purchase while the offer for this crystal pack reads 0, sku
                // is restored to the saved base SKU and the offer is recorded with
                // SetOneTimeOffer. txtValueOffer then shows the base amount, e.g. 20 for coin 110.
                if (coin >= 107 && coin <= 112)
                {
                    if (ItemManager.isOneTimeOffer == true)
                    {
                        if (Singleton<ItemManager>.Instance.GetOneTimeOffer(coin) == 0)
                        {
                            Debug.Log("ResetShop:" + skuSave);
                            sku = skuSave;
                            switch (coin)
                            {
                                case 110:
                                    valueSave = valueCrystal[1];
                                    break;

                                case 109:
                                    valueSave = valueCrystal[2];
                                    break;

                                case 108:
                                    valueSave = valueCrystal[3];
                                    break;

                                case 107:
                                    valueSave = valueCrystal[4];
                                    break;
                            }
                            Singleton<ItemManager>.Instance.SetOneTimeOffer(coin);
                            txtValueOffer.text = valueSave.ToString();
                            // Rebuilds SKU, badge and price text from the restored base SKU now
                            // that the offer has been recorded.
                            SetInfoShop();
                        }
                    }
                }
            }
            else
            {
                // Cancel returns without a message. Other failures show the payment-failed dialog.
                if (shop.cancel == true)
                {
                    return;
                }
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null, string.Empty);
                return;
            }
        }, isSaleX2);
    }
}

/// <summary>
/// Result handed to purchase callbacks. The shown code reads only success and cancel.
/// </summary>
public class PurchaseCallBack
{
    public bool success;
    public bool cancel;
    public int vipPoint;
}
