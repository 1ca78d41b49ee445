using System;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sale pack popup: shows one SalePackType pack (its buy buttons are InappButtons whose coin
/// is the pack id), either at its normal price or on sale. The callback runs when it closes,
/// whether closed or bought.
/// </summary>
public class DialogSaleItem : SingletonPopup<DialogSaleItem>
{
    /// <summary>The content of each pack by its SalePackType id.</summary>
    public GameObject[] packs;
    public GameObject saleTag;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
    }

    /// <summary>
    /// Shows today's pack (ItemManager.showedPack). On sale, it becomes the stored sale item, so
    /// its button sells the sale sku and the home button shows it; the x2 crystal pack turns on
    /// the double crystal offer of the shop.
    /// </summary>
    public void ShowRandom(Action closeCallback, bool isSale = false)
    {
        int pack = (int)ItemManager.showedPack;
        if (isSale)
        {
            PlayerPrefs.SetInt("ItemSale", pack);
            PlayerPrefs.SetInt("TimeSale", TimeFromToGoogle.Instance.Now().DayOfYear);
        }
        if (ItemManager.showedPack == SalePackType.X2InappCrystal)
        {
            PlayerPrefs.SetInt("x2Crystal", 1);
        }
        Show(pack, isSale, closeCallback);
    }

    public void Show(int pack, bool isSale, Action closeCallback = null)
    {
        for (int i = 0; i < packs.Length; i++)
        {
            packs[i].SetActive(i == pack);
        }
        saleTag.SetActive(isSale);
        Show(null, true, closeCallback);
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
