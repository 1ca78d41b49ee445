/*
 * Holds game-wide state for a Unity game: a large set of static flags and tunables that other
 * scripts read and write, plus instance methods that keep player progress in PlayerPrefs, either
 * as plain ints, through DecodeData, or through the WriteCode/ReadCode binary-string encoding. On
 * launch, Start applies the install-intent level, one-time migrations and VIP grants, then calls
 * UpdateData, which loads the cached statics and keeps the object alive across scene loads. Update
 * counts down the spin and save timers once per second and triggers batch saves. The interstitial
 * timer survives restarts: pause and quit store the seconds already elapsed, and
 * StartTimeSpamInter rebuilds the stamp from them.
 */
using System.Collections.Generic;
using GooglePlayInstant;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using ChatRoom;
using System.Collections;
using System.Linq;

/// <summary>
/// Extends Singleton&lt;ItemManager&gt;, yet several methods here, such as CheckVipForUpdateOnly,
/// call back into themselves through Singleton&lt;ItemManager&gt;.Instance rather than this, so
/// they act on whichever instance the singleton holds.
/// </summary>
public class ItemManager : Singleton<ItemManager>
{
    /// <summary>
    /// Start resets typeAds to NONE on every launch, so any other value has to be assigned later in
    /// the session.
    /// </summary>
    public enum TypeAds
    {
        NONE,
        ADMOB, 
        IRONSOURCE
    }
    /// <summary>
    /// Destroyed one by one in HideAllCurrentPopup just before the LoadStart scene is loaded.
    /// </summary>
    public GameObject[] needDestroyOnReloadObjects;

    /// <summary>
    /// Read by Cheat, which writes it into the Level pref.
    /// </summary>
    public int testLevel = 0;
    public static bool testReplay = false;
    public static int typeActiveBomb;
    public static bool createOrJoinRoomWithCode;
    public static PvPMode pvpMode;
    /// <summary>
    /// -1 means no random ship is picked; IsPVPRandomShip and ParsePvPRandomConfig test against
    /// this value, and CheckResetPVPRandomShip puts it back.
    /// </summary>
    public static int pvpRandomShip = -1;
    public static int secDoubleGold = 0;
    public static bool isLoginFBInvite = false;
    public static int shipRecommend = 0;
    public static bool isBackSelectLV = false;
    public static int levelShowRecommend = 0;
    public static int skinTryNow = 0;
    public static int shipTryNow = 0;
    public static int miniShipTryNow = 0;
    public static bool isAnimGoldReceive = false;
    public static bool isInUpgrade = false;
    public static bool isShowDailyGift = false;
    public static bool isCheckRentGun = false;
    public static bool isSaleInappShow = false;
    public static bool isSubcriptionShow = false;
    public static bool isStarterPackShow = false;
    public static bool isDialogInappShow = false;
    public static bool isPVPInappShow = false;
    public static bool isBackBoss = false;
    public static int typeInappShow = 0;
    public static bool isPassCampaign = false;
    public static bool isHome = false;
    public static bool isSpinChest = false;
    public static bool isVipShow = false;
    public static bool isBestSaleShow = false;
    public static bool isBestSaleShowed = false;
    public static bool isShowedSub = false;
    public static int idPackSub = 0;
    public static int packBestSaling = 0;
    public static bool isGoShipSale = false;
    public static bool isClickTabBestSale = false;
    public static bool isReplayPvP = false;
    public static bool enableShowRandomShip = false;
    public static bool isTryNowEvent = false;
    public static bool isSpecialMode = false;
    public static bool isSpecialSkin = false;
    public static bool isSpecialDrone = false;
    public static int levelSpecial = 0;
    public static int levelDroneSpecial = 0;
    public static int droneSpecialMode = 0;
    public bool addGold = false;
    public static bool powerUp = false;
    public static GamePlayMode PlayMode;
    public static bool superPower = false;
    public static bool activeBoom = false;
    public static bool activeInvi = false;
    public static bool life = false;
    public static bool isDrag = false;
    public static bool isBottom = false;
    /// <summary>
    /// Both are refreshed from storage by UpdateData and UpdateValueBoss: lvBoss from the LevelBoss
    /// pref and lvBossSee from DecodeData.
    /// </summary>
    public static int lvBoss = 0;
    public static int lvBossSee = 0;
    //reward
    public static bool checkDrop = false;
    public static bool isPause = false;
    public static bool isHomeKey = false;
    public static bool isInvi = false;
    public static bool forceWinTest = false;
    public static string pvpTestPlayerID;
    public static string pvpTestPlayerName;
    public static int maxPlayer;

    public static bool loadSuccess = false;
    public static bool peerLoadSuccess = false;

    public static int combatPower;
    /// <summary>
    /// Shared result slot: UpdateWLPercent and GetWLPercent both overwrite it, so it holds
    /// whichever player count was computed last.
    /// </summary>
    public static int wlPercent;

    public static bool isPeerLoading = false;

    //first Ship

    public static bool statusFirstGame;
    public static int startShip;
    public static bool fromChat = false;

    /// <summary>
    /// Cached VIP level; UpdateData loads it from DecodeData and SetVip replaces it.
    /// UpdateTimeWeekyQuest reads this cache, not storage.
    /// </summary>
    public static int vip;

    /// <summary>
    /// Seconds left until the next batch save. Start restores it from SaveDataDuraction, Update
    /// decrements it each second, and OnDestroy writes it back, so the countdown carries over
    /// between runs.
    /// </summary>
    public int secSaveData { 
        get;
        set;
    }

    /// <summary>
    /// Active skin index for each ship slot, loaded from SkinActiveN prefs; DisableSkinSuperLeague
    /// zeroes them without touching the prefs.
    /// </summary>
    public static int indexSkinSpaceship1 = 0;
    public static int indexSkinSpaceship2 = 0;
    public static int indexSkinSpaceship3 = 0;
    public static int indexSkinSpaceship4 = 0;
    public static int indexSkinSpaceship5 = 0;
    public static int indexSkinSpaceship6 = 0;
    public static int indexSkinSpaceship7 = 0;
    public static int indexSkinSpaceship8 = 0;
    public static int indexSkinSpaceship9 = 0;
    public static int indexSkinSpaceship10 = 0;
    /// <summary>
    /// Accumulates frame time in Update; each time it drops to zero or below, one second has passed
    /// and it is set back to 1.
    /// </summary>
    private float sec = 1;
    /// <summary>
    /// Cycles through 10 down to 1 in Update: it drops each second and jumps back to 10 once it
    /// reaches zero.
    /// </summary>
    public int secProtectSpin = 1;

    public static int tournamentLeague;
    /// <summary>
    /// Seconds until the free spin; Update lowers it, clamps it at zero and saves it to
    /// SecFreeSpinNew every second.
    /// </summary>
    public int secFreeSpin = 0;
    public static int levelDiff = 0;
    public int levelBullet = 0;
    public static bool isQuestAvaiable = false;

    public static int countAvaiableMini = 0;
    public static bool isRecommendShowFirst = true; 
    public static bool isShowUIDronePopup = false;
    public static int cardRecommend = 0;

    public static bool isPvpFullSkill = false;

    public static bool pausAudioListener = false;

    public static bool allowClickShop = true;
    public static bool isShowBoosterPopup = false;
    public static bool isRewardDailyGift = false;
    public static bool isShowRate = false;

    //tutorial
    public static int checkWatchVideoBonus = 0;

    public static int pvpWinConsecutive = 0;
    public static bool isShowX2InappPVP = false;



    /// <summary>
    /// Shared between GetSalePackRandom and GetPackShipSale; the latter reads and may replace the
    /// value the former has chosen so far.
    /// </summary>
    public static SalePackType showedPack;


    /// <summary>
    /// Time of the last accepted in-app popup, used only in memory; a new instance starts from the
    /// default value again.
    /// </summary>
    public DateTime timeShowPopupInapp = new DateTime();
    public TimeSpan timeRemainPopupInapp = new TimeSpan();
    /// <summary>
    /// False until CheckShowPopupInapp first runs, which lets that first call skip the cooldown
    /// check.
    /// </summary>
    public bool isFirstShowInapp = false;

    public static bool isShowSaleSession = false;
    public static bool isShowSubscription = false;
    public static bool isShowDailyQuest = false;
    public static bool isOneTimeOffer = false;
    public static int firstStarterPrice = 3;
    public static int firstCrystalPrice = 2;

    /// <summary>
    /// Length of a weekly quest cycle in seconds (7 × 86,400), added to the current time when a
    /// week resets.
    /// </summary>
    public int timeResetWeek = 604800;

    public static int rateRecommendPopup = 100;
    public static int starterPackGroup = 2;
    public static int typeStarterPack1 = 1;
    /// <summary>
    /// Cooldown in seconds indexed by weekly quest number minus one; there are twelve entries to
    /// match the cap of 12 in SetCurrentWeekyQuest.
    /// </summary>
    public static int[] timeCooldownQuest = { 0, 600, 1200, 1800, 3000, 4200, 5400, 6600, 7800, 9000, 10200 , 11400};
    public static TimeSpan countDownWeekyQuest;
    /// <summary>
    /// Deadline of the current weekly quest cycle, loaded and renewed by UpdateTimeWeekyQuest.
    /// </summary>
    public static System.DateTime timeRemainQuest = new DateTime();

