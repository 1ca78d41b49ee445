using Firebase.Analytics;

/// <summary>
/// Reports what the player does to analytics, one event a call.
/// </summary>
public class AnalysticManager : Singleton<AnalysticManager>
{
    public void CollectNormalChest(CollectChest collectChest)
    {
        FirebaseAnalytics.LogEvent("collect_normal_chest", "source", collectChest.ToString());
    }

    public void CollectEpicChest(CollectChest collectChest)
    {
        FirebaseAnalytics.LogEvent("collect_epic_chest", "source", collectChest.ToString());
    }

    public void SetDayTotalPlayPropertie(int day)
    {
        FirebaseAnalytics.LogEvent("day_total_play", "day", day);
    }

    public void SpamInter(int accepted)
    {
        FirebaseAnalytics.LogEvent("spam_inter", "accepted", accepted);
    }

    public void PercentDropHttpReq(string result, string url)
    {
        FirebaseAnalytics.LogEvent(result, "url", url);
    }

    public void PVPDifficultControl(int maxPlayer, float bonusHPPercentage)
    {
        FirebaseAnalytics.LogEvent("pvp_difficult_control_" + maxPlayer, "bonus_hp", bonusHPPercentage);
    }

    public void JoinPvPFromChat(int bet)
    {
        FirebaseAnalytics.LogEvent("join_pvp_from_chat", "bet", bet);
    }

    public void WinPVP(TypePvP typePvP, int bet)
    {
        FirebaseAnalytics.LogEvent("win_" + typePvP.ToString().ToLower(), "bet", bet);
    }

    public void LosePVP(TypePvP typePvP, int bet)
    {
        FirebaseAnalytics.LogEvent("lose_" + typePvP.ToString().ToLower(), "bet", bet);
    }
}
