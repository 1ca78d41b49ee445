/*
 * Turns game happenings into analytics events, with one LogEvent per method. Each method builds an
 * event name, sometimes with a value joined into it, and adds at most one named parameter. The
 * class keeps no state, so calls can come in any order. Enum arguments are sent by their names,
 * either as the parameter or, lower-cased, inside the event name.
 */
using Firebase.Analytics;

/// <summary>
/// Reports what the player does to analytics, one event a call.
/// </summary>
public class AnalysticManager : Singleton<AnalysticManager>
{
    /// <summary>
    /// The source is sent as the name of its CollectChest member, as in CollectEpicChest below.
    /// </summary>
    public void CollectNormalChest(CollectChest collectChest)
    {
        FirebaseAnalytics.LogEvent("collect_normal_chest", "source", collectChest.ToString());
    }

    public void CollectEpicChest(CollectChest collectChest)
    {
        FirebaseAnalytics.LogEvent("collect_epic_chest", "source", collectChest.ToString());
    }

    /// <summary>
    /// Despite the Propertie name, this logs an ordinary day_total_play event with the day as its
    /// parameter rather than setting a user property.
    /// </summary>
    public void SetDayTotalPlayPropertie(int day)
    {
        FirebaseAnalytics.LogEvent("day_total_play", "day", day);
    }

    public void SpamInter(int accepted)
    {
        FirebaseAnalytics.LogEvent("spam_inter", "accepted", accepted);
    }

    /// <summary>
    /// The result argument is the event name itself and the url is the parameter;
    /// ARRequestBehaviour calls it with HttpReqSuccess after a reply arrives.
    /// </summary>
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

    /// <summary>
    /// The id becomes part of the event name, so each achievement gets its own event. E.g. id
    /// Archiverment3 at level 2 logs achievement_Archiverment3 with level 2.
    /// </summary>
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

    /// <summary>
    /// The state is lower-cased into the name, e.g. state Show gives video_button_show, with the
    /// VideoPlace name as the parameter.
    /// </summary>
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

    /// <summary>
    /// The ship's name and the skin number are joined with an underscore into one string parameter,
    /// e.g. skin 2 gives &lt;ShipName&gt;_2.
    /// </summary>
    public void BuySkin(ShipType ship, int skin)
    {
        FirebaseAnalytics.LogEvent("buy_skin", "skin", ship.ToString() + "_" + skin);
    }

    /// <summary>
    /// The mode's name, lower-cased, becomes part of the event name, and the level is the
    /// parameter.
    /// </summary>
    public void BossMode(TypeBossMode mode, int level)
    {
        FirebaseAnalytics.LogEvent("boss_mode_" + mode.ToString().ToLower(), "level", level);
    }

    public void LeageTournament(int league)
    {
        FirebaseAnalytics.LogEvent("leage_tournament", "league", league);
    }

    /// <summary>
    /// maxPlayer is joined into the event name, e.g. 4 gives pvp_difficult_control_4, and the float
    /// percentage is the parameter.
    /// </summary>
    public void PVPDifficultControl(int maxPlayer, float bonusHPPercentage)
    {
        FirebaseAnalytics.LogEvent("pvp_difficult_control_" + maxPlayer, "bonus_hp", bonusHPPercentage);
    }

    public void JoinPvPFromChat(int bet)
    {
        FirebaseAnalytics.LogEvent("join_pvp_from_chat", "bet", bet);
    }

    /// <summary>
    /// The PvP type's name, lower-cased, follows win_ here and lose_ in LosePVP, with the bet as
    /// the parameter.
    /// </summary>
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
        // The id is sent as an event parameter, not set as a user property.
        FirebaseAnalytics.LogEvent("facebook_id", "id", facebookId);
    }

    public void FriendClaim(int friends)
    {
        FirebaseAnalytics.LogEvent("friend_claim", "friends", friends);
    }

    public void LoadInter(int loaded)
    {
        FirebaseAnalytics.LogEvent("load_inter", "loaded", loaded);
    }

    public void PlayMode(ModePlay mode)
    {
        FirebaseAnalytics.LogEvent("play_mode", "mode", mode.ToString());
    }

    public void SetGameStateProperties(int state)
    {
        FirebaseAnalytics.LogEvent("game_state", "state", state);
    }

    /// <summary>
    /// The level is read from DecodeData at call time, with 0 as the default argument, so the
    /// caller passes nothing.
    /// </summary>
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

    /// <summary>
    /// The level kind and the ship number go into the name, e.g. ship 2 gives
    /// win_campaign_&lt;kind&gt;_ship2, with the level as the parameter.
    /// </summary>
    public void WinCamPaign(LevelCaimpaign mode, int level, int typeShip)
    {
        FirebaseAnalytics.LogEvent("win_campaign_" + mode.ToString().ToLower() + "_ship" + typeShip, "level", level);
    }

    public void LoseCamPaign(LevelCaimpaign mode, int level, int wave)
    {
        // Here the level goes into the name and the wave is the parameter, e.g. level 7, wave 3
        // logs lose_campaign_<kind>_level7 with wave 3.
        FirebaseAnalytics.LogEvent("lose_campaign_" + mode.ToString().ToLower() + "_level" + level, "wave", wave);
    }

    public void FirstTimeLevelWin(int level, int turn)
    {
        // FirstTimeLevelWin(5, 3) logs first_win_level5 with turns 3.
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
        // Only isSkin equal to 1 picks the skin event; any other value logs win_special.
        FirebaseAnalytics.LogEvent(isSkin == 1 ? "win_special_skin" : "win_special", "level", level);
    }

    public void LoseSpecial(int isSkin, int level)
    {
        FirebaseAnalytics.LogEvent(isSkin == 1 ? "lose_special_skin" : "lose_special", "level", level);
    }

    public void WinDroneMission(int level, int mode)
    {
        // The mode number goes into the name, e.g. mode 2 gives win_drone_mission_mode2.
        FirebaseAnalytics.LogEvent("win_drone_mission_mode" + mode, "level", level);
    }

    public void LoseDroneMission(int level, int mode)
    {
        FirebaseAnalytics.LogEvent("lose_drone_mission_mode" + mode, "level", level);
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
        // The bool is sent as 1 when accepted and 0 when refused.
        FirebaseAnalytics.LogEvent("clan_join_request", "accept", accept ? 1 : 0);
    }

    public void BuyItemInShopCLan(int pack)
    {
        FirebaseAnalytics.LogEvent("clan_shop_buy", "pack", pack);
    }
}
