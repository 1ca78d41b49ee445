using Clan;
using UnityEngine.UI;

/// <summary>
/// Shows the player's place in the clan's monthly ranking: the month, the rank and the points.
/// </summary>
public class PopupReward : PopupClan
{
    public Text txtMonth;
    public Text txtRank;
    public Text txtPoint;
    public Button btnClose;

    public override void Start()
    {
        base.Start();
        btnClose.onClick.AddListener(() => Singleton<ClanHomeManager>.Instance.BackAction());
    }

    public void Show(MemberRewardHistory history)
    {
        txtMonth.text = ItemManager.ConvertTimestampToUTCtime(history.time).ToString("MM/yyyy");
        txtRank.text = history.rank.ToString();
        txtPoint.text = history.point.ToString("N0");
        Show();
    }
}
