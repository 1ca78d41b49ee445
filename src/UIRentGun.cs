using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship rental offer: shows the ship of Rentmanager's current pack; renting pays the price in
/// crystals and starts the rental for timeRent seconds.
/// </summary>
public class UIRentGun : SingletonPopup<UIRentGun>
{
    public List<GameObject> listShip = new List<GameObject>();
    public Text txtPrice;
    public int price;
    public int timeRent;
    public Button btnRent;
    public Button btnClose;

    private void Start()
    {
        btnRent.onClick.AddListener(Rent);
        btnClose.onClick.AddListener(() => Hide());
    }

    /// <summary>
    /// Pack indexes are ship numbers from 1, so index 1 shows listShip[0].
    /// </summary>
    private void OnEnable()
    {
        int index = Rentmanager.instance._current_minirent.index;
        for (int i = 0; i < listShip.Count; i++)
        {
            listShip[i].SetActive(i == index - 1);
        }
        txtPrice.text = price.ToString("N0");
    }

    void Rent()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (Singleton<GoldInapp>.Instance.CheckCrystal(price))
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_rent_buy), () =>
            {
                Singleton<GoldInapp>.Instance.UpdateCrystal(-price, SpendCrystal.LiveOps);
                Rentmanager.instance.Action_Rent(timeRent);
                Hide();
            }, null, string.Empty);
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () => DialogInapp.Instance.Show(3, false), null, string.Empty);
        }
    }
}
