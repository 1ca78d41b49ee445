using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Join popup: the player types a friend's room code and joins that 1v1 room; the stake is the
/// one the friend chose.
/// </summary>
public class UIDialogJoin : SingletonPopup<UIDialogJoin>
{
    public InputField inputCode;
    public Button btnJoin;
    public Button btnClose;

    void Start()
    {
        btnJoin.onClick.AddListener(() => ClickJoin());
        btnClose.onClick.AddListener(() => ClickClose());
    }

    public void Show()
    {
        inputCode.text = string.Empty;
        Show(null);
    }

    void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    /// <summary>
    /// An empty code does nothing.
    /// </summary>
    public void ClickJoin()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        string code = inputCode.text.Trim();
        if (string.IsNullOrEmpty(code))
        {
            return;
        }
        GameManager.difficultLevelCampaign = 0;
        ItemManager.CheckResetPVPRandomShip();
        PvPGameConfig config = PvPGameConfig.CreateGameConfig(2, 0, BetType.Gold, code, PVPType.PvP1vs1, UIQuickPlay1vs1.MATCH_MINUTES);
        Hide(() =>
        {
            TSingleton<PvPGameFlowHandler>.Instance.JoinRoomWithCode(config);
        });
    }
}
