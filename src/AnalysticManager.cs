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

    public void FacebookLogin()
    {
        FirebaseAnalytics.LogEvent("facebook_login");
    }

    public void SetFacebookIdProperties(string facebookId)
    {
        FirebaseAnalytics.LogEvent("facebook_id", "id", facebookId);
    }

    public void FriendClaim(int friends)
    {
        FirebaseAnalytics.LogEvent("friend_claim", "friends", friends);
    }
}
