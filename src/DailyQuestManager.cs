/*
 * Chooses, stores and advances six daily quest slots (campaign, boss, endless, pvp, other,
 * social), each held as a static quest id plus a progress value. ActiveDailyQuest runs StartCheck,
 * which uses the stored year and the IsNewDailyQuest1 flag to pick one of three paths: assign
 * fixed default ids, roll random ids in StartNew, or reload ids and progress from PlayerPrefs.
 * Gameplay code reports progress through UpdateData, which checks it against the require value in
 * LoadDataJson's quest list and sets a per-slot claim flag. GetNotifiCation reads those flags and
 * the tier and video prefs, and CheckTimePlay feeds elapsed play time into quest 32.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using JsonFx.Json;
using Facebook.Unity;
using Firebase.Analytics;
using Facebook.MiniJSON;

public class DailyQuestManager : MonoBehaviour
{
    public static DailyQuestManager instance;
    /// <summary>
    /// Current quest id and accumulated progress for each slot; the suffixes 1 to 6 in the
    /// PlayerPrefs keys follow this order: campaign, boss, endless, pvp, other, social.
    /// </summary>
    public static int campain_Quest, campain_Value,
    boss_Quest, boss_Value,
    endless_Quest, endless_Value,
    pvp_Quest, pvp_Value,
    other_Quest, other_Value,
    social_Quest, social_Value;

    public static bool
    isGoSpin, isGoBoss, isGoEndless, isGoInvite, isGoVideo, isGoChest,
            isGoMiniship, isGoChat, isGoBossWorld;
    //quest Time play
    public static DateTime timePlay = new DateTime();
    /// <summary>
    /// Last elapsed span computed by CheckTimePlay.
    /// </summary>
    public TimeSpan countPlay = new TimeSpan();

    public static int countPVPWin = 0;
    private DateTime UtcNow;

    /// <summary>
    /// Keeps this object across scene loads and publishes it as the static instance; timePlay is
    /// static, so it is reset here along with countPlay.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        timePlay = new DateTime();
        countPlay = new TimeSpan();

    }

    /// <summary>
    /// SetTimePlay is called by its name as a string after two seconds, so renaming that method
    /// breaks this call without a compile error.
    /// </summary>
    private void Start()
    {
        Invoke("SetTimePlay", 2);
    }


    void SetTimePlay()
    {
        // Uses TimeFromToGoogle's clock, the same one CheckTimePlay reads, so the subtraction
        // there compares like with like.
        timePlay = TimeFromToGoogle.Instance.Now();
    }

    /// <summary>
    /// The check runs only once the DayNew pref is non-zero; StartCheck itself sets DayNew back to
    /// 0 when the year rolls over.
    /// </summary>
    public void ActiveDailyQuest()
    {
        if (PlayerPrefs.GetInt("DayNew", 0) != 0)
            StartCheck();
    }

    /// <summary>
    /// Path for a player with zero recorded play days: clears all six values and the claim prefs,
    /// then assigns one fixed id per slot instead of rolling.
    /// </summary>
    void SetListDefaultQuest()
    {
        campain_Quest = campain_Value =
        boss_Quest = boss_Value =
        endless_Quest = endless_Value =
        pvp_Quest = pvp_Value =
        other_Quest = other_Value =
        social_Quest = social_Value = 0;

        //claim lv1, lv3, lv5
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), 0);

        //contr claim quest item
        for (int i = 1; i <= 6; i++)
        {
            // Slot i's saved progress and claim flag both return to 0, so UpdateData counts that
            // slot from scratch.
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), 0);
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), 0);

        }

        // Each fixed id lies inside its slot's range in StartNew, e.g. boss 8 within 8 to 14 and
        // social 37 within 34 to 45.
        campain_Quest = 1;
        boss_Quest = 8;
        endless_Quest = 16;
        pvp_Quest = 22;
        other_Quest = 29;
        social_Quest = 37;

        SetAnalyticQuest();

        // Marks the set as chosen, so the next StartCheck in the same year reloads saved values
        // instead of choosing again.
        PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
    }

    /// <summary>
    /// Reports each of the six chosen ids to the analytics manager, one DailyTask call per slot.
    /// </summary>
    void SetAnalyticQuest()
    {
        var analyticMng = AnalysticManager.Instance;

        analyticMng.DailyTask(campain_Quest);
        analyticMng.DailyTask(boss_Quest);
        analyticMng.DailyTask(endless_Quest);
        analyticMng.DailyTask(pvp_Quest);
        analyticMng.DailyTask(other_Quest);
        analyticMng.DailyTask(social_Quest);
    }

    /// <summary>
    /// Maps a three-letter English month abbreviation to 1 to 12; any other string, including a
    /// different case such as "jan", falls through to 10.
    /// </summary>
    public int setMonth(string month)
    {
        switch (month)
        {
            case "Jan":
                return 1;
            case "Feb":
                return 2;
            case "Mar":
                return 3;
            case "Apr":
                return 4;
            case "May":
                return 5;
            case "Jun":
                return 6;
            case "Jul":
                return 7;
            case "Aug":
                return 8;
            case "Sep":
                return 9;
            case "Oct":
                return 10;
            case "Nov":
                return 11;
            case "Dec":
                return 12;
        }
        return 10;
    }


    void StartCheck()
    {
        // Same year as YearNew: if no set is chosen yet, a player with zero play days gets
        // defaults and anyone else a random set; otherwise saved ids and progress are reloaded. A
        // later year resets DayNew, stores the new year and rolls a new set. An earlier clock year
        // does nothing.
        if (TimeFromToGoogle.Instance.Now().Year == PlayerPrefs.GetInt("YearNew", 0))
        {
            if (PlayerPrefs.GetInt("IsNewDailyQuest1", 0) == 0)
            {
                if (ItemManager.Instance.GetDayTotalPlay() == 0)
                {
                    SetListDefaultQuest();
                    Debug.Log("Default");
                }
                else
                {
                    StartNew();
                    Debug.Log("Renew");
                }
            }
            else
            {
                GetCurrentValue();
                Debug.Log("Current");
            }
        }
        else
        {
            DateTime date2 = TimeFromToGoogle.Instance.Now();

            if (date2.Year > PlayerPrefs.GetInt("YearNew", 0))
            {
                PlayerPrefs.SetInt("DayNew", 0);
                PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
                StartNew();
            }
        }
    }

    /// <summary>
    /// Clears progress and claims exactly as SetListDefaultQuest does, then rolls one id per slot.
    /// UnityEngine.Random.Range with int arguments excludes its upper bound, so each range below
    /// yields ids from the lower bound up to one less than the upper bound.
    /// </summary>
    void StartNew()
    {
        campain_Quest = campain_Value =
        boss_Quest = boss_Value =
        endless_Quest = endless_Value =
        pvp_Quest = pvp_Value =
        other_Quest = other_Value =
        social_Quest = social_Value = 0;

        //claim lv1, lv3, lv5
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), 0);

        //contr claim quest item
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), 0);
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), 0);

        }
        int rate;
        //campaign
        rate = UnityEngine.Random.Range(1, 8); //1-7
        campain_Quest = rate;

        //Boss
        rate = UnityEngine.Random.Range(8, 15);
        // Outside boss world, 12 is never kept. 13 is kept only when a ClanName is stored and the
        // device's local day of month is before 28; otherwise it becomes 10.
        if (!GAMESTATE.isBossWorld)
        {
            if (rate == 13 && (PlayerPrefs.GetString("ClanName") == string.Empty || DateTime.Today.Day >= 28))
            {
                rate = 10;
            }
            // Rerolls while the roll is 12. A reroll of 13 becomes 10 under the same clan and day
            // rule, or stays 13 through continue, which ends the loop because 13 is not 12.
            // Example: a roll of 12, then a roll of 13 with no clan, gives 10.
            while (rate == 12)
            {
                rate = UnityEngine.Random.Range(8, 15);
                if (rate == 13)
                {
                    if (PlayerPrefs.GetString("ClanName") == string.Empty || DateTime.Today.Day >= 28)
                    {
                        rate = 10;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        else
        {
            // In boss world, 12 is forced while the world boss has HP left; at 0 HP the unfiltered
            // roll from 8 to 14 is kept.
            if ((GAMESTATE.isBossWorld) && (GAMESTATE.bossWorld.currHp > 0))
            {

                rate = 12;
            }
        }

        boss_Quest = rate;

        //Endless
        if (Singleton<EndlessLevelGenerator>.Instance.IsReachAllMileStone())
        {
            rate = UnityEngine.Random.Range(16, 21);
        }
        else
        {
            rate = UnityEngine.Random.Range(15, 21);
        }

        endless_Quest = rate;

        //PVP
        rate = UnityEngine.Random.Range(21, 28);
        pvp_Quest = rate;

        //Other: 6
        rate = UnityEngine.Random.Range(28, 34);
        if (rate == 29)
        {
            if (ItemManager.Instance.CheckMaxUpgradeShip())
            {
                rate = 28;
            }
        }
        else if (rate == 33)
        {
            if (ItemManager.Instance.CheckMaxUpgradeDrone())
            {
                rate = 31;
            }
        }

        other_Quest = rate;

        //Social
        rate = UnityEngine.Random.Range(34, 46);
        while (!CheckQuest(rate))
        {
            rate = UnityEngine.Random.Range(34, 46);
        }

        social_Quest = rate;

        SetAnalyticQuest();

        // The chosen ids are not written to PlayerPrefs here; SavePrefCurrent stores them under
        // the slot keys.
        PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
    }

    /// <summary>
    /// Rejects social ids the player can no longer do: 34, 45, 41, 42 and 43 once their matching
    /// pref is 1, 39 when no ClanName is stored, and 38 when a ClanName is stored or the level read
    /// through DecodeData is below 20. Every other id passes.
    /// </summary>
    bool CheckQuest(int idQuest)
    {
        //Facebook Page 34
        if (PlayerPrefs.GetInt("LikeFacebookFanpage", 0) == 1 && idQuest == 34)
        {
            return false;
        }
        //Twitter 
        if (PlayerPrefs.GetInt("FollowTwitter", 0) == 1 && idQuest == 45)
        {
            return false;
        }

        //Facebook Gr 41
        if (PlayerPrefs.GetInt("JoinFacebookGroup", 0) == 1 && idQuest == 41)
        {
            return false;
        }
        //Youtube 42
        if (PlayerPrefs.GetInt("SubcribeYoutube", 0) == 1 && idQuest == 42)
        {
            return false;
        }
        //rate game 43
        if (PlayerPrefs.GetInt("RateGameStore", 0) == 1 && idQuest == 43)
        {
            return false;
        }

        //join guild
        if (PlayerPrefs.GetString("ClanName") == string.Empty && idQuest == 39)
        {
            return false;
        }
        if (PlayerPrefs.GetString("ClanName") != string.Empty || DecodeData.Get(GAMESTATE.LEVEL, 0) < 20)
        {
            if (idQuest == 38)
            {
                return false;
            }
        }
        return true;
    }

    //Save Quest ID
    public static void SavePrefCurrent()
    {
        // Writes the six current ids with suffixes 1 to 6, the same numbering GetCurrentValue
        // reads back; progress is written by UpdateData, not here.
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 1.ToString(), campain_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 2.ToString(), boss_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 3.ToString(), endless_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 4.ToString(), pvp_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 5.ToString(), other_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 6.ToString(), social_Quest);
    }

    //get when reuse
    public static void GetCurrentValue()
    {
        // Reloads each slot's id and progress; a missing key reads as 0.
        campain_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 1.ToString(), 0);
        campain_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 1.ToString(), 0);

        boss_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 2.ToString(), 0);
        boss_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 2.ToString(), 0);

        endless_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 3.ToString(), 0);
        endless_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 3.ToString(), 0);

        pvp_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 4.ToString(), 0);
        pvp_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 4.ToString(), 0);

        other_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 5.ToString(), 0);
        other_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 5.ToString(), 0);

        social_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + 6.ToString(), 0);
        social_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 6.ToString(), 0);

    }

    /// <summary>
    /// Adds valueComplete only to the slot of typeQuest, and only when idQuest equals that slot's
    /// current id, so progress for quests not chosen today is dropped. A claim flag of 1 or more
    /// stops all further counting. When progress reaches the require of listDailyQuest[id - 1] (ids
    /// are 1-based list positions), the flag becomes 1, meaning ready to claim. Progress is saved
    /// only for non-zero input, so a call with 0 just re-checks completion.
    /// </summary>
    public static void UpdateData(int valueComplete, TypeDailyQuest typeQuest, int idQuest)
    {
        switch (typeQuest)
        {
            case TypeDailyQuest.CAMPAIN:
                if (idQuest == campain_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 1.ToString(), 0) >= 1)
                        return; //if is claimed
                    campain_Value += valueComplete;
                    // Example: with require 5 and a stored value of 4, a valueComplete of 2 gives
                    // 6, so the flag is set and 6 is saved.
                    if (campain_Value >= LoadDataJson.instance.listDailyQuest[campain_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 1.ToString(), 1);
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 1.ToString(), campain_Value);
                }
                break;
            case TypeDailyQuest.BOSS:
                if (idQuest == boss_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 2.ToString(), 0) >= 1)
                        return; //if is claimed

                    boss_Value += valueComplete;

                    if (boss_Value >= LoadDataJson.instance.listDailyQuest[boss_Quest - 1].require)
                    {

                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 2.ToString(), 1);
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 2.ToString(), boss_Value);

                    Debug.Log(boss_Value);
                }
                break;
            case TypeDailyQuest.ENDLESS:
                if (idQuest == endless_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 3.ToString(), 0) >= 1)
                        return; //if is claimed

                    endless_Value += valueComplete;
                    if (endless_Value >= LoadDataJson.instance.listDailyQuest[endless_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 3.ToString(), 1);
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 3.ToString(), endless_Value);

                    Debug.Log(endless_Value);
                }
                break;
            case TypeDailyQuest.PVP:
                if (idQuest == pvp_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 4.ToString(), 0) >= 1)
                        return; //if is claimed

                    pvp_Value += valueComplete;
                    if (pvp_Value >= LoadDataJson.instance.listDailyQuest[pvp_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 4.ToString(), 1);
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 4.ToString(), pvp_Value);

                    Debug.Log(pvp_Value);
                }
                break;
            case TypeDailyQuest.OTHER:
                if (idQuest == other_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 5.ToString(), 0) >= 1)
                        return; //if is claimed
                    int temp = 0;
                    // Quest 32 counts play time: the value replaces the stored one instead of
                    // adding to it, and is compared in whole minutes. Example: 450 seconds gives
                    // 7, while 450 is what gets saved.
                    if (idQuest == 32)  //play time
                    {
                        other_Value = valueComplete;
                        temp = other_Value / 60;

                    }
                    else
                    {
                        other_Value += valueComplete;
                        temp = other_Value;
                    }

                    // On completion the flag is set, and if the back-button state is HOME, the
                    // home screen is asked to refresh its quest notice.
                    if (temp >= LoadDataJson.instance.listDailyQuest[other_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 5.ToString(), 1);
                        //check go home check to show notifi
                        if (EventBackButton.Instance.type == BACK_TYPE.HOME)
                            HomeController.Instance.CheckNotifiQuest();
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 5.ToString(), other_Value);

                    Debug.Log(other_Value);
                }
                break;
            case TypeDailyQuest.SOCIAL:
                if (idQuest == social_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 6.ToString(), 0) >= 1)
                        return; //if is claimed

                    social_Value += valueComplete;
                    if (social_Value >= LoadDataJson.instance.listDailyQuest[social_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 6.ToString(), 1);
                        // Refreshes the open daily quest UI, if one exists, as soon as the social
                        // quest completes.
                        if (UIDailyQuest.instance != null)
                        {
                            UIDailyQuest.instance.LoadDataToUI();
                        }
                    }
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 6.ToString(), social_Value);
                }
                break;
        }
    }

    /// <summary>
    /// Returns true when something can be collected, checked in this order. First, any slot flag
    /// equal to exactly 1, meaning done but not claimed. Next, the 1, 3 and 5 tiers, found by
    /// counting slots whose flag is above 1, which this method counts as claimed. Last, the
    /// video-watch stages.
    /// </summary>
    public static bool GetNotifiCation()
    {

        for (int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString()) == 1)
                return true;
        }

        //check claim
        int claim = 0;
        // Example: flags 2,2,2,0,0,0 give claim 3, so tiers 1 and 3 report true if their
        // PREF_CLAIM_DAILY_QUEST entry is still 0; tier 5 needs five.
        for (int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString()) > 1)
                claim += 1;
        }

        if (claim >= 1)
        {
            //lv1
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString()) == 0)
                return true;

        }
        if (claim >= 3)
        {
            //lv3
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString()) == 0)
                return true;
        }
        if (claim >= 5)
        {
            //lv5
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString()) == 0)
                return true;
        }

        // Reads the first three comma-separated thresholds. A stage counts when today's watched
        // videos reach its threshold and its claim value is 0. Fewer than three entries, or an
        // entry that is not a number, throws here.
        string[] data = ItemManager.daily_video_number_stage.Split(',');
        int[] watchs = new int[3];
        for (int i = 0; i < 3; i++)
        {
            watchs[i] = int.Parse(data[i]);
            if (ItemManager.Instance.GetDailyVideoWatched() >= watchs[i])
            {
                if (ItemManager.Instance.GetDailyVideoClaimed(i) == 0)
                {
                    return true;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Reports the seconds since timePlay to quest 32, capped at 600, which UpdateData turns into
    /// at most 10 minutes. Each call passes the full elapsed time, which fits UpdateData's
    /// replace-instead-of-add rule for this quest.
    /// </summary>
    public void CheckTimePlay()
    {

        countPlay = TimeFromToGoogle.Instance.Now() - timePlay;
        // Until SetTimePlay has run, timePlay holds DateTime's default value, so the elapsed time
        // is far above 600 and the cap applies.
        if (countPlay.TotalSeconds >= 600)
            UpdateData(600, TypeDailyQuest.OTHER, 32);
        else
            UpdateData(((int)countPlay.TotalSeconds), TypeDailyQuest.OTHER, 32);

    }
}
