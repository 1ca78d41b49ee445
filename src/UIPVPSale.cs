using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer of the PvP x2 pack (1v1 wins pay one stake more for a number of matches). The pack is
/// bought through its shop button; closing the popup runs the callback given to Show.
/// </summary>
public class UIPVPSale : SingletonPopup<UIPVPSale>
{
    public Text txtMatchX2;
    public Button btnClose;

    private Action closeCallback;

    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
    }

    /// <summary>
    /// Shows the x2 matches left; closeCallback runs once the popup is closed.
    /// </summary>
    public new void Show(Action closeCallback)
    {
        this.closeCallback = closeCallback;
        if (txtMatchX2 != null)
        {
            txtMatchX2.text = ItemManager.Instance.GetPVPMatchX2() + "/" + ItemManager.Instance.GetMaxPVPMatchX2();
        }
        base.Show(null);
    }

    public void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Action callback = closeCallback;
        closeCallback = null;
        Hide(callback);
        if (UIMultiplayer.instance != null)
        {
            UIMultiplayer.instance.CheckStateX2Reward();
        }
    }
}