    //PVP
    public static bool isAllowQuest = false;
    public static bool superPVP = false;
    public static int dropRateQuest = 0;
    public static int enemyDeathCount = 0;
    public static int spawBonusIndex = 0;
    public static float totalDameInTurn = 0;
    public static float totalDameBossWorld = 0;
    public static bool isCurrentEvent = false;

    //gameplay
    public static float rate_Slow_Motion = 0.1f;
    public static int showLogicReviveGold = 0;

    //  rate 
    public static int rateInappPopupEndgame = 100;
    public static int showBestSaleCrystalLow = 1;
    public static int showVideoTurn2Rivive = 0;
    public static int max_crystal_bonus_video = 1;
    public static int offset_percent_gold_revive = 5;


    //ads
    public static float sizeYCamera = 6.4f;

    public static TypeAds typeAds = TypeAds.NONE;

    public static int rate_DailyTask_X2Reward = 50;
    public static int rate_Spin_X2Reward = 50;
    public static int rate_Weeky_X2Reward = 50;
    public static int rate_DailyGift_X2Reward = 50;
    public static int on_off_DailyGift_X2Reward_HotItem = 0;
    public static int on_off_DailyTask_X2Reward_Task3 = 0;
    public static int on_off_DailyTask_X2Reward_Task5 = 0;

    /// <summary>
    /// Minimum seconds between two accepted popups in CheckShowPopupInapp; with 600, a call 599
    /// seconds after the last show returns false.
    /// </summary>
    public static int cooldown_Popup_Inapp = 600;
    public static int cooldown_First_VideoBonus = 300;
    public static int cooldown_FreeGold_Video = 1800;

    //tutorial
    public static int on_off_Vip1_LastUpgrade = 0;

    /// <summary>
    /// Block size in days for GetStarterPackOnDay; with 2, days 1–2 give block 1 and days 3–4 give
    /// block 2.
    /// </summary>
    public static int day_starterpack = 2;

    //posision
    public static int position_subscription_shop = 0;
    public static int check_vip_for_starterpack = 1;

    //countAds
    public static int countGoHome = 0;
    //Noti

    public static int time_grateful = 24;
    public static int on_off_grateful = 1;
    public static int on_off_pvp_season = 0;
    public static int rate_sale_or_normal = 100;

    public static int shipNotiRequire = 0;
    public static int droneNotiRequire = 0;
    public static int clickUpgradeHome = 0;
    public static int clickUpgradeGame = 0;

    //daily Video Reward
    public static string daily_video_reward = "1000,2000,1";
    public static string daily_video_number_stage = "1,5,10";

    /// <summary>
    /// isIpad is set only in Awake, by aspect ratio; nothing shown here sets either flag back to
    /// false.
    /// </summary>
    public static bool isIphoneX;
    public static bool isIpad;

