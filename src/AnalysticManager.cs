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

    public void VipGet(int vip)
    {
        FirebaseAnalytics.LogEvent("vip_get", "vip", vip);
    }

    public void VideoPopupShow(string place)
    {
        FirebaseAnalytics.LogEvent("video_popup_show", "place", place);
    }

    public void VideoPopupClick(string place)
    {
        FirebaseAnalytics.LogEvent("video_popup_click", "place", place);
    }

    public void VideoWatched(string place)
    {
        FirebaseAnalytics.LogEvent("video_watched", "place", place);
    }

    public void BuySkin(ShipType ship, int skin)
    {
        FirebaseAnalytics.LogEvent("buy_skin", "skin", ship.ToString() + "_" + skin);
    }
}
