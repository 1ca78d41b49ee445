using UnityEngine.UI;

/// <summary>
/// The leader's form for the clan's settings, filled from GAMESTATE.clanInfo; Save sends it
/// through ClanHomeManager.
/// </summary>
public class PopupEditClan : PopupClanForm
{
    public Button btnSave;

    public override void Start()
    {
        base.Start();
        btnSave.onClick.AddListener(() => Submit(Singleton<ClanHomeManager>.Instance.EditClan));
    }

    public override void Show()
    {
        Clan.ClanInfo clan = GAMESTATE.clanInfo;
        Fill(clan.name, clan.description, clan.reqLevel, clan.joinFee, clan.avatar, clan.avatarVip);
        base.Show();
    }
}
