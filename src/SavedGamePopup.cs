using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the player a cloud save found for the account: shows its level, gold, crystals and VIP,
/// and answers the callback with true for restore or false for keeping this device's progress,
/// after the popup hides.
/// </summary>
public class SavedGamePopup : SingletonPopup<SavedGamePopup>
{
    public Text txtLevel;
    public Text txtGold;
    public Text txtCrystal;
    public Text txtVip;
    public Button btnRestore;
    public Button btnCancel;

    private Action<bool> callback;

    void Start()
    {
        btnRestore.onClick.AddListener(OnClickRestore);
        btnCancel.onClick.AddListener(OnClickCancel);
    }

    public void SetData(SyncData data, Action<bool> callback)
    {
        this.callback = callback;
        txtLevel.text = Value(data.LevelDC, data.level).ToString();
        txtGold.text = Value(data.goldDC, data.gold).ToString();
        txtCrystal.text = Value(data.CrystalDC, data.crystals).ToString();
        txtVip.text = Value(data.vipDC, data.vip).ToString();
    }

    public void OnClickRestore()
    {
        Answer(true);
    }

    public void OnClickCancel()
    {
        Answer(false);
    }

    private void Answer(bool restore)
    {
        Action<bool> action = callback;
        callback = null;
        Hide(() =>
        {
            if (action != null)
            {
                action(restore);
            }
        });
    }

    /// <summary>
    /// A value of the save: its DecodeData text (the number as text) when there is one, else the
    /// older plain value.
    /// </summary>
    private static int Value(string decoded, int plain)
    {
        int value;
        return int.TryParse(decoded, out value) ? value : plain;
    }
}
