using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The join requests the player has sent: for each, the clan and where the request stands.
/// Requests past the rows are not shown.
/// </summary>
public class PopupSentListAskJoinClan : PopupClan
{
    public GameObject noReq;
    public List<GameObject> rows = new List<GameObject>();
    public List<Text> txtClanNames = new List<Text>();
    public List<Text> txtStatus = new List<Text>();
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public void Show(List<JoinClanReq> reqs)
    {
        noReq.SetActive(reqs.Count == 0);
        for (int i = 0; i < rows.Count; i++)
        {
            if (i < reqs.Count)
            {
                rows[i].SetActive(true);
                txtClanNames[i].text = reqs[i].clanName;
                txtStatus[i].text = reqs[i].status.ToString();
            }
            else
            {
                rows[i].SetActive(false);
            }
        }
        base.Show();
    }
}
