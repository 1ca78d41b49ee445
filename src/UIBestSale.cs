using System;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The best sale popup: shows the pack on sale (1..10; its buy buttons are InappButtons) and the
/// time left until the sale ends ("TimeBestSale" + pack). The callback runs when it closes.
/// </summary>
public class UIBestSale : SingletonPopup<UIBestSale>
{
    /// <summary>The content of each pack by its number; entry 0 is not used.</summary>
    public GameObject[] packs;
    public Text txtTime;
    public Button btnClose;

    DateTime timeEnd;

    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
    }

    public void Show(int pack, Action closeCallback = null)
    {
        ItemManager.isBestSaleShowed = true;
        for (int i = 0; i < packs.Length; i++)
        {
            packs[i].SetActive(i == pack);
        }
        timeEnd = Singleton<ItemManager>.Instance.ReadTimestamp("TimeBestSale" + pack, TimeFromToGoogle.Instance.UtcNow());
        ShowTime();
        Show(null, true, closeCallback);
    }

    void Update()
    {
        ShowTime();
    }

    void ShowTime()
    {
        TimeSpan left = timeEnd - TimeFromToGoogle.Instance.UtcNow();
        if (left.TotalSeconds < 0)
        {
            left = TimeSpan.Zero;
        }
        txtTime.text = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", left.Days, left.Hours, left.Minutes, left.Seconds);
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
