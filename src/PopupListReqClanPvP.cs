/*
 * Fills a fixed set of request rows from the received clan battle requests: row i shows request i,
 * the rows left over are hidden, and the empty and non-empty panels switch on the request count
 * before the popup is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the clan battle requests the clan has received; requests past the rows are not shown.
/// </summary>
public class PopupListReqClanPvP : PopupClan
{
    public GameObject noReq;
    public GameObject hasReq;
    public List<ShowListSendClanPvPReq> listReceived = new List<ShowListSendClanPvPReq>();
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public void Show(List<ClanPvPReq> data)
    {
        noReq.SetActive(data.Count == 0);
        hasReq.SetActive(data.Count > 0);
        // With three rows and five requests, all three rows show and the last two requests stay
        // unseen.
        for (int i = 0; i < listReceived.Count; i++)
        {
            if (i < data.Count)
            {
                listReceived[i].gameObject.SetActive(true);
                listReceived[i].Show(data[i]);
            }
            else
            {
                listReceived[i].gameObject.SetActive(false);
            }
        }
        base.Show();
    }
}
