/*
 * Binds a list of clans to a fixed set of UI rows: row i shows clan i, and rows past the list's
 * end are hidden. Each shown row's button opens that clan's members through ClanHomeManager.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the clan rows (avatar, name, members, points, entry fee) in the order given; tapping a row
/// opens that clan's page. Clans past the rows are not shown.
/// </summary>
public class HandleListClanInfor : MonoBehaviour
{
    /// <summary>
    /// Serializable lets Unity show and edit the rows list in the Inspector.
    /// </summary>
    [Serializable]
    public class ClanRow
    {
        public GameObject root;
        public Image avatar;
        public Text txtName;
        public Text txtMember;
        public Text txtPoint;
        public Text txtFee;
        public Button btnShow;
    }

    public List<ClanRow> rows = new List<ClanRow>();

    public void ShowList(List<ClanInfo> clans)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            ClanRow row = rows[i];
            if (i < clans.Count)
            {
                ClanInfo clan = clans[i];
                row.root.SetActive(true);
                row.avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(clan.avatar, clan.avatarVip);
                row.txtName.text = clan.name;
                row.txtMember.text = clan.memberCount + "/" + clan.maxSize;
                row.txtPoint.text = clan.clanPoint.ToString("N0");
                row.txtFee.text = clan.joinFee.ToString("N0");
                // Rows are reused on each call, so old listeners must go; otherwise one tap would
                // also open every clan bound there before.
                row.btnShow.onClick.RemoveAllListeners();
                // clan is declared inside the loop, so each lambda keeps its own row's clan.
                row.btnShow.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.ReadMemeberOtherClan(clan));
            }
            else
            {
                row.root.SetActive(false);
            }
        }
    }

    public void ResetListClan()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].root.SetActive(false);
        }
    }
}
