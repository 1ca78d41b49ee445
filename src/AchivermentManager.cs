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
}
