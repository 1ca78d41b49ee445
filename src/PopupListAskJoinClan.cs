using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leader's list of join requests waiting for the clan, one ShowRequestJoinClan row each;
/// requests past the rows are not shown.
/// </summary>
public class PopupListAskJoinClan : PopupClan
{
    public GameObject noReq;
    public List<ShowRequestJoinClan> listReq = new List<ShowRequestJoinClan>();
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public void Show(List<JoinClanReq> reqs)
    {
        noReq.SetActive(reqs.Count == 0);
        for (int i = 0; i < listReq.Count; i++)
        {
            if (i < reqs.Count)
            {
                listReq[i].gameObject.SetActive(true);
                listReq[i].ShowInfor(reqs[i]);
            }
            else
            {
                listReq[i].gameObject.SetActive(false);
            }
        }
        base.Show();
    }
}
