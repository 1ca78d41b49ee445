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

    public void PlayMode(ModePlay mode)
    {
        FirebaseAnalytics.LogEvent("play_mode", "mode", mode.ToString());
    }

    public void LoadInter(int available)
    {
        FirebaseAnalytics.LogEvent("load_inter", "available", available);
    }

    public void EndGameEvent(bool isWin, int level)
    {
        FirebaseAnalytics.LogEvent(isWin ? "event_win" : "event_lose", "level", level);
    }

    public void CollectAwardEvent(int task)
    {
        FirebaseAnalytics.LogEvent("event_collect_award", "task", task);
    }

    public void CreateClan()
    {
        FirebaseAnalytics.LogEvent("clan_create");
    }

    public void LeaveClan()
    {
        FirebaseAnalytics.LogEvent("clan_leave");
    }

    public void KichUserClan()
    {
        FirebaseAnalytics.LogEvent("clan_kick_member");
    }

    public void TranferLeaderClan()
    {
        FirebaseAnalytics.LogEvent("clan_transfer_leader");
    }

    public void HanddlerRequestJoinClan(bool accept)
    {
        FirebaseAnalytics.LogEvent("clan_join_request", "accept", accept ? 1 : 0);
    }

    public void BuyItemInShopCLan(int pack)
    {
        FirebaseAnalytics.LogEvent("clan_shop_buy", "pack", pack);
    }
}
