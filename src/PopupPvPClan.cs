using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clan battle panel: the battle the clan is in (the other clan and both clans' points), or a
/// notice when there is none, and the buttons to the sent and received battle requests.
/// </summary>
public class PopupPvPClan : PopupClan
{
    public GameObject noMatch;
    public GameObject hasMatch;
    public Image opAvatar;
    public Text txtOpName;
    public Text txtPoint;
    public Text txtOpPoint;
    public Button btnSentReq;
    public Button btnReceivedReq;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnSentReq.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.FetchListSendClanPvPReq());
        btnReceivedReq.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.FetchListClanPvPReq());
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    /// <summary>
    /// A match that is null or has no id counts as no battle.
    /// </summary>
    public void Show(ClanPvPMatch match)
    {
        bool inMatch = match != null && !string.IsNullOrEmpty(match.matchId);
        noMatch.SetActive(!inMatch);
        hasMatch.SetActive(inMatch);
        if (inMatch)
        {
            opAvatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(match.opAvatar, match.opAvatarVip);
            txtOpName.text = match.opClanName;
            txtPoint.text = match.point.ToString("N0");
            txtOpPoint.text = match.opPoint.ToString("N0");
        }
        base.Show();
    }
}
