/*
 * Fills a popup from a clan's info, the rank text and the member list, then shows it. The join
 * button sends the stored clan's fee and id to ClanHomeManager, and close goes back through its
 * BackAction.
 */
using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another clan's page: its settings, rank and members, with the button to ask to join it.
/// </summary>
public class ShowClanDetailInfor : PopupClan
{
    public Image avatar;
    public Text txtName;
    public Text txtRank;
    public Text txtPoint;
    public Text txtMember;
    public Text txtLevel;
    public Text txtFee;
    public Text txtDescription;
    public HandleListMemberInfor listMember;
    public Button btnJoin;
    public Button btnClose;
    /// <summary>
    /// The clan last shown; Join uses its fee and id.
    /// </summary>
    private ClanInfo clan;

    public override void Start()
    {
        base.Start();
        btnJoin.onClick.AddListener(Join);
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    /// <summary>
    /// All texts are filled before base.Show, so the popup appears with this clan's data. The
    /// member count shows as count/max, for example 12/30.
    /// </summary>
    public void ShowDetailClan(List<MemberInfo> members, string rank, ClanInfo clan)
    {
        this.clan = clan;
        avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(clan.avatar, clan.avatarVip);
        txtName.text = clan.name;
        txtRank.text = rank;
        txtPoint.text = clan.clanPoint.ToString("N0");
        txtMember.text = clan.memberCount + "/" + clan.maxSize;
        txtLevel.text = clan.reqLevel.ToString();
        txtFee.text = clan.joinFee.ToString("N0");
        txtDescription.text = clan.description;
        listMember.ShowList(members);
        base.Show();
    }

    void Join()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<ClanHomeManager>.Instance.JoinClan(clan.joinFee, clan.clanId);
    }
}
