using UnityEngine;

/// <summary>
/// The counters that achievements are measured by. Gameplay raises them; UpdateData saves them and
/// LoadData reads them back, under the keys the cloud save (SyncDataUtil) syncs.
/// </summary>
public class AchivermentManager : Singleton<AchivermentManager>
{
    public static int coutBoosterUse;
    public static int timesVictoryCampaign;
    public static int timesRollLuckySpin;
    public static int timesPlayPVP;
    public static int timesPlayEndless;
    public static int timesPassWaveCampaign;
    public static int timeJoinTournament;
    public static int timeJoinEvent;
    public static int timeWinPVPConsecutive;
    public static int ownSkinSpaceship;
    public static int collectQuestItem;
    public static int playWorldBoss;
    public static int getFBFriend;
    public static int maxStagePassEndless;
    public static int levelPassCampaignMode;

    void Awake()
    {
        LoadData();
    }

    public void LoadData()
    {
        coutBoosterUse = PlayerPrefs.GetInt("coutBoosterUse", 0);
        timesVictoryCampaign = PlayerPrefs.GetInt("timesVictoryCampaign", 0);
        timesRollLuckySpin = PlayerPrefs.GetInt("timesRollLuckySpin", 0);
        timesPlayPVP = PlayerPrefs.GetInt("timesPlayPVP", 0);
        timesPlayEndless = PlayerPrefs.GetInt("timesPlayEndless", 0);
        timesPassWaveCampaign = PlayerPrefs.GetInt("timesPassWaveCampaign", 0);
        timeJoinTournament = PlayerPrefs.GetInt("timeJoinTournament", 0);
        timeJoinEvent = PlayerPrefs.GetInt("timeJoinEvent", 0);
        timeWinPVPConsecutive = PlayerPrefs.GetInt("timeWinPVPConsecutive", 0);
        ownSkinSpaceship = PlayerPrefs.GetInt("ownSkinSpaceship", 0);
        collectQuestItem = PlayerPrefs.GetInt("collectQuestItem", 0);
        playWorldBoss = PlayerPrefs.GetInt("playWorldBoss", 0);
        getFBFriend = PlayerPrefs.GetInt("getFBFriend", 0);
        maxStagePassEndless = PlayerPrefs.GetInt("maxStagePassEndless", 0);
        levelPassCampaignMode = PlayerPrefs.GetInt("levelPassCampaignMode", 0);
    }

    public void UpdateData()
    {
        PlayerPrefs.SetInt("coutBoosterUse", coutBoosterUse);
        PlayerPrefs.SetInt("timesVictoryCampaign", timesVictoryCampaign);
        PlayerPrefs.SetInt("timesRollLuckySpin", timesRollLuckySpin);
        PlayerPrefs.SetInt("timesPlayPVP", timesPlayPVP);
        PlayerPrefs.SetInt("timesPlayEndless", timesPlayEndless);
        PlayerPrefs.SetInt("timesPassWaveCampaign", timesPassWaveCampaign);
        PlayerPrefs.SetInt("timeJoinTournament", timeJoinTournament);
        PlayerPrefs.SetInt("timeJoinEvent", timeJoinEvent);
        PlayerPrefs.SetInt("timeWinPVPConsecutive", timeWinPVPConsecutive);
        PlayerPrefs.SetInt("ownSkinSpaceship", ownSkinSpaceship);
        PlayerPrefs.SetInt("collectQuestItem", collectQuestItem);
        PlayerPrefs.SetInt("playWorldBoss", playWorldBoss);
        PlayerPrefs.SetInt("getFBFriend", getFBFriend);
        PlayerPrefs.SetInt("maxStagePassEndless", maxStagePassEndless);
        PlayerPrefs.SetInt("levelPassCampaignMode", levelPassCampaignMode);
    }

    /// <summary>
    /// Stars collected in campaign, special and drone levels, as UpdateCampaignStar last counted.
    /// </summary>
    public static int campaignStar;

    // The achievement table, six tiers an achievement in order: row x * 6 + tier.
    System.Collections.ArrayList achievementIds;
    System.Collections.ArrayList achievementTitles;
    System.Collections.ArrayList achievementMax;
    System.Collections.ArrayList achievementCrystals;

    public void UpdateCampaignStar()
    {
        campaignStar = Singleton<ItemManager>.Instance.GetAllCurrentStar();
    }

    /// <summary>
    /// The PlayerPrefs key of each tier; every tier of achievement x shares the key
    /// "Archiverment" + x, which counts the tiers claimed.
    /// </summary>
    public System.Collections.ArrayList GetIds()
    {
        LoadAchievementTable();
        return achievementIds;
    }

    /// <summary>
    /// The target of each tier. For the boss star achievements (1 to 3) it is the boss number.
    /// </summary>
    public System.Collections.ArrayList GetNumMax()
    {
        LoadAchievementTable();
        return achievementMax;
    }

    /// <summary>
    /// The localization key of each tier's title; its {0} takes the target.
    /// </summary>
    public System.Collections.ArrayList GetTitles()
    {
        LoadAchievementTable();
        return achievementTitles;
    }

    /// <summary>
    /// The crystals each tier pays when claimed.
    /// </summary>
    public System.Collections.ArrayList GetCrystals()
    {
        LoadAchievementTable();
        return achievementCrystals;
    }

    /// <summary>
    /// The progress of each of the SyncDataUtil.MAX_ACHIVEMENT achievements, in table order. The
    /// boss star achievements (1 to 3) hold minus the stars the boss must be beaten with.
    /// </summary>
    public int[] DataPerform()
    {
        int drones = 0;
        for (int i = 1; i <= SyncDataUtil.MAX_DRONE; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) > 0)
            {
                drones++;
            }
        }
        return new int[]
        {
            campaignStar,
            -1,
            -2,
            -3,
            coutBoosterUse,
            timesVictoryCampaign,
            timesRollLuckySpin,
            timesPlayPVP,
            timesPlayEndless,
            timesPassWaveCampaign,
            timeJoinTournament,
            timeJoinEvent,
            timeWinPVPConsecutive,
            ownSkinSpaceship,
            collectQuestItem,
            playWorldBoss,
            getFBFriend,
            maxStagePassEndless,
            levelPassCampaignMode,
            PlayerPrefs.GetInt("coutChickenKill", 0),
            PlayerPrefs.GetInt("timesKillboss", 0),
            PlayerPrefs.GetInt("timesUpgradeSpaceship", 0),
            drones,
            PlayerPrefs.GetInt("getPVPRankLevel", 0),
            ItemManager.combatPower,
            ItemManager.vip,
            DecodeData.Get(GAMESTATE.PVP_POINT, 0),
            Singleton<ItemManager>.Instance.GetDayTotalPlay()
        };
    }

    void LoadAchievementTable()
    {
        if (achievementIds != null)
        {
            return;
        }
        achievementIds = new System.Collections.ArrayList();
        achievementTitles = new System.Collections.ArrayList();
        achievementMax = new System.Collections.ArrayList();
        achievementCrystals = new System.Collections.ArrayList();
        TextAsset textAsset = (TextAsset)Resources.Load("01 QuarelixJson/Achievement");
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(textAsset.text);
        for (int i = 0; i < data.Count; i++)
        {
            achievementIds.Add(data[i]["id"].ToString());
            achievementTitles.Add(data[i]["title"].ToString());
            achievementMax.Add(int.Parse(data[i]["max"].ToString()));
            achievementCrystals.Add(int.Parse(data[i]["crystal"].ToString()));
        }
    }
}
