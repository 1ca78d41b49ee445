/*
 * Popup that sells the current live-ops item for crystals. Start copies the price, PlayerPrefs key
 * and 1-based id from Rentmanager.instance.currentLiveOps, then shows the matching listLiveOps
 * entry. BuyLiveOps checks the crystal balance and, through a DialogConfirm prompt, either
 * completes the purchase or sends the player to the in-app store.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Localization;
using Firebase.Database;
using Firebase.Analytics;
using System;
using BraroTo;
using Newtonsoft.Json;

public class UILiveOps : ABIPlugins.SingletonPopup<UILiveOps>
{
    public Text price;
    public Image avatar;
    public Text name;
    public Button btnClose;

    /// <summary>
    /// Indexed by live-ops id minus one, so entry 0 belongs to id 1.
    /// </summary>
    public FullLiveOps[] listLiveOps;
    int _price = 0;
    string reference = "";
    int id = 0;
    // Use this for initialization
	void Start ()
    {
        btnClose.onClick.AddListener(() => Hide());
        _price = Rentmanager.instance.currentLiveOps.price;
        reference = Rentmanager.instance.currentLiveOps.reference;
        id = Rentmanager.instance.currentLiveOps.id;
        // id must be between 1 and listLiveOps.Length, or this lookup throws.
        name.text = listLiveOps[id-1]._name;
        listLiveOps[id - 1]._obj.SetActive(true);
    }
	
	public void BuyLiveOps()
    {
        if (GoldInapp.Instance.CheckCrystal(_price))
        {
            // Nothing is spent until the player confirms. The callback deducts the crystals,
            // stores 1 under the reference key, and shows the success dialog only after this popup
            // has finished hiding.
            ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_rent_buy), () => {
                GoldInapp.Instance.UpdateCrystal(-_price, SpendCrystal.LiveOps);
                PlayerPrefs.SetInt(reference, 1);
                FirebaseAnalytics.LogEvent("LiveOps", "parameter", 0);
                GAMESTATE.hasLiveOps = 0;
                Hide(()=> { DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_success), null, null, string.Empty); });
            });
        }
        else
        {
            // With too few crystals, confirming opens the in-app store instead.
            ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () => {InApp(); });         
        }        
    }
    public void InApp()
    {
        DialogInapp.Instance.Show(3, false);
    }
    public void ShowDialog(string mes, System.Action YesAction)
    {
        DialogConfirm.Instance.Show(mes, YesAction, null, string.Empty);
    }

    public void Show()
    {
        Show(null, true, null);
    }
}
