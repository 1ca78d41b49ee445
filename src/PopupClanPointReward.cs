using UnityEngine.UI;

/// <summary>
/// Shows the clan points of the player and of the clan.
/// </summary>
public class PopupClanPointReward : PopupClan
{
    public Text txtMyPoint;
    public Text txtClanPoint;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public override void Show()
    {
        txtMyPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
        txtClanPoint.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
        base.Show();
    }
}
