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

    public void LoadInter(int loaded)
    {
        FirebaseAnalytics.LogEvent("load_inter", "loaded", loaded);
    }

    public void VideoPopupShow(string placement)
    {
        FirebaseAnalytics.LogEvent("video_popup_show", "placement", placement);
    }

    public void VideoPopupClick(string placement)
    {
        FirebaseAnalytics.LogEvent("video_popup_click", "placement", placement);
    }

    public void VideoWatched(string placement)
    {
        FirebaseAnalytics.LogEvent("video_watched", "placement", placement);
    }

    public void PlayMode(ModePlay mode)
    {
        FirebaseAnalytics.LogEvent("play_mode", "mode", mode.ToString());
    }

    public void SetGameStateProperties(int state)
    {
        FirebaseAnalytics.LogEvent("game_state", "state", state);
    }

    public void SetLevelProperties()
    {
        FirebaseAnalytics.LogEvent("level_property", "level", DecodeData.Get(GAMESTATE.LEVEL, 0));
    }

    public void ShowSaveMe()
    {
        FirebaseAnalytics.LogEvent("show_save_me");
    }

    public void ClickSaveMe()
    {
        FirebaseAnalytics.LogEvent("click_save_me");
    }

    public void ShowDoubleGold()
    {
        FirebaseAnalytics.LogEvent("show_double_gold");
    }

    public void ClickDoubleGold()
    {
        FirebaseAnalytics.LogEvent("click_double_gold");
    }

    public void ShowBonus(string kind)
    {
        FirebaseAnalytics.LogEvent("show_bonus_gold", "kind", kind);
    }

    public void ClickBonus()
    {
        FirebaseAnalytics.LogEvent("click_bonus_gold");
    }

    public void ClickBonusCrystal()
    {
        FirebaseAnalytics.LogEvent("click_bonus_crystal");
    }

    public void WinCamPaign(LevelCaimpaign mode, int level, int typeShip)
    {
        FirebaseAnalytics.LogEvent("win_campaign_" + mode.ToString().ToLower() + "_ship" + typeShip, "level", level);
    }

    public void LoseCamPaign(LevelCaimpaign mode, int level, int wave)
    {
        FirebaseAnalytics.LogEvent("lose_campaign_" + mode.ToString().ToLower() + "_level" + level, "wave", wave);
    }

    public void FirstTimeLevelWin(int level, int turn)
    {
        FirebaseAnalytics.LogEvent("first_win_level" + level, "turns", turn);
    }

    public void UseSpaceshipWinCampaign(int level, int typeShip)
    {
        FirebaseAnalytics.LogEvent("use_spaceship_win_campaign_" + typeShip, "level", level);
    }

    public void UseSpaceshipLoseCampaign(int level, int typeShip)
    {
        FirebaseAnalytics.LogEvent("use_spaceship_lose_campaign_" + typeShip, "level", level);
    }

    public void StateVictoryEndless(int stage)
    {
        FirebaseAnalytics.LogEvent("endless_stage_victory", "stage", stage);
    }

    public void EndLess(int wave)
    {
        FirebaseAnalytics.LogEvent("endless_end", "wave", wave);
    }

    public void WinSpecial(int isSkin, int level)
    {
        FirebaseAnalytics.LogEvent(isSkin == 1 ? "win_special_skin" : "win_special", "level", level);
    }

    public void LoseSpecial(int isSkin, int level)
    {
        FirebaseAnalytics.LogEvent(isSkin == 1 ? "lose_special_skin" : "lose_special", "level", level);
    }

    public void WinDroneMission(int level, int mode)
    {
        FirebaseAnalytics.LogEvent("win_drone_mission_mode" + mode, "level", level);
    }

    public void LoseDroneMission(int level, int mode)
    {
        FirebaseAnalytics.LogEvent("lose_drone_mission_mode" + mode, "level", level);
    }

    public void WinPVP(TypePvP type, int bet)
    {
        FirebaseAnalytics.LogEvent("win_pvp_" + type.ToString().ToLower(), "bet", bet);
    }

    public void LosePVP(TypePvP type, int bet)
    {
        FirebaseAnalytics.LogEvent("lose_pvp_" + type.ToString().ToLower(), "bet", bet);
    }
}
