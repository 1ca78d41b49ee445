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

    public void DailyTask(int idQuest)
    {
        FirebaseAnalytics.LogEvent("daily_task", "quest", idQuest);
    }

    public void DailyTaskDone(int idQuest)
    {
        FirebaseAnalytics.LogEvent("daily_task_done", "quest", idQuest);
    }

    public void Achievement(string idAchievement, int level)
    {
        FirebaseAnalytics.LogEvent("achievement_" + idAchievement, "level", level);
    }

    public void DailyGift(int day)
    {
        FirebaseAnalytics.LogEvent("daily_gift", "day", day);
    }

    public void Spin(int segment)
    {
        FirebaseAnalytics.LogEvent("spin", "segment", segment);
    }

    public void VideoPopupShow(string where)
    {
        FirebaseAnalytics.LogEvent("video_popup_show", "where", where);
    }

    public void VideoPopupClick(string where)
    {
        FirebaseAnalytics.LogEvent("video_popup_click", "where", where);
    }

    public void VideoWatched(string where)
    {
        FirebaseAnalytics.LogEvent("video_watched", "where", where);
    }

    public void ShowVideoButton(VideoPlace videoPlace, string state)
    {
        FirebaseAnalytics.LogEvent("video_button_" + state.ToLower(), "place", videoPlace.ToString());
    }

    public void WatchVideo(VideoPlace videoPlace)
    {
        FirebaseAnalytics.LogEvent("watch_video", "place", videoPlace.ToString());
    }

    public void VipGet(int vip)
    {
        FirebaseAnalytics.LogEvent("vip_get", "vip", vip);
    }

    public void BuySkin(ShipType ship, int skin)
    {
        FirebaseAnalytics.LogEvent("buy_skin", "skin", ship.ToString() + "_" + skin);
    }

    public void BossMode(TypeBossMode mode, int level)
    {
        FirebaseAnalytics.LogEvent("boss_mode_" + mode.ToString().ToLower(), "level", level);
    }

    public void LeageTournament(int league)
    {
        FirebaseAnalytics.LogEvent("leage_tournament", "league", league);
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
