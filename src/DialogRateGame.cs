using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the game. Rating is kept ("RateGame") so the question is not asked
/// again; either answer closes it and runs the caller's next step.
/// </summary>
public class DialogRateGame : ABIPlugins.SingletonPopup<DialogRateGame>
{
    public Button btnRate;
    public Button btnLater;

    private Action onClose;

    private void Start()
    {
        if (btnRate != null)
        {
            btnRate.onClick.AddListener(ClickRate);
        }
        if (btnLater != null)
        {
            btnLater.onClick.AddListener(ClickLater);
        }
    }

    /// <summary>
    /// Shows the question; onClose runs once it is answered.
    /// </summary>
    public new void Show(Action onClose)
    {
        this.onClose = onClose;
        ItemManager.isShowRate = true;
        base.Show();
    }

    public void ClickRate()
    {
        PlayerPrefs.SetInt("RateGame", 1);
        Close();
    }

    public void ClickLater()
    {
        Close();
    }

    private void Close()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.isShowRate = false;
        Action callback = onClose;
        onClose = null;
        Hide(callback);
    }
}
