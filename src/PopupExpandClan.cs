using UnityEngine.UI;

/// <summary>
/// Shows the leader how full the clan is: its members against its size.
/// </summary>
public class PopupExpandClan : PopupClan
{
    public Text txtMember;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public override void Show()
    {
        txtMember.text = GAMESTATE.clanInfo.memberCount + "/" + GAMESTATE.clanInfo.maxSize;
        base.Show();
    }
}