    /// <summary>
    /// Refreshed from RoomManager.CalcCPRange each time UpdateCP recomputes combat power.
    /// </summary>
    public static CPRange activeTourCP=CPRange.Range_1;
    /// <summary>
    /// Adds the timestamp as milliseconds to the zero point built above; for example, 86,400,000
    /// gives exactly one day after it. The result is not tagged as UTC, because the DateTime
    /// constructor used here leaves the kind unspecified.
    /// </summary>
    public static System.DateTime ConvertTimestampToUTCtime(long timestamp)
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Add the timestamp to the date.
        DateTime UCTtime = date.AddMilliseconds(timestamp);
        return UCTtime;
    }
    /// <summary>
    /// Reverses ConvertTimestampToUTCtime. The cast to long truncates: a span of 1,500.7 ms becomes
    /// 1500. Times earlier than the zero point give negative values.
    /// </summary>
    public static long ConvertUTCtimeToTimestamp(DateTime UTCtime)
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Find the difference between the two dates.
        TimeSpan ts = UTCtime - date;
        long timestamp = (long)ts.TotalMilliseconds;
        return timestamp;
    }
    /// <summary>
    /// Stores how many whole seconds have passed since the TimeSpamInter stamp so that
    /// StartTimeSpamInter can move that elapsed time into the next session. Now() is also passed as
    /// ReadTimeStamp's second argument.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("LastTimeSpam", (int)(Singleton<TimeFromToGoogle>.Instance.Now() - Singleton<TimeFromToGoogle>.Instance.ReadTimeStamp("TimeSpamInter", Singleton<TimeFromToGoogle>.Instance.Now())).TotalSeconds);
        // If a boss-world session is active on exit, it sends a join request for the current boss
        // id with true as the first argument.
        if (GAMESTATE.isBossWorld)
        {
            DungRequestBehaviour.mJoinBossWorld.RequestJoinBossWorld(true, GAMESTATE.bossWorld.id);
        }
    }

    /// <summary>
    /// Same bookkeeping as OnApplicationQuit, but only when the app goes to the background;
    /// resuming does not touch the stored value.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerPrefs.SetInt("LastTimeSpam", (int)(Singleton<TimeFromToGoogle>.Instance.Now() - Singleton<TimeFromToGoogle>.Instance.ReadTimeStamp("TimeSpamInter", Singleton<TimeFromToGoogle>.Instance.Now())).TotalSeconds);
        }
    }


    /// <summary>
    /// Pass get = true to load numShield from prefs; otherwise it saves the static, writing 0 in
    /// place of a negative count. The four Num methods below follow the same pattern for their own
    /// counters.
    /// </summary>
    public void UpdateNumShield(bool get = false)
    {
        if (get)
        {
            numShield = PlayerPrefs.GetInt("NumShield", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumShield", numShield >= 0 ? numShield: 0);
        }
    }

    public void UpdateNumBoom(bool get = false)
    {
        if (get)
        {
            numBoom = PlayerPrefs.GetInt("NumBoom", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumBoom", numBoom >= 0 ? numBoom : 0);
        }
    }

    public void UpdateNumLife(bool get = false)
    {
        if (get)
        {
            numLife = PlayerPrefs.GetInt("NumLife", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumLife", numLife >= 0 ? numLife : 0);
        }
    }

    public void UpdateNumSuper(bool get = false)
    {
        if (get)
        {
            numSuper = PlayerPrefs.GetInt("NumSuper", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumSuper", numSuper >= 0 ? numSuper : 0);
        }
    }

    /// <summary>
    /// Same read/write pair as the others, but the save writes numPower unchanged.
    /// </summary>
    public void UpdateNumPower(bool get = false)
    {
        if (get)
        {
            numPower = PlayerPrefs.GetInt("NumPower", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumPower", numPower);
        }
    }

    /// <summary>
    /// In-memory item counts. UpdateData loads them from prefs, and callers must run the matching
    /// UpdateNumX() without arguments to save any change.
    /// </summary>
    public static int numPower = 0;
    public static int numSuper = 0;
    public static int numLife = 0;
    public static int numBoom = 0;
    public static int numShield = 0;

    public static ChannelData pwmChannelInfo;
    public static bool pwmPublicChannel;
    public static bool isChatScene;
    public static PWMData pwmData = null;

    public byte[] levelsData = new byte[18];

    /// <summary>
    /// Preloads the popup manager before any Start runs, then flags tablet-like screens by aspect
    /// ratio.
    /// </summary>
    private void Awake()
    {
        ABIPlugins.PopupManager.Instance.Preload();

        // Height divided by width: 1024×768 gives 1.33, which sets isIpad, while 1920×1080 gives
        // 1.78 and leaves it false. A landscape screen always gives a ratio below 1 and so sets
        // it.
        float ratio = (float)Screen.height / (float)Screen.width;
        if (ratio < 1.4f)
        {
            isIpad = true;
        }
    }

    /// <summary>
    /// Runs once per install, guarded by the vipUpdate1 flag, and recomputes the VIP level from
    /// stored VIP points.
    /// </summary>
    public void CheckVipForUpdateOnly()
    {
        if (PlayerPrefs.GetInt("vipUpdate1", 0) == 0)
        {
            PlayerPrefs.SetInt("vipUpdate1", 1);
            // The VIP level is the index of the first threshold above the points. For example, 7
            // points pass 1, 2 and 5 but not 10, which gives VIP 3, and 0 points give VIP 0.
            int[] pointRequirements = new int[] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000 };
            int currentPoint = DecodeData.Get(GAMESTATE.VIP_POINT, 0);
            for (int i = 0; i < pointRequirements.Length; i++)
            {
                if (currentPoint < pointRequirements[i])
                {
                    Singleton<ItemManager>.Instance.SetVip(i, pointRequirements.Length);
                    break;
                }
                else if (i == pointRequirements.Length - 1)
                {
                    // Reached only when the points are at or above the last threshold (2000),
                    // which gives the top level, 12.
                    Singleton<ItemManager>.Instance.SetVip(pointRequirements.Length, pointRequirements.Length);
                }
            }
           
        }
    }

    /// <summary>
    /// The order matters. UpdateData must load the cached statics before CheckVipForUpdateOnly and
    /// the later checks read them, and StartTimeSpamInter consumes the LastTimeSpam value saved by
    /// the previous session.
    /// </summary>
    void Start()
    {
        TSingleton<ABIAnalyticManager>.Instance.SessionStart();

        // A level passed through the post-install intent marks the user as a try-now user, and it
        // sets the level only if the first tutorial has not been passed.
        string tryLevel = InstallLauncher.GetPostInstallIntentStringExtra("tryLevel");
        if (!string.IsNullOrEmpty(tryLevel))
        {
            PlayerPrefs.SetInt("tryNowUser", 1);
            if (PlayerPrefs.GetInt("firstTutorialPass", 0) == 0)
            {
                int levelLoad = 0;
                // If parsing fails, levelLoad stays 0 and that 0 is written as the level.
                int.TryParse(tryLevel, out levelLoad);
                DecodeData.Set(GAMESTATE.LEVEL, levelLoad);
            }
        }
        // Resumes the save countdown where OnDestroy left it; without a saved value it starts from
        // the full sync duration.
        secSaveData = PlayerPrefs.GetInt("SaveDataDuraction", SGConst.ONLINE_SYNC_DURATION_IN_SECONDS);

        MGEffectManager.Init();
        PlayerPrefs.SetString("buildVersion", Application.version);
        tournamentLeague = (int)RoomManager.CalcCPRange();
        typeAds = TypeAds.NONE;
        // The weekly quest timer is only started or renewed from level 4 onward.
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) >= 4)
        {
            UpdateTimeWeekyQuest();
        }
        totalDameBossWorld = PlayerPrefs.GetFloat("DamgeInBosWolrd", 0);
        // VIP grants: level 7 or more guarantees at least one slow-bullet card, and level 1 or
        // more at least one shield-time card. Existing higher counts are left as they are.
        if (DecodeData.Get(GAMESTATE.VIP, 0) >= 7 && DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 1)
        {
            DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 1);
        }
        if (DecodeData.Get(GAMESTATE.VIP, 0) >= 1 && DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 1)
        {
            DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 1);
        }

        // For VIP above 2, every entry of the shared maxValueCr array goes up by one. This happens
        // each time Start runs, on values held outside this class.
        if (DecodeData.Get(GAMESTATE.VIP, 0) > 2) {
            for (var i=0; i<SyncDataUtil.maxValueCr.Length;i++) {
                SyncDataUtil.maxValueCr[i] ++;
            }
        }
        // Sets Pass3Days after more than three play days; SetDayTotalPlay then takes
        // HomeController.dayReturn into account.
        if (GetDayTotalPlay() > 3)
        {
            PlayerPrefs.SetInt("Pass3Days", 1);
        }
        //update global variable
        if (PlayerPrefs.GetInt("UpdateLV1148", 0) == 0 && DecodeData.Get(GAMESTATE.LEVEL, 1) == 140 && PlayerPrefs.GetInt("PassCampaign140") != 0)
        {
            // One-time level migration, guarded by UpdateLV1148: a player stuck at level 140 with
            // that level passed is moved to 141, and 141 is marked as not yet passed.
            PlayerPrefs.SetInt("Level", 141);
            DecodeData.Set(GAMESTATE.LEVEL, 141);
            PlayerPrefs.SetInt("PassCampaign141", 0);
            PlayerPrefs.SetInt("UpdateLV1148", 1);
        }
        // UpdateData reads the VIP level before CheckVipForUpdateOnly may replace it through
        // SetVip.
        UpdateData();
        CheckVipForUpdateOnly();

        Debug.Log("Day:" + System.DateTime.Now.DayOfYear);
        // isCurrentEvent is set only while the local day of the year is between 106 and 130,
        // inclusive.
        if (System.DateTime.Now.DayOfYear >= 106 && System.DateTime.Now.DayOfYear <= 130)
        {
            isCurrentEvent = true;
        }

        // One-time trim of the miniship ticket count, guarded by deleteTicketCheatc, that keeps
        // only the remainder below 1000.
        if (PlayerPrefs.GetInt("deleteTicketCheatc") == 0)
        {
            int ticket = GetTicketMiniship();
            if (ticket >= 1000)
            {
                // For example, 2350 tickets give value 2 and leave 2350 − 2000 = 350.
                int value = (int)(ticket / 1000);
                ticket = ticket - 1000 * value;
                WriteCode(ticket, "TicketMiniship");
            }
            PlayerPrefs.SetInt("deleteTicketCheatc", 1);
        }
        // UpdateData has already copied IsTouch into isDrag, so isDrag keeps the old setting until
        // UpdateValue runs again.
        PlayerPrefs.SetInt("IsTouch", 0);

        // After 28 or more play days, skin 11 is unlocked on every launch.
        if (GetDayTotalPlay() >= 28)
        {
            DecodeData.Set(GAMESTATE.SKIN + "" + 11, 1);
        }

        // SetSessionOnDay adds one to the session count for the current DayTotalPlay value.
        StartTimeSpamInter();
        SetSessionOnDay();
    }

    /// <summary>
    /// Writes fixed test values into the VIP, DayTotalPlay and Level prefs, the last one from
    /// testLevel, and starts the random PvP controller.
    /// </summary>
    void Cheat()
    {
        TSingleton<PVPRandomModeController>.Instance.Init(true, 5000000L);
        PlayerPrefs.SetInt("Vip", 7);
        PlayerPrefs.SetInt("DayTotalPlay", 5);
        PlayerPrefs.SetInt("Level", testLevel);
    }

    /// <summary>
    /// Loads the statics other code reads, and also grants the default wing and ships 1–3 on every
    /// call. It keeps this object alive across scene loads and disables screen sleep and
    /// multi-touch.
    /// </summary>
    public void UpdateData()
    {
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0); // load from prefs
        lvBossSee = DecodeData.Get(GAMESTATE.LEVEL_BOSS, 0); // check spawn boss

        // If no wing in use is stored, wing 1 is selected, and wing 1 is then always marked as
        // owned.
        if (GetSuperWingUsing() == 0)
        {
            SetSuperWingUsing(1);
        }
        SetSuperWing(1, 1);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;
        // This lets the manager survive the LoadStart reload started from HideAllCurrentPopup.
        DontDestroyOnLoad(gameObject);
        vip = DecodeData.Get(GAMESTATE.VIP, 0);

        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
		indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
		indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);
        indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive9", 0);
        indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive10", 0);

        // Ships 1–3 are always marked owned, which is why GetSpaceshipMax starts its count at 3.
        DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(1), 1);
        DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(2), 1);
        DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(3), 1);

        UpdateValue();
        // Both calls write the same static, so wlPercent ends up holding the 4-player rate.
        UpdateWLPercent(2);
        UpdateWLPercent(4);
        UpdateCP();
        
        UpdateNumBoom(true);
        UpdateNumLife(true);
		UpdateNumPower(true);
		UpdateNumSuper(true);
		UpdateNumShield(true);

        secFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew", 0);

        // Copies the StartPackNew flag into StartPackNew2; once set, it is never cleared here.
        if (PlayerPrefs.GetInt("StartPackNew", 0) == 1)
        {
            PlayerPrefs.SetInt("StartPackNew2", 1);
        }
    }

    /// <summary>
    /// Writes the level to the static cache, the Vip pref and DecodeData, then marks every level up
    /// to it as collectable.
    /// </summary>
    public void SetVip(int nVip, int lenghtVip)
    {
        vip = nVip;
        PlayerPrefs.SetInt("Vip", nVip);

        DecodeData.Set(GAMESTATE.VIP, nVip);

        // With nVip 3, CollectVip1 to CollectVip3 are set to 1 if they are still 0. Keys already
        // set are left alone, and higher levels are never cleared.
        for (int i = 1; i <= lenghtVip; i++)
        {
            if (vip >= i)
            {
                if (PlayerPrefs.GetInt("CollectVip" + i, 0) == 0)
                {
                    PlayerPrefs.SetInt("CollectVip" + i, 1);
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame, but the counters below change only once per second of accumulated frame
    /// time.
    /// </summary>
    void Update()
    {
        AudioListener.pause = pausAudioListener;

        // At 60 frames per second, about 60 frames of about 0.0167 s each bring sec from 1 to zero
        // or below. Because sec is set back to exactly 1, any overshoot is dropped.
        sec -= Time.deltaTime;
        if (sec <= 0)
        {

            secFreeSpin--;
            secSaveData--;
            secProtectSpin--;
            // Saving is skipped during the tutorial, so secSaveData keeps going negative there,
            // and the first tick after the tutorial ends saves at once.
            if (secSaveData <= 0 && !TSingleton<GameContext>.Instance.isTutorial)
            {
                secSaveData = SGConst.ONLINE_SYNC_DURATION_IN_SECONDS;
                Singleton<SyncGameManager>.Instance.SaveBatchData();
            }
            sec = 1f;
            // The clamp keeps the stored free-spin countdown at zero once it has run out.
            if (secFreeSpin < 0)
            {
                secFreeSpin = 0;
            }
            PlayerPrefs.SetInt("SecFreeSpinNew", secFreeSpin);
            // A countdown of 1 goes to 0 on the next tick and is set back to 10, so the value is
            // never at or below 0 between ticks.
            if (secProtectSpin <= 0)
            {
                secProtectSpin = 10;
            }
        }
    }

    /// <summary>
    /// Saves the remaining save-countdown so that Start can resume it on the next launch.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefs.SetInt("SaveDataDuraction", secSaveData);
    }
    /// <summary>
    /// Copies the IsTouch and IsBottom prefs into isDrag and isBottom; any value other than 0
    /// counts as true.
    /// </summary>
    public void UpdateValue()
    {
        if (PlayerPrefs.GetInt("IsTouch", 0) == 0)
        {
            isDrag = false;
        }
        else
        {
            isDrag = true;
        }
        //for tutorial
        if (PlayerPrefs.GetInt("IsBottom", 0) == 0)
        {
            isBottom = false;
        }
        else
        {
            isBottom = true;
        }
    }
    //tutorial
    public void ChangeDrag()
    {
        // Toggles the pref based on the cached flag, then reloads the flag, so isDrag ends up
        // flipped.
        if (isDrag)
        {
            PlayerPrefs.SetInt("IsTouch", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsTouch", 1);
        }
        UpdateValue();
    }
    //for tutorial
    public void ChangePositionDrag()
    {
        // Same toggle-and-reload pattern as ChangeDrag, applied to IsBottom and isBottom.
        if (isBottom)
        {
            PlayerPrefs.SetInt("IsBottom", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsBottom", 1);
        }
        UpdateValue();
    }

    /// <summary>
    /// One-time migration, guarded by LevelBossCheck_v2, that rounds the boss level down to a
    /// multiple of 4 of the campaign level. After it, both boss values are reloaded.
    /// </summary>
    public void UpdateValueBoss()
    {
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) > 4 && PlayerPrefs.GetInt("LevelBossCheck_v2", 0) == 0)
        {
            // For example, level 10 gives 10 / 4 = 2 in integer division, so both boss keys get 8.
            // Level 4 or lower skips the migration.
            int bosslevel = DecodeData.Get(GAMESTATE.LEVEL, 1) / 4;
            PlayerPrefs.SetInt("LevelBoss", bosslevel * 4);
            DecodeData.Set(GAMESTATE.LEVEL_BOSS, bosslevel * 4);
            PlayerPrefs.SetInt("LevelBossCheck_v2", 1);
        }
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0); // load from prefs
        lvBossSee = DecodeData.Get(GAMESTATE.LEVEL_BOSS, 0); // check spawn boss
    }

    /// <summary>
    /// Recomputes total combat power, caches it in the combatPower static and the CombatPower pref,
    /// and refreshes the tournament range from it.
    /// </summary>
    public void UpdateCP()
    {
        CombatPowerManager cpManager = new CombatPowerManager();
        combatPower = cpManager.CalculateTotalCP();
        PlayerPrefs.SetInt("CombatPower", combatPower);
        activeTourCP = RoomManager.CalcCPRange();
    }

    /// <summary>
    /// Win rate in whole percent for the given player count, read from the WinMulti/LoseMulti keys
    /// with that count as suffix. With no games, the result is 0, which avoids dividing by zero.
    /// </summary>
    public void UpdateWLPercent(int maxPlayer)
    {
        int win = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int lose = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);
        if (win + lose == 0)
        {
            wlPercent = 0;
        }
        else
        {
            // Integer division rounds down: 2 wins and 1 loss give 200 / 3 = 66.
            wlPercent = (win * 100) / (win + lose);
        }
    }

    /// <summary>
    /// Same calculation as UpdateWLPercent, but it also returns the result, while still overwriting
    /// the shared wlPercent.
    /// </summary>
    public int GetWLPercent(int maxPlayer)
    {
        int win = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int lose = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);
        if (win + lose == 0)
        {
            wlPercent = 0;
        }
        else
        {
            wlPercent = (win * 100) / (win + lose);
        }
        return wlPercent;
    }

    /// <summary>
    /// Reads the WinMulti/LoseMulti keys without a player-count suffix, which are separate from the
    /// keys read by the two methods above.
    /// </summary>
    public int GetWL(bool isWin)
    {
        int win = PlayerPrefs.GetInt("WinMulti", 0);
        int lose = PlayerPrefs.GetInt("LoseMulti", 0);
        if (isWin)
        {
            return win;
        }
        return lose;
    }

    /// <summary>
    /// Clears only the in-memory skin indexes; the SkinActiveN prefs stay as they are, so
    /// EnableSkinSuperLeague can restore them.
    /// </summary>
    public static void DisableSkinSuperLeague()
    {
        indexSkinSpaceship1 = 0;
        indexSkinSpaceship3 = 0;
        indexSkinSpaceship2 = 0;
		indexSkinSpaceship4 = 0;
		indexSkinSpaceship5 = 0;
		indexSkinSpaceship6 = 0;
        indexSkinSpaceship7 = 0;
        indexSkinSpaceship8 = 0;
        indexSkinSpaceship9 = 0;
        indexSkinSpaceship10 = 0;
    }

    /// <summary>
    /// Restores the ten skin indexes from prefs; this is the same load that UpdateData performs.
    /// </summary>
    public static void EnableSkinSuperLeague()
    {
        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
		indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);
        indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive9", 0);
        indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive10", 0);
    }

    /// <summary>
    /// Read-modify-write on a plain int pref. A negative value lowers the count, and nothing here
    /// stops it from going below zero.
    /// </summary>
    public void AddNumSpaceShip(int typeSpaceShip, int value)
    {
        int currentCount = PlayerPrefs.GetInt("NumSpaceship" + typeSpaceShip, 0);
        PlayerPrefs.SetInt("NumSpaceship" + typeSpaceShip, currentCount + value);
    }

    /// <summary>
    /// The chest and piece counts below are kept in the WriteCode/ReadCode binary form, not as
    /// plain ints.
    /// </summary>
    public int GetPiece()
    {
        return ReadCode("Piece");
    }
    public int GetNormalChest()
    {
        return ReadCode("NormalChest");
    }
    public int GetEpicChest()
    {
        return ReadCode("EpicChest");
    }
    public void AddPiece(int value)
    {
        WriteCode(ReadCode("Piece") + value, "Piece");
    }
    /// <summary>
    /// This overload also reports the gain to analytics; the one without CollectChest only stores
    /// it.
    /// </summary>
    public void AddNormalChest(int value, CollectChest collectChest)
    {
        WriteCode(ReadCode("NormalChest") + value, "NormalChest");
        Singleton<AnalysticManager>.Instance.CollectNormalChest(collectChest);
    }
    public void AddNormalChest(int value)
    {
        WriteCode(ReadCode("NormalChest") + value, "NormalChest");
    }
    public void AddEpicChest(int value, CollectChest collectChest)
    {
        WriteCode(ReadCode("EpicChest") + value, "EpicChest");
        Singleton<AnalysticManager>.Instance.CollectEpicChest(collectChest);
    }
    public void AddEpicChest(int value)
    {
        WriteCode(ReadCode("EpicChest") + value, "EpicChest");
    }
    /// <summary>
    /// Stores value × 32 + 5 as a base-2 string; for example, 3 becomes 101, which is written as
    /// "1100101".
    /// </summary>
    public void WriteCode(int value, string key)
    {
        long encode = value * 32 + 5;
        string encodeString = Convert.ToString(encode, 2);
        PlayerPrefs.SetString(key, encodeString);
    }
    /// <summary>
    /// Reverses WriteCode. A missing or empty key becomes "0", and any result below zero is
    /// reported as 0.
    /// </summary>
    public int ReadCode(string key)
    {
        string currentEncodeString = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(currentEncodeString))
            currentEncodeString = "0";
        // Convert.ToInt64 with base 2 throws a FormatException if the stored string holds anything
        // other than binary digits.
        long decode = Convert.ToInt64(currentEncodeString, 2);
        // For "1100101" (101): (101 − 5) / 32 = 3. For "0": (0 − 5) / 32 truncates to 0.
        int codeValue = (int)((decode - 5) / 32);
        if (codeValue < 0)
            codeValue = 0;
        return codeValue;
    }
    /// <summary>
    /// Plain int store for TimeReceiveCrystal; the getter returns 0 when nothing is stored.
    /// </summary>
    public void SetTimeReceiveCrystal(int value)
    {
        PlayerPrefs.SetInt("TimeReceiveCrystal", value);
    }
    public int GetTimeReceiveCrystal()
    {
        return PlayerPrefs.GetInt("TimeReceiveCrystal", 0);
    }
    /// <summary>
    /// Normally adds one to DayTotalPlay. Once Pass3Days is set and HomeController.dayReturn is at
    /// least 3, dayReturn replaces the count, so the count can also go down.
    /// </summary>
    public void SetDayTotalPlay()
    {
        int day;
        // For example, a stored 5 with Pass3Days set and dayReturn 4 gives 4; without Pass3Days it
        // gives 6.
        if (PlayerPrefs.GetInt("Pass3Days") == 1 && HomeController.dayReturn >= 3)
        {
            day = HomeController.dayReturn;
        }
        else
        {
            day = GetDayTotalPlay() + 1;
        }
        PlayerPrefs.SetInt("DayTotalPlay", day);
        Singleton<AnalysticManager>.Instance.SetDayTotalPlayPropertie(day);
    }
    /// <summary>
    /// 0 until SetDayTotalPlay first runs; several sale and star methods key their data on this
    /// value.
    /// </summary>
    public int GetDayTotalPlay()
    {
        return PlayerPrefs.GetInt("DayTotalPlay", 0);
    }

    /// <summary>
    /// One record per play day; GetSalePackRandom reads the three previous days to avoid repeating
    /// a pack.
    /// </summary>
    public void SetDaySaleItem(int day, int value)
    {
        PlayerPrefs.SetInt("CurrentSaleItem" + day, value);
    }
    public int GetDaySaleItem(int day)
    {
        return PlayerPrefs.GetInt("CurrentSaleItem" + day, 0);
    }

    /// <summary>
    /// Pass flags are 0 or 1; the setters can only set them to 1, never clear them.
    /// </summary>
    public int GetPassLevelSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassLevelSpecial" + level, 0);
    }
    public void SetPassLevelSpecial(int level)
    {
        PlayerPrefs.SetInt("PassLevelSpecial" + level, 1);
    }

    public int GetPassSkinSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassSkinSpecial" + level, 0);
    }
    public void SetPassSkinSpecial(int level)
    {
        PlayerPrefs.SetInt("PassSkinSpecial" + level, 1);
    }

    /// <summary>
    /// Unlike the flags above, this keeps a value per drone mission; GetAllCurrentStar counts a
    /// mission once its value reaches 3.
    /// </summary>
    public int GetPassDroneSpecial(int level)
    {
        return DecodeData.Get(GAMESTATE.PASS_DRONE_MISSION + level, 0);
    }
    public void SetPassDroneSpecial(int level, int value)
    {
        DecodeData.Set(GAMESTATE.PASS_DRONE_MISSION + level, value);
    }

    /// <summary>
    /// Starts at 1 when nothing is stored.
    /// </summary>
    public int GetCurrentWeekyQuest()
    {
        return PlayerPrefs.GetInt("CurrentWeekyQuest", 1);
    }
    /// <summary>
    /// Reset sets the quest back to 1; otherwise it goes up by one and stops at 12, the length of
    /// timeCooldownQuest.
    /// </summary>
    public void SetCurrentWeekyQuest(bool isReset = false)
    {
        if (isReset)
        {
            PlayerPrefs.SetInt("CurrentWeekyQuest", 1);
        }
        else
        {
            int value = GetCurrentWeekyQuest();
            if (value < 12)
            {
                value = value + 1;
                PlayerPrefs.SetInt("CurrentWeekyQuest", value);
            }
        }
    }

    /// <summary>
    /// Starts at 0 when nothing is stored, while a reset sets it to 1.
    /// </summary>
    public int GetCurrentWeek()
    {
        return PlayerPrefs.GetInt("CurrentWeek", 0);
    }
    /// <summary>
    /// Goes up by one and stops at 10; UpdateTimeWeekyQuest wraps it back to 1 when it reaches 10.
    /// </summary>
    public void SetCurrentWeek(bool reset = false)
    {
        if (reset)
        {
            PlayerPrefs.SetInt("CurrentWeek", 1);
        }
        else
        {
            int value = GetCurrentWeek();
            if (value < 10)
            {
                value = value + 1;
                PlayerPrefs.SetInt("CurrentWeek", value);
            }
        }

    }
    public int GetItemWeekyQuest()
    {
        return PlayerPrefs.GetInt("ItemWeekyQuest", 0);
    }
    /// <summary>
    /// Any value other than 0 is added to the current count; 0 resets it.
    /// </summary>
    public void SetItemWeekyQuest(int value)
    {
        if (value != 0)
        {
            int current = GetItemWeekyQuest();
            current += value;
            PlayerPrefs.SetInt("ItemWeekyQuest", current);
        }
        else
        {
            PlayerPrefs.SetInt("ItemWeekyQuest", 0);
        }
    }

    /// <summary>
    /// The ticket count uses the WriteCode encoding, and SetTicketMiniship adds to it rather than
    /// replacing it.
    /// </summary>
    public int GetTicketMiniship()
    {
        return ReadCode("TicketMiniship");
    }
    public void SetTicketMiniship(int value)
    {
        WriteCode(ReadCode("TicketMiniship") + value, "TicketMiniship");
    }

    /// <summary>
    /// SetMiniShip can only mark a drone as owned (1), never clear it.
    /// </summary>
    public int GetMiniShip(int miniShip)
    {
        return DecodeData.Get(GAMESTATE.MINI_SHIP + miniShip, 0);
    }
    public void SetMiniShip(int miniShip)
    {
        DecodeData.Set(GAMESTATE.MINI_SHIP + miniShip, 1);
    }

    public int GetPowerMiniShip(int miniShip)
    {
        return DecodeData.Get(GAMESTATE.POWER_MINI_SHIP + miniShip, 0);
    }
    /// <summary>
    /// Each call raises the drone's power by exactly one; CheckMaxUpgradeDrone treats 10 as the
    /// maximum.
    /// </summary>
    public void SetPowerMiniShip(int miniShip)
    {
        int newPower = GetPowerMiniShip(miniShip) + 1;
        DecodeData.Set(GAMESTATE.POWER_MINI_SHIP + miniShip, newPower);
    }

    /// <summary>
    /// Renews the weekly cycle when its deadline has passed. With no stored deadline, the fallback
    /// is Now(), so the difference is about zero or less and the first call starts a new cycle.
    /// </summary>
    public void UpdateTimeWeekyQuest()
    {
        countDownWeekyQuest = new TimeSpan();
        timeRemainQuest = ReadTimestamp("TimeWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownWeekyQuest = timeRemainQuest - Singleton<TimeFromToGoogle>.Instance.Now();
        if (countDownWeekyQuest.TotalSeconds <= 0)
        {
            System.DateTime now = Singleton<TimeFromToGoogle>.Instance.Now();
            // The new deadline is a full timeResetWeek (7 days) from now, not counted from the old
            // deadline.
            timeRemainQuest = now.AddSeconds(timeResetWeek);
            WriteTimestamp("TimeWeekyQuest", timeRemainQuest);
            SetCurrentWeekyQuest(true);
            WriteTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
            // VIP 12 or more gets an immediate countdown. Below that, because the quest counter
            // was just reset to 1, the index used is 0, and timeCooldownQuest[0] is 0 seconds.
            if (vip >= 12)
            {
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
            }
            else
            {
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeCooldownQuest[GetCurrentWeekyQuest() - 1]));
            }
            // The week counter goes 1 to 10 and then back to 1; a stored 0 becomes 1 through the
            // normal increment.
            if (GetCurrentWeek() == 10)
            {
                SetCurrentWeek(true);
            }
            else
            {
                SetCurrentWeek();
            }
            //reset weekyquest
            SetItemWeekyQuest(0);
        }
    }
    /// <summary>
    /// The getter and setter share the WaitingQuest key.
    /// </summary>
    public void SetWaitingQuest(int value)
    {
        PlayerPrefs.SetInt("WaitingQuest", value);
    }
    public int GetWaittingQuest()
    {
        return PlayerPrefs.GetInt("WaitingQuest", 0);
    }

    //time game
    public System.DateTime ReadTimestamp(string key, System.DateTime defaultValue)
    {
        // Values are kept as DateTime.ToBinary strings, so they keep their DateTimeKind. A missing
        // key or "0" returns defaultValue, and a non-numeric string makes Convert.ToInt64 throw.
        long tempTimestamp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (tempTimestamp == 0)
        {
            return defaultValue;
        }
        return System.DateTime.FromBinary(tempTimestamp);
    }
    /// <summary>
    /// Writes the format that ReadTimestamp expects. It is not the millisecond format of
    /// ConvertUTCtimeToTimestamp.
    /// </summary>
    public void WriteTimestamp(string key, System.DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// One show counter per subscription type; the setter replaces the value rather than adding to
    /// it.
    /// </summary>
    public int GetCountShowSub(int type)
    {
        return PlayerPrefs.GetInt("CountShowSub" + type, 0);
    }
    public void SetCountShowSub(int type, int value)
    {
        PlayerPrefs.SetInt("CountShowSub" + type, value);
    }

    //video reward

    public void SetCountVideoReward()
    {
        // The three video counters each go up by one per call and are never reset here.
        int current = GetCountVideoReward();
        current++;
        PlayerPrefs.SetInt("CountViewRewardedVideo", current);
    }
    public int GetCountVideoReward()
    {
        return PlayerPrefs.GetInt("CountViewRewardedVideo", 0);
    }
    public void SetCountClickVideoReward()
    {
        int current = GetCountClickVideoReward();
        current++;
        PlayerPrefs.SetInt("CountClickRewardedVideo", current);
    }
    public int GetCountClickVideoReward()
    {
        return PlayerPrefs.GetInt("CountClickRewardedVideo", 0);
    }
    public void SetOpenVideoReward()
    {
        int current = GetOpenVideoReward();
        current++;
        PlayerPrefs.SetInt("CountOpenRewardedVideo", current);
    }
    public int GetOpenVideoReward()
    {
        return PlayerPrefs.GetInt("CountOpenRewardedVideo", 0);
    }

    //rank reward

    public int GetRewardPVPRank(int levelRank)
    {
        // A rank reward flag is 0 or 1; once claimed, it stays set.
        return PlayerPrefs.GetInt("RewardPVPRank" + levelRank, 0);
    }
    public void SetRewardPVPRank(int levelRank)
    {
        PlayerPrefs.SetInt("RewardPVPRank" + levelRank, 1);
    }

    /// <summary>
    /// The key includes the current DayTotalPlay, so a new play day starts a fresh count from 0.
    /// Calling it before SetDayTotalPlay updates the day counts the session on the previous day.
    /// </summary>
    public void SetSessionOnDay()
    {
        int dayValue = GetSessionOnDay();
        dayValue++;
        PlayerPrefs.SetInt(GAMESTATE.SESSION_ON_DAY + "" + GetDayTotalPlay(), dayValue);
    }

    public int GetSessionOnDay()
    {
        return PlayerPrefs.GetInt(GAMESTATE.SESSION_ON_DAY + "" + GetDayTotalPlay(), 0);
    }

    //Wing

    public void SetSuperWing(int indexWing, int value)
    {
        // Wing ownership is kept in the WriteCode encoding; GetMaxWing treats a value of 1 as
        // owned.
        WriteCode(value, GAMESTATE.SUPER_WING + "" + indexWing);
    }
    public int GetSuperWing(int indexWing)
    {
        return ReadCode(GAMESTATE.SUPER_WING + "" + indexWing);
    }
    public void SetSuperWingUsing(int value)
    {
        WriteCode(value, GAMESTATE.SUPER_WING_USING);
    }
    /// <summary>
    /// Wing 1 is always counted, then one more for each wing from 2 to MAX_WING whose value is 1.
    /// Owning wings 3 and 5 gives 3; gaps are allowed.
    /// </summary>
    public int GetMaxWing()
    {
        int maxWing = 1;
        for (int i = 2; i <= SyncDataUtil.MAX_WING; i++)
        {
            if (GetSuperWing(i) == 1)
            {
                maxWing++;
            }
        }

        return maxWing;
    }
    public int GetSuperWingUsing()
    {
        return ReadCode("SuperWingUsing");
    }

    //Arena 

    public int GetArenaWin()
    {
        // Both arena values are plain int prefs; the heart count defaults to 3 when nothing is
        // stored.
        return PlayerPrefs.GetInt("arenaWinCount", 0);
    }
    public void SetArenaWin(int value)
    {
        PlayerPrefs.SetInt("arenaWinCount", value);
    }
    public int GetArenaRemainHeart()
    {
        return PlayerPrefs.GetInt("arenaHeartCount", 3);
    }
    public void SetArenaRemainHeart(int value)
    {
        PlayerPrefs.SetInt("arenaHeartCount", value);
    }

    /// <summary>
    /// Notice state per ship. It defaults to 1, and CheckButtonHaveNotice stores 2 for true and 0
    /// for false.
    /// </summary>
    public void SetButtonHaveNotice(int typeShip, int index)
    {
        PlayerPrefs.SetInt("ButtonHaveNotice" + typeShip, index);
    }
    public int GetButtonHaveNotice(int typeShip)
    {
        int noticeState = PlayerPrefs.GetInt("ButtonHaveNotice" + typeShip, 1);
        return noticeState;
    }
    public void CheckButtonHaveNotice(int typeShip, bool isAction)
    {
        if (isAction)
        {
            SetButtonHaveNotice(typeShip, 2);
        }
        else
        {
            SetButtonHaveNotice(typeShip, 0);
        }
    }

    /// <summary>
    /// Seen flags for ships and drones only go from 0 to 1.
    /// </summary>
    public void SetSeenNewShip(int typeShip)
    {
        PlayerPrefs.SetInt("SeenNewShip" + typeShip, 1);
    }
    public int GetSeenNewShip(int typeShip)
    {
        int seenState = PlayerPrefs.GetInt("SeenNewShip" + typeShip, 0);
        return seenState;
    }

    public void SetSeenNewMini(int typeMini)
    {
        PlayerPrefs.SetInt("SeenNewMini" + typeMini, 1);
    }
    public int GetSeenNewMini(int typeMini)
    {
        int seenState = PlayerPrefs.GetInt("SeenNewMini" + typeMini, 0);
        return seenState;
    }

    //Sale
    public void SetCountSaleShow(int packSale, bool isReset = false)
    {
        // Counts shows per sale pack; isReset sets the count to 0 instead of adding to it.
        if (isReset)
        {
            PlayerPrefs.SetInt("CountSaleShow" + packSale, 0);
        }
        else
        {
            int count = GetCountSaleShow(packSale);
            count = count + 1;
            PlayerPrefs.SetInt("CountSaleShow" + packSale, count);
        }
    }

    public int GetCountSaleShow(int packSale)
    {
        return PlayerPrefs.GetInt("CountSaleShow" + packSale, 0);
    }

    /// <summary>
    /// Same counter pattern as SetCountSaleShow, kept in separate CountNotSaleShow keys.
    /// </summary>
    public void SetCountNotSaleShow(int pack, bool isReset = false)
    {
        if (isReset)
        {
            PlayerPrefs.SetInt("CountNotSaleShow" + pack, 0);
        }
        else
        {
            int count = GetCountNotSaleShow(pack);
            count = count + 1;
            PlayerPrefs.SetInt("CountNotSaleShow" + pack, count);
        }

    }

    public int GetCountNotSaleShow(int pack)
    {
        return PlayerPrefs.GetInt("CountNotSaleShow" + pack, 0);
    }

    /// <summary>
    /// Sorts the player into a purchase group from VIP level, campaign level and the remote
    /// non-spender prediction. The first branch that matches wins.
    /// </summary>
    public int GetGroupUserInapp()
    {
        int group = 0;
        if (DecodeData.Get(GAMESTATE.VIP, 0) == 0 && (DecodeData.Get(GAMESTATE.LEVEL, 1) <= 40 || TSingleton<FBRemoteConfigManager>.Instance.IsPredictNotSpendUser()))
        {
            group = 1;
        }
        else if (DecodeData.Get(GAMESTATE.VIP, 0) == 0 && DecodeData.Get(GAMESTATE.LEVEL, 1) <= 80 || DecodeData.Get(GAMESTATE.VIP, 0) <= 2)
        {
            // Since && binds tighter than ||, this reads (VIP 0 and level ≤ 80) or VIP ≤ 2. So VIP
            // 1 or 2 always lands here, and VIP 0 at level 100 also lands here unless predicted as
            // a non-spender.
            group = 2;
        }
        else if (DecodeData.Get(GAMESTATE.VIP, 0) > 2 && DecodeData.Get(GAMESTATE.VIP, 0) < 8 && DecodeData.Get(GAMESTATE.LEVEL, 1) <= 120)
        {
            // VIP 3–7 up to level 120 gives group 3; for example, VIP 5 at level 150 falls through
            // to group 4.
            group = 3;
        }
        else
        {
            group = 4;
        }

        return group;
    }

    /// <summary>
    /// Starts from the recommender's pack, then applies the rules below. The final pick is stored
    /// for today in the CurrentSaleItem record.
    /// </summary>
    public SalePackType GetSalePackRandom()
    {
        showedPack = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
        int day = GetDayTotalPlay();
        // On day 0 or 1, the recommender's first pick is used with no repeat check and no
        // overrides.
        if (day > 1)
        {
            Debug.LogWarning(GetDaySaleItem(day - 1));
            Debug.LogWarning(GetDaySaleItem(day - 2));
            Debug.LogWarning(GetDaySaleItem(day - 3));
            // Asks the recommender again until its pick differs from the records of the three
            // previous days. A day with no record reads as 0.
            while (GetDaySaleItem(day - 1) == (int)showedPack || GetDaySaleItem(day - 2) == (int)showedPack || GetDaySaleItem(day - 3) == (int)showedPack)
            {
                showedPack = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
            }

            // Days 2–8 replace the pick with a fixed pack. On day 2, owning ship 5 switches
            // LaserShip to ArrangeShip, and otherwise owning ship 6 switches it to ThroughShip.
            // Day 5 works the same way with ships 8 and 9.
            if (day == 2)
            {
                showedPack = SalePackType.LaserShip;
                if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(5), 0) == 1)
                {
                    showedPack = SalePackType.ArrangeShip;
                }
                else if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(6), 0) == 1)
                {
                    showedPack = SalePackType.ThroughShip;
                }
            }
            else if (day == 3)
            {
                showedPack = SalePackType.OfferPack;
            }
            else if (day == 4)
            {
                showedPack = SalePackType.X2InappCrystal;
            }
            else if (day == 5)
            {
                showedPack = SalePackType.PirateKing;
                if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(8), 0) == 1)
                {
                    showedPack = SalePackType.Terminator;
                }
                else if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(9), 0) == 1)
                {
                    showedPack = SalePackType.DroneTicket;
                }
            }
            else if (day == 6)
            {
                showedPack = SalePackType.LegendaryPack;
            }
            else if (day == 7)
            {
                showedPack = SalePackType.MillionairePack;
            }
            else if (day == 8)
            {
                showedPack = SalePackType.CardBronzePower;
            }
            else if (GetSpaceshipMax() < 9)
            {
                // From day 9 on, if the highest owned ship is below 9, a picked ship pack is
                // replaced by the next unshown ship pack from GetPackShipSale.
                if (showedPack == SalePackType.FlowShip || showedPack == SalePackType.LaserShip
                    || showedPack == SalePackType.ArrangeShip
                    || showedPack == SalePackType.ThroughShip
                    || showedPack == SalePackType.PirateKing
                    || showedPack == SalePackType.Terminator
                    )
                {
                    showedPack = GetPackShipSale();
                }
            }
            // When isOneTimeOffer is set, an X2InappCrystal pick is swapped for OfferPack, even on
            // day 4.
            if (isOneTimeOffer)
            {
                if (showedPack == SalePackType.X2InappCrystal)
                {
                    showedPack = SalePackType.OfferPack;
                }
            }
        }

        // Stored for every day, including day 1, so that later days can avoid repeating this pack.
        SetDaySaleItem(day, (int)showedPack);
        return showedPack;
    }

    /// <summary>
    /// Highest ship index from 4 to 10 marked as owned, or 3 if none is. Gaps do not matter: owning
    /// ships 4 and 7 gives 7.
    /// </summary>
    public int GetSpaceshipMax()
    {
        int currentMax = 3;
        for (int i = 4; i <= 10; i++)
        {
            if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) == 1)
            {
                currentMax = i;
            }
        }
        Debug.Log("Ship Max:" + currentMax);
        return currentMax;
    }

    /// <summary>
    /// Walks up from the highest owned ship and offers the pack of the next ship whose pack has not
    /// been shown yet, then marks that pack as shown.
    /// </summary>
    SalePackType GetPackShipSale()
    {
        Debug.Log("Current:" + showedPack);
        int maxSpaceship = GetSpaceshipMax();
        // For example, with ship 4 the highest, pack 5 already shown and pack 6 not, the step for
        // 4 moves on to 5, which picks ArrangeShip and marks pack 6 as shown.
        if (maxSpaceship == 3)
        {
            if (GetPackShipShowed(4) == 0)
            {
                showedPack = SalePackType.FlowShip;
                SetPackShipShowed(4);
            }
            else
            {
                maxSpaceship++;
            }
        }
        if (maxSpaceship == 4)
        {
            if (GetPackShipShowed(5) == 0)
            {
                showedPack = SalePackType.LaserShip;
                SetPackShipShowed(5);
            }
            else
            {
                maxSpaceship++;
            }
        }
        if (maxSpaceship == 5)
        {
            if (GetPackShipShowed(6) == 0)
            {
                showedPack = SalePackType.ArrangeShip;
                SetPackShipShowed(6);

            }
            else
            {
                maxSpaceship++;
            }
        }
        if (maxSpaceship == 6)
        {
            if (GetPackShipShowed(7) == 0)
            {
                showedPack = SalePackType.ThroughShip;
                SetPackShipShowed(7);
            }
            else
            {
                maxSpaceship++;
            }
        }
        if (maxSpaceship == 7)
        {
            if (GetPackShipShowed(8) == 0)
            {
                showedPack = SalePackType.PirateKing;
                SetPackShipShowed(8);
            }
            else
            {
                maxSpaceship++;
            }
        }
        // The last step has no fallthrough. If pack 9 has already been shown, or if every pack
        // from the starting ship upward has been shown, showedPack keeps the value it came in
        // with.
        if (maxSpaceship == 8)
        {
            if (GetPackShipShowed(9) == 0)
            {
                showedPack = SalePackType.Terminator;
                Debug.Log("Set Terminator");
                SetPackShipShowed(9);
            }
        }

        Debug.Log("New:" + showedPack);
        return showedPack;
    }

    /// <summary>
    /// A shown flag for ship packs, keyed by the target ship number from 4 to 9; it is never
    /// cleared here.
    /// </summary>
    void SetPackShipShowed(int pack)
    {
        PlayerPrefs.SetInt("PackShipShowed" + pack, 1);
    }
    int GetPackShipShowed(int pack)
    {
        return PlayerPrefs.GetInt("PackShipShowed" + pack, 0);
    }

    /// <summary>
    /// With day_starterpack = 2: days 0–2 give 1, days 3–4 give 2, days 5–6 give 3, and days 7–8
    /// give 4.
    /// </summary>
    public int GetStarterPackOnDay()
    {
        int day = 1;
        if (GetDayTotalPlay() <= day_starterpack)
        {
            day = 1;
        }
        else if (GetDayTotalPlay() > day_starterpack && GetDayTotalPlay() <= day_starterpack * 2)
        {
            day = 2;
        }
        else if (GetDayTotalPlay() > day_starterpack * 2 && GetDayTotalPlay() <= day_starterpack * 3)
        {
            day = 3;
        }
        else if (GetDayTotalPlay() <= day_starterpack * 4)
        {
            // Days above day_starterpack × 4 (9 and up with the default) match no branch and keep
            // the starting value of 1.
            day = 4;
        }
        return day;
    }

    /// <summary>
    /// Purchase count per one-time offer pack; SetOneTimeOffer adds one to it.
    /// </summary>
    public int GetOneTimeOffer(int pack)
    {
        return PlayerPrefs.GetInt("OneTimeOfferCrystal" + pack, 0);
    }

    public void SetOneTimeOffer(int pack)
    {
        PlayerPrefs.SetInt("OneTimeOfferCrystal" + pack, (GetOneTimeOffer(pack) + 1));
    }
    //LUCKY

    public int GetCollectLucky()
    {
        // Stored under the key Elucy.
        return PlayerPrefs.GetInt("Elucy", 0);
    }
    /// <summary>
    /// Adds value, 1 by default; passing 0 resets the count to 0.
    /// </summary>
    public void SetCollectLucky(int value = 1)
    {
        if (value != 0)
        {
            PlayerPrefs.SetInt("Elucy", GetCollectLucky() + value);
        }
        else
        {
            PlayerPrefs.SetInt("Elucy", 0);
        }
    }

    public int GetClickSkin(int typeShip)
    {
        return PlayerPrefs.GetInt("ClickSkinNoti" + typeShip, 0);
    }
    public void SetClickSkin(int typeShip, int value)
    {
        PlayerPrefs.SetInt("ClickSkinNoti" + typeShip, value);
    }

    //Interface
    public int GetVibrate()
    {
        // Vibrate and ShowChat both default to 1 when nothing is stored.
        return PlayerPrefs.GetInt("Vibrate", 1);
    }

    public void SetVibrate(int value)
    {
        PlayerPrefs.SetInt("Vibrate", value);
    }

    public int GetShowChat()
    {
        return PlayerPrefs.GetInt("ShowChat", 1);
    }
    public void SetShowChat(int value)
    {
        PlayerPrefs.SetInt("ShowChat", value);
    }

    /// <summary>
    /// Adds the given value; 0 resets the count.
    /// </summary>
    public int GetTurnDontWatchVideo()
    {
        return PlayerPrefs.GetInt("TurnDontWatchVideo", 0);
    }
    public void SetTurnDontWatchVideo(int value)
    {
        if (value != 0)
        {
            PlayerPrefs.SetInt("TurnDontWatchVideo", GetTurnDontWatchVideo() + value);
        }
        else
        {
            PlayerPrefs.SetInt("TurnDontWatchVideo", 0);
        }
    }

    /// <summary>
    /// SetPVPMatchX2 adds to the stored count, while SetMaxPVPMatchX2 replaces the cap.
    /// </summary>
    public int GetPVPMatchX2()
    {
        return DecodeData.Get(GAMESTATE.PVP_MATCH_X2, 0);
    }

    public void SetPVPMatchX2(int value)
    {
        int currValue = GetPVPMatchX2() + value;
        DecodeData.Set(GAMESTATE.PVP_MATCH_X2, currValue);
    }

    public int GetMaxPVPMatchX2()
    {
        return DecodeData.Get(GAMESTATE.MAX_PVP_MATCH_X2, 0);
    }

    public void SetMaxPVPMatchX2(int value)
    {
        DecodeData.Set(GAMESTATE.MAX_PVP_MATCH_X2, value);
    }

    //inter ad
    public void StartTimeSpamInter()
    {
        // From the remote start level upward, this rebuilds the stamp so that time elapsed before
        // the last pause or quit still counts, then clears the carried value. Below that level,
        // LastTimeSpam is left unchanged.
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) > TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.start_spam_level_inter))
        {
            // If 120 seconds were saved on quit, the stamp becomes Now() − 120 s, so
            // CheckSpamInter sees the 120 seconds that had already passed.
            DateTime adsTime = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(-PlayerPrefs.GetInt("LastTimeSpam", 0));
            Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("TimeSpamInter", adsTime);
            PlayerPrefs.SetInt("LastTimeSpam", 0);
        }
    }
    /// <summary>
    /// Moves the stamp to now and clears the carried seconds, so the next check counts from zero.
    /// </summary>
    public void ResetTimeSpamInter()
    {
        Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("TimeSpamInter", Singleton<TimeFromToGoogle>.Instance.Now());
        PlayerPrefs.SetInt("LastTimeSpam", 0);
    }
    /// <summary>
    /// Decides whether a forced interstitial may show. It is only considered for VIP 0 players
    /// above the remote start level, after enough time has passed, and then only by a random roll.
    /// An accepted roll resets the timer.
    /// </summary>
    public bool CheckSpamInter()
    {
        bool isSpamInter = false;
        Debug.Log("Có spam inter ko=====" + TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter));
        if (DecodeData.Get(GAMESTATE.LEVEL, 1) > TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.start_spam_level_inter) && DecodeData.Get(GAMESTATE.VIP, 0) == 0)
        {
            // Seconds since the stamp. Now() is also passed as ReadTimeStamp's second argument.
            TimeSpan timeSpamInter = Singleton<TimeFromToGoogle>.Instance.Now() - Singleton<TimeFromToGoogle>.Instance.ReadTimeStamp("TimeSpamInter", Singleton<TimeFromToGoogle>.Instance.Now());
            Debug.Log("Thời gian đã qua====="+ timeSpamInter.TotalSeconds);
            // The threshold is a percentage of the remote cycle: a cycle of 300 with an offset of
            // 50 gives 300 × 0.5 = 150 seconds.
            float offTime = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.cycle_check_spam_inter) * (TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.offset_time_spam_inter) / 100.0f);
            if (timeSpamInter.TotalSeconds > offTime)
            {
                // Random.Range(int, int) excludes the max, so roll is 0..99. A rate of 100 always
                // passes and a rate of 0 never does.
                int roll = UnityEngine.Random.Range(0, 100);
                if (roll < TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spam_inter_rate))
                {
                    Debug.Log("Chấp nhận show inter" + TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spam_inter_rate));
                    Debug.Log("Có inter để show hay không"+ TSingleton<AdmobManager>.Instance.IsInterAvailable);
                    // The timer is reset before the result is returned, so a caller that then
                    // shows no ad still waits a full interval before the next chance.
                    ResetTimeSpamInter();
                    Singleton<AnalysticManager>.Instance.SpamInter(TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter));
                    isSpamInter = true;
                }
            }
        }
        return isSpamInter;
    }

    //Video Daily
    public int GetDailyVideoWatched()
    {
        // Daily video watch count, kept in DecodeData.
        return DecodeData.Get(GAMESTATE.DAILY_VIDEO_WATCHED, 0);
    }

    /// <summary>
    /// Any value other than 0 adds exactly one, whatever its size; 0 resets the count.
    /// </summary>
    public void SetDailyVideoWatched(int value)
    {
        if (value != 0)
        {
            int currValue = GetDailyVideoWatched() + 1;
            DecodeData.Set(GAMESTATE.DAILY_VIDEO_WATCHED, currValue);
        }
        else
        {
            DecodeData.Set(GAMESTATE.DAILY_VIDEO_WATCHED, 0);
        }
    }

    public int GetDailyVideoClaimed(int value)
    {
        return DecodeData.Get(GAMESTATE.DAILY_VIDEO_CLAIMED + value, 0);
    }

    /// <summary>
    /// Any value other than 0 is stored as 1, so each claim slot holds only 0 or 1.
    /// </summary>
    public void SetDailyVideoClaimed(int index, int value)
    {
        if (value == 0)
        {
            DecodeData.Set(GAMESTATE.DAILY_VIDEO_CLAIMED + index, 0);
        }
        else {
            DecodeData.Set(GAMESTATE.DAILY_VIDEO_CLAIMED + index, 1);
        }
    }

    //icon stage star
    public int GetUserStar()
    {
        // A campaign level with no stored entry counts as 1 star. At level 5 with no entries, that
        // gives 5, plus the pass flags of special levels and skins 0 to 10.
        int star = 0;
        for (int i = 1; i <= DecodeData.Get(GAMESTATE.LEVEL, 1); ++i)
        {
            star += DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + i, 1);
        }
        for (int i = 0; i <= 10; i++)
        {
            star = star + GetPassLevelSpecial(i);
            star = star + GetPassSkinSpecial(i);
        }
        return star;
    }

    /// <summary>
    /// Resets the random ship back to the -1 sentinel.
    /// </summary>
    public static void CheckResetPVPRandomShip()
    {
        if (pvpRandomShip != -1)
        {
            pvpRandomShip = -1;
        }
    }
    public static bool IsPVPRandomShip()
    {
        return pvpRandomShip != -1;
    }

    /// <summary>
    /// config is passed by ref, so the pvpType assigned here changes the caller's variable. Player
    /// counts other than 2 and 4 are left unchanged.
    /// </summary>
    public static void ParsePvPRandomConfig(ref PvPGameConfig config)
    {
        if (IsPVPRandomShip())
        {
            if (config.maxPlayer == 2)
            {
                config.pvpType = PVPType.PVP1vs1Random;
            }
            else if (config.maxPlayer == 4)
            {
                config.pvpType = PVPType.PVP1vs3Random;
            }
        }
    }

    /// <summary>
    /// Like GetUserStar, but the special indexes run from 1 to 10, and each drone mission with a
    /// value of at least 3 adds one star.
    /// </summary>
    public int GetAllCurrentStar()
    {
        int star = 0;
        for (int i = 1; i <= DecodeData.Get(GAMESTATE.LEVEL, 1); ++i)
        {
            star += DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + i, 1);
        }
        for (int i = 1; i <= 10; i++)
        {
            star = star + GetPassLevelSpecial(i);
            star = star + GetPassSkinSpecial(i);
        }
        for (int i = 1; i <= 10; i++)
        {
            if (GetPassDroneSpecial(i) >= 3)
            {
                star = star + 1;
            }
        }
        return star;
    }

    /// <summary>
    /// True only if all ten ships have a power-up of at least 10 and a power limit of at least 4;
    /// it returns false at the first ship that falls short.
    /// </summary>
    public bool CheckMaxUpgradeShip()
    {
        for (int i = 1; i <= 10; i++)
        {
            if (DecodeData.Get(GAMESTATE.POWER_UP_SHIP + i, 0) < 10)
            {
                return false;
            }
            if (DecodeData.Get(GAMESTATE.LIMIT_POWER + i, 0) < 4)
            {
                return false;
            }

        }
        return true;
    }

    /// <summary>
    /// True only if drones 1 to 8 all have a power of at least 10.
    /// </summary>
    public bool CheckMaxUpgradeDrone()
    {
        for (int i = 1; i <= 8; i++)
        {
            if (DecodeData.Get(GAMESTATE.POWER_MINI_SHIP + i, 0) < 10)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The first call after this instance is created always returns true and records the time.
    /// Later calls return true only after cooldown_Popup_Inapp seconds, and only a true result
    /// records the time again.
    /// </summary>
    public bool CheckShowPopupInapp()
    {
        MGDebug.Log(DevId.Quarelix, "Check");
        if (!isFirstShowInapp)
        {
            timeShowPopupInapp = Singleton<TimeFromToGoogle>.Instance.Now();
            MGDebug.Log(DevId.Quarelix, "First Show Inapp");
            isFirstShowInapp = true;
            return true;
        }
        else
        {

            timeRemainPopupInapp = Singleton<TimeFromToGoogle>.Instance.Now() - timeShowPopupInapp;
            MGDebug.Log(DevId.Quarelix, "Time Inapp:" + timeRemainPopupInapp.TotalSeconds);
            // If the popup was shown at time t, a call at t + 300 returns false and leaves the
            // stamp as it is, while a call at t + 650 returns true and moves the stamp to t + 650.
            if (timeRemainPopupInapp.TotalSeconds >= cooldown_Popup_Inapp)
            {
                timeShowPopupInapp = Singleton<TimeFromToGoogle>.Instance.Now();
                MGDebug.Log(DevId.Quarelix, "OK Show! " + timeShowPopupInapp);
                return true;
            }
            else
            {
                MGDebug.Log(DevId.Quarelix, "NO Show!");
                return false;
            }
        }
    }

    /// <summary>
    /// Starts the teardown as a coroutine so that popups can close over several frames.
    /// </summary>
    public void HideAllPopup()
    {
        StartCoroutine(HideAllCurrentPopup());
    }

    public IEnumerator HideAllCurrentPopup()
    {
        // Keeps asking the popup manager to hide popups in turn, 0.2 seconds apart, until it
        // returns false.
        while (ABIPlugins.PopupManager.Instance.SequenceHidePopup())
        {
            yield return new WaitForSeconds(0.2f);
        }

        // These objects and the game context, tutorial and home controllers are destroyed before
        // the scene load, so LoadStart begins without them. This manager survives because of
        // DontDestroyOnLoad.
        foreach (var reloadObject in needDestroyOnReloadObjects)
        {
            DestroyImmediate(reloadObject);
        }

        DestroyImmediate(FindObjectOfType<GameContext>());

        DestroyImmediate(FindObjectOfType<TutorialManager>());

        DestroyImmediate(FindObjectOfType<HomeController>());

        SceneManager.LoadScene("LoadStart");
    }

    /// <summary>
    /// Uses the highest owned ship from 1 to 10. While that ship is not fully upgraded, the result
    /// is a gold group, GOLD_MIN for ships up to 7 and GOLD_MAX for ships 8 and 9; otherwise it is
    /// CRYSTAL.
    /// </summary>
    public GroupGoldCrystal GetGroupNeedGoldCrystal()
    {
        GroupGoldCrystal groupGoldCrystal;
        int highestShip = 0;
        for (int i = 1; i <= 10; i++)
        {
            if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) == 1)
            {
                highestShip = i;
            }
        }

        // For example, ship 6 at power-up 10 and limit 3 gives GOLD_MIN, ship 9 fully upgraded
        // gives CRYSTAL, and ship 10 always gives CRYSTAL.
        if (highestShip <= 7)
        {
            if (DecodeData.Get(GAMESTATE.LIMIT_POWER + highestShip, 0) < 4 || DecodeData.Get(GAMESTATE.POWER_UP_SHIP + highestShip, 0) < 10)
            {
                groupGoldCrystal = GroupGoldCrystal.GOLD_MIN;
            }
            else
            {
                groupGoldCrystal = GroupGoldCrystal.CRYSTAL;
            }
        }
        else if (highestShip == 8 || highestShip == 9)
        {
            if (DecodeData.Get(GAMESTATE.LIMIT_POWER + highestShip, 0) < 4 || DecodeData.Get(GAMESTATE.POWER_UP_SHIP + highestShip, 0) < 10)
            {
                groupGoldCrystal = GroupGoldCrystal.GOLD_MAX;

            }
            else
            {
                groupGoldCrystal = GroupGoldCrystal.CRYSTAL;
            }
        }
        else
        {
            groupGoldCrystal = GroupGoldCrystal.CRYSTAL;

        }

        return groupGoldCrystal;
    }
}
