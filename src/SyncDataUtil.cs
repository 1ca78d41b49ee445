/*
 * Moves a large set of player progress values between Unity PlayerPrefs and a SyncData object.
 * GetAllPlayerPrefData reads every known key into a fresh SyncData, and SetAllPlayerPrefData
 * writes a SyncData's fields back under the same keys, so one snapshot can be captured on one
 * install and restored on another. CovertData copies a subset of the plain integer keys into
 * DecodeData under GAMESTATE key names. The fields ending in DC are carried as raw strings under
 * those same GAMESTATE names, both when read and when restored. The static limits below fix the
 * array sizes and key ranges that the read and write loops use.
 */
using UnityEngine;
/// <summary>
/// Holds only static members, so its limits act as process-wide settings shared by every caller.
/// </summary>
public class SyncDataUtil
{
    /// <summary>
    /// Sets the length of passCampains, highScores, starBoss and PassCampaignDC, and the inner
    /// range of the crystalDrops keys. These fields are public and not readonly, so changing one at
    /// runtime changes the size of later snapshots.
    /// </summary>
    public static int MAX_LEVEL = 160;
    /// <summary>
    /// Length of the archiverment array and the count of 0-based "Archiverment" keys read.
    /// </summary>
    public static int MAX_ACHIVEMENT = 28;
    /// <summary>
    /// Upper bound of the 0-based "AchieveClaimed" key range in both directions.
    /// </summary>
    public static int TOTAL_ACHIEVEMENT = 168;
    public static int PIECE_UNLOCK_GUN10 = 50;
    /// <summary>
    /// Number of boss chest keys read and written; SyncData.claimChestBoss must hold at least this
    /// many entries for the read loop.
    /// </summary>
    public static int TOTAL_BOSS = 37;
    /// <summary>
    /// Number of entries read into and written from both passLevelSpecial and passLevelSpecialSkin.
    /// </summary>
    public static int MAX_LEVEL_SPECIAL = 10;
    public static int LIFE_TIME_MINI = 14;
    /// <summary>
    /// Fixes the number of "SuperWing" keys; the write loop indexes wingSuper up to this count
    /// instead of using its length.
    /// </summary>
    public static int MAX_WING = 6;
    /// <summary>
    /// Sizes the miniship arrays and their DC string arrays, and bounds the CovertData miniship
    /// loops.
    /// </summary>
    public static int MAX_DRONE = 8;
    /// <summary>
    /// Used as the length of the skills array, although the loops that fill it walk only 30 slots.
    /// </summary>
    public static int MAX_SKIN = 50;
    public static int LIMIT_POWER = 4;
    /// <summary>
    /// Holds 42 entries that never decrease and run from 2 to 7: three 2s, five 3s, seven 4s, nine
    /// 5s, eleven 6s and seven 7s.
    /// </summary>
    public static int[] maxValueCr = new int[] { 2, 2, 2, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 7, 7, 7 };

    /// <summary>
    /// Builds a snapshot by allocating most arrays here and filling each field from PlayerPrefs.
    /// Several arrays are not allocated here (claimItemDailyQuest and its two partner arrays,
    /// listAchievementClaimed, claimChestBoss, passLevelSpecial, passLevelSpecialSkin,
    /// rewardPVPRank). SyncData must therefore create them with enough room, or the indexed writes
    /// throw. GetInt calls without a default return 0 for a missing key, and GetString without a
    /// default returns an empty string.
    /// </summary>
    public static SyncData GetAllPlayerPrefData()
    {
        SyncData syncData = new SyncData();
        // Takes the device id from SyncUtils rather than from prefs; SetAllPlayerPrefData does not
        // write it back.
        syncData.deviceId = SyncUtils.GetDeviceId();
        // Both counters are copied as stored; this method does not change them.
        syncData.syncCounter = PlayerPrefs.GetInt("syncCounter", 0);
        syncData.reinstallSyncCounter = PlayerPrefs.GetInt("reinstallSyncCounter", 0);
        syncData.gold = PlayerPrefs.GetInt("Gold", 0);
        syncData.crystals = PlayerPrefs.GetInt("TotalCrystal", 0);
        // Uses the object's own starting level as the fallback, so a missing "Level" key leaves
        // whatever value SyncData initialises instead of 0.
        syncData.level = PlayerPrefs.GetInt("Level", syncData.level);
        syncData.vipPoint = PlayerPrefs.GetInt("PointVip", 0);
        syncData.firstTutorialPass = PlayerPrefs.GetInt("firstTutorialPass", 0);
        // Keys are 1-based while the array is 0-based, so index i-1 holds "PassCampaign"+i. For
        // example, slot 0 holds "PassCampaign1" and slot 159 holds "PassCampaign160".
        syncData.passCampains = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.passCampains.Length; i++)
        {
            syncData.passCampains[i - 1] = PlayerPrefs.GetInt("PassCampaign" + i, 0);
        }
        syncData.ownedShips = new int[10];
        for (int i = 1; i <= syncData.ownedShips.Length; i++)
        {
            // The key for each ship comes from UpgradeWP.GetSpaceShipPrefs for ship numbers 1 to
            // 10, not from a literal prefix.
            syncData.ownedShips[i - 1] = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i));
        }
        syncData.indexSkins = new int[10];
        for (int i = 1; i <= syncData.indexSkins.Length; i++)
        {
            syncData.indexSkins[i - 1] = PlayerPrefs.GetInt("SkinActive" + i);
        }
        syncData.superTimeCard = PlayerPrefs.GetInt("CardTimeSuper");
        syncData.damageCard = PlayerPrefs.GetInt("CardDamage");
        syncData.powerCard = PlayerPrefs.GetInt("CardPower");
        syncData.slowBulletCard = PlayerPrefs.GetInt("CardSnowBullet");
        syncData.slowEnemyCard = PlayerPrefs.GetInt("CardSnowEnemy");
        syncData.sheildTimeCard = PlayerPrefs.GetInt("CardSheildTime");
        syncData.bomdamageCard = PlayerPrefs.GetInt("CardBombDamage");
        syncData.luckyShipCard = PlayerPrefs.GetInt("CardLuckyShip");
        syncData.eventCoins = PlayerPrefs.GetInt("Ccoin");
        syncData.eventLevel = PlayerPrefs.GetInt("LevelEventC");
        syncData.seeBossLevel = PlayerPrefs.GetInt("LevelBossSee");
        // Only slots 0 to 29 are assigned by the nested loop below; its index ends at 30.
        syncData.skills = new int[MAX_SKIN];
        int indexSkill = 0;
        // Ten groups of three give 30 keys read in order: i=1 covers slots 0 to 2, and i=10 covers
        // slots 27 to 29.
        for (int i = 1; i <= 10; i++)
        {
            for (int j = 1; j <= 3; j++)
            {
                // String concatenation runs left to right, so the numbers are appended as text
                // rather than added. For example, i=2 and j=3 gives "Skin23", not "Skin5".
                syncData.skills[indexSkill] = PlayerPrefs.GetInt("Skin" + i + j, 0);
                indexSkill = indexSkill + 1;
            }
        }
        syncData.highScores = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.highScores.Length; i++)
        {
            syncData.highScores[i - 1] = PlayerPrefs.GetInt("HighScore" + i);
        }
        syncData.litmitPowers = new int[10];
        for (int i = 1; i <= syncData.litmitPowers.Length; i++)
        {
            syncData.litmitPowers[i - 1] = PlayerPrefs.GetInt("LimitPower" + i);
        }
        syncData.numSpaceships = new int[10];
        for (int i = 1; i <= syncData.numSpaceships.Length; i++)
        {
            syncData.numSpaceships[i - 1] = PlayerPrefs.GetInt("NumSpaceship" + i, 0);
        }
        syncData.powerUpSpaceships = new int[10];
        for (int i = 1; i <= syncData.powerUpSpaceships.Length; i++)
        {
            syncData.powerUpSpaceships[i - 1] = PlayerPrefs.GetInt("PowerUpShip" + i);
        }
        syncData.x2Inapps = new int[6];
        for (int i = 1; i <= syncData.x2Inapps.Length; i++)
        {
            syncData.x2Inapps[i - 1] = PlayerPrefs.GetInt("x2Inapp" + i, 0);
        }
        syncData.goldInvites = new int[4];
        for (int i = 1; i <= syncData.goldInvites.Length; i++)
        {
            syncData.goldInvites[i - 1] = PlayerPrefs.GetInt("GoldInvite" + i, 0);
        }
        // These string reads supply visible fallbacks ("NoName", "empty") instead of an empty
        // string when the key is absent.
        syncData.userName = PlayerPrefs.GetString("NameUser", "NoName");
        syncData.currentID = PlayerPrefs.GetString("currentID", "empty");
        syncData.currentVRs = PlayerPrefs.GetString("currentVRs", "empty");
        syncData.activeCard = PlayerPrefs.GetInt("ActiveCard");
        syncData.activeDay = PlayerPrefs.GetInt("ActiveDay", 0);
        syncData.activeBoomItem = PlayerPrefs.GetInt("ActiveItemBoom");
        syncData.activeInviItem = PlayerPrefs.GetInt("ActiveItemInvi");
        syncData.activeLife = PlayerPrefs.GetInt("ActiveLife");
        syncData.allDayReturn = PlayerPrefs.GetInt("AllDayReturn");
        syncData.archiverment = new int[MAX_ACHIVEMENT];
        // These keys start at 0, unlike most arrays here: slot 0 reads "Archiverment0" and slot 27
        // reads "Archiverment27".
        for (int i = 0; i < syncData.archiverment.Length; i++)
        {
            syncData.archiverment[i] = PlayerPrefs.GetInt("Archiverment" + i);
        }
        syncData.begin = PlayerPrefs.GetInt("Begin");
        syncData.clickFour = PlayerPrefs.GetInt("ClickFour");
        syncData.clickOne = PlayerPrefs.GetInt("ClickOne");
        syncData.clickThree = PlayerPrefs.GetInt("ClickThree");
        syncData.clickTwo = PlayerPrefs.GetInt("ClickTwo");
        syncData.combatPower = PlayerPrefs.GetInt("CombatPower");
        syncData.coutBoosterUse = PlayerPrefs.GetInt("coutBoosterUse");
        syncData.coutChickenKill = PlayerPrefs.GetInt("coutChickenKill");
        syncData.coutMake = PlayerPrefs.GetInt("CoutMake");
        syncData.crystalDrop14 = PlayerPrefs.GetInt("CrystalDrop14");
        syncData.day = PlayerPrefs.GetInt("Day");
        syncData.dayReturn = PlayerPrefs.GetInt("DayReturn");
        syncData.DTBoss = PlayerPrefs.GetInt("DTBoss");
        syncData.DTCampaign = PlayerPrefs.GetInt("DTCampaign");
        syncData.DTEndless = PlayerPrefs.GetInt("DTEndless");
        syncData.DTPVP = PlayerPrefs.GetInt("DTPVP");
        syncData.firstLoginFB = PlayerPrefs.GetInt("FirstLoginFB");
        syncData.gold = PlayerPrefs.GetInt("Gold");
        syncData.mileStoneWave = PlayerPrefs.GetInt("mileStoneWave");
        syncData.highestEndlessWave = PlayerPrefs.GetInt("highestEndlessWave");
        syncData.isBottom = PlayerPrefs.GetInt("IsBottom");
        syncData.isTouch = PlayerPrefs.GetInt("IsTouch");
        syncData.itemSale = PlayerPrefs.GetInt("ItemSale");
        syncData.levelBoss = PlayerPrefs.GetInt("LevelBoss");
        syncData.levelBossCheck = PlayerPrefs.GetInt("LevelBossCheck");
        syncData.LoseMulti2Player = PlayerPrefs.GetInt("LoseMulti2");
        syncData.LoseMulti4Player = PlayerPrefs.GetInt("LoseMulti4");
        syncData.maxStagePassEndless = PlayerPrefs.GetInt("maxStagePassEndless");
        syncData.music = PlayerPrefs.GetInt("Music");
        syncData.newGame = PlayerPrefs.GetInt("NewGame");
        syncData.numBoom = PlayerPrefs.GetInt("NumBoom");
        syncData.numLife = PlayerPrefs.GetInt("NumLife");
        syncData.numPower = PlayerPrefs.GetInt("NumPower");
        syncData.numShield = PlayerPrefs.GetInt("NumShield");
        syncData.numSpin = PlayerPrefs.GetInt("NumSpin");
        syncData.numSuper = PlayerPrefs.GetInt("NumSuper");
        syncData.rateGame = PlayerPrefs.GetInt("RateGame");
        syncData.removeAdsNew = PlayerPrefs.GetInt("RemoveAdsNew");
        syncData.saveGame = PlayerPrefs.GetInt("SaveGameNew");
        syncData.saveLife = PlayerPrefs.GetInt("SaveLife");
        syncData.saveNumOfWave = PlayerPrefs.GetInt("SaveNumOfWave");
        syncData.savePower = PlayerPrefs.GetInt("SavePower");
        syncData.saveScore = PlayerPrefs.GetInt("SaveScore");
        syncData.saveTime = PlayerPrefs.GetInt("SaveTime");
        syncData.saveTypeShip = PlayerPrefs.GetInt("SaveTypeShip");
        syncData.endlessWaveIndex = PlayerPrefs.GetInt("EndlessWaveIndex");
        syncData.secFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew");
        syncData.sound = PlayerPrefs.GetInt("Sound");
        syncData.startPacks = new int[4];
        for (int i = 1; i <= syncData.startPacks.Length; i++)
        {
            syncData.startPacks[i - 1] = PlayerPrefs.GetInt("StartPackNew" + i);
        }
        syncData.sumStar = PlayerPrefs.GetInt("SumStar");
        // The key text contains a trailing space, and the matching write uses the same text, so
        // both must change together.
        syncData.timeSale = PlayerPrefs.GetInt("TimeSale ");
        syncData.timesKillboss = PlayerPrefs.GetInt("timesKillboss");
        syncData.timesPassWaveCampaign = PlayerPrefs.GetInt("timesPassWaveCampaign");
        syncData.timesPlayEndless = PlayerPrefs.GetInt("timesPlayEndless");
        syncData.timesPlayPVP = PlayerPrefs.GetInt("timesPlayPVP");
        syncData.timesRollLuckySpin = PlayerPrefs.GetInt("timesRollLuckySpin");
        syncData.timesUpgradeSpaceship = PlayerPrefs.GetInt("timesUpgradeSpaceship");
        syncData.timesVictoryCampaign = PlayerPrefs.GetInt("timesVictoryCampaign");
        syncData.unityGraphicsQuality = PlayerPrefs.GetInt("UnityGraphicsQuality");
        syncData.winMulti2Player = PlayerPrefs.GetInt("WinMulti2");
        syncData.winMulti4Player = PlayerPrefs.GetInt("WinMulti4");
        syncData.x2Crystal = PlayerPrefs.GetInt("x2Crystal");
        syncData.x2Gold = PlayerPrefs.GetInt("x2Gold");
        syncData.year = PlayerPrefs.GetInt("Year");
        syncData.checkEvent = PlayerPrefs.GetInt("CheckEvent");
        syncData.language = PlayerPrefs.GetInt("Language");
        syncData.vip = PlayerPrefs.GetInt("Vip");
        syncData.collectVips = new int[12];
        for (int i = 1; i <= syncData.collectVips.Length; i++)
        {
            syncData.collectVips[i - 1] = PlayerPrefs.GetInt("CollectVip" + i, 0);
        }
        syncData.rankPoint = PlayerPrefs.GetInt("RankPoint");
        syncData.wave = PlayerPrefs.GetInt("wave");
        syncData.claimLeague1 = PlayerPrefs.GetInt("claim1");
        syncData.claimLeague2 = PlayerPrefs.GetInt("claim2");
        syncData.claimLeague3 = PlayerPrefs.GetInt("claim3");
        syncData.claimLeague4 = PlayerPrefs.GetInt("claim4");
        syncData.claimLeague5 = PlayerPrefs.GetInt("claim5");
        syncData.tscore = PlayerPrefs.GetInt("ttscore");
        syncData.mbscore = PlayerPrefs.GetInt("mbscore");
        syncData.playerOnTop = PlayerPrefs.GetInt("playerOnTop");
        syncData.checkAdShowFirstOpen = PlayerPrefs.GetInt("checkAdShowFirstOpen");
        syncData.highWaveTournament = PlayerPrefs.GetInt("HighWaveTournament");
        syncData.loseMulti4Pvp = PlayerPrefs.GetInt("LoseMulti4Pvp");
        syncData.winMulti4PvP = PlayerPrefs.GetInt("WinMulti4PvP");
        syncData.levelBossCheck_v2 = PlayerPrefs.GetInt("LevelBossCheck_v2");
        syncData.rankPvP = PlayerPrefs.GetInt("RankPvP");
        syncData.claimVideo = PlayerPrefs.GetInt("ClaimVideo");
        syncData.checkFree = PlayerPrefs.GetInt("CheckFree");
        syncData.isCountSpin = PlayerPrefs.GetInt("IsCountSpin");
        syncData.highScoreKey = PlayerPrefs.GetInt("highScoreKey");
        syncData.coutSpinS8 = PlayerPrefs.GetInt("CoutSpinS8");
        syncData.checkupdate_v2 = PlayerPrefs.GetInt("checkupdate_v2");
        // Stores one entry per campaign level under 1-based "StarBoss" keys.
        syncData.starBoss = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.starBoss.Length; i++)
        {
            syncData.starBoss[i - 1] = PlayerPrefs.GetInt("StarBoss" + i, 0);
        }
        // Lays out three blocks of MAX_LEVEL entries, one block for each value of i. The entry for
        // (i, j) lands at (i-1)*160 + (j-1); for example, i=2 and j=1 lands at index 160.
        syncData.crystalDrops = new int[3 * MAX_LEVEL];
        int indexCrystalDrops = 0;
        for (int i = 1; i <= 3; i++)
        {
            for (int j = 1; j <= MAX_LEVEL; j++)
            {
                // With i=1 and j=4 the key is "CrystalDrop14", the same key read into
                // crystalDrop14 above. With i=1 and j=14 the key is "CrystalDrop114".
                syncData.crystalDrops[indexCrystalDrops] = PlayerPrefs.GetInt("CrystalDrop" + i + j, 0);
                indexCrystalDrops++;
            }
        }
        // The loop length comes from claimItemDailyQuest only, so progressItemDailyQuest and
        // idItemDailyQuest must be at least as long.
        for (int i = 1; i <= syncData.claimItemDailyQuest.Length; i++)
        {
            syncData.claimItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i, 0);
            syncData.progressItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i, 0);
            syncData.idItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + i, 0);
        }
        // Only the suffixes 1, 3 and 5 are read for this prefix; each goes into its own field.
        syncData.claimDailyQuest1 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1, 0);
        syncData.claimDailyQuest3 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3, 0);
        syncData.claimDailyQuest5 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5, 0);
        syncData.timeJoinTournament = PlayerPrefs.GetInt("timeJoinTournament", 0);
        syncData.timeJoinEvent = PlayerPrefs.GetInt("timeJoinEvent", 0);
        syncData.timeWinPVPConsecutive = PlayerPrefs.GetInt("timeWinPVPConsecutive", 0);
        syncData.ownSkinSpaceship = PlayerPrefs.GetInt("ownSkinSpaceship", 0);
        syncData.ownDrone = PlayerPrefs.GetInt("ownDrone", 0);
        syncData.collectQuestItem = PlayerPrefs.GetInt("collectQuestItem", 0);
        syncData.playWorldBoss = PlayerPrefs.GetInt("playWorldBoss", 0);
        syncData.getFBFriend = PlayerPrefs.GetInt("getFBFriend", 0);
        syncData.getPVPRankLevel = PlayerPrefs.GetInt("getPVPRankLevel", 0);
        // Reads 0-based "AchieveClaimed" keys into the preallocated list, so the list needs at
        // least TOTAL_ACHIEVEMENT entries.
        for (int i = 0; i < TOTAL_ACHIEVEMENT; i++)
        {
            syncData.listAchievementClaimed[i] = PlayerPrefs.GetInt("AchieveClaimed" + i, 0);
        }
        syncData.firstSwipShip = PlayerPrefs.GetInt("FirstSwipShip", 0);
        for (int i = 0; i < TOTAL_BOSS; i++)
        {
            // Every boss index uses its own number as the key suffix except index 29, which is
            // stored under the suffix "1000". For example, i=28 reads CLAIM_CHEST_BOSS+"28", while
            // i=29 reads CLAIM_CHEST_BOSS+"1000".
            syncData.claimChestBoss[i] = PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + (i != 29 ? i.ToString() : "1000"), 0);
        }
        // The chest and piece values are kept as opaque strings and are not parsed here.
        syncData.epicChest = PlayerPrefs.GetString(GAMESTATE.EPIC_CHEST);
        syncData.normalChest = PlayerPrefs.GetString(GAMESTATE.NORMAL_CHEST);
        syncData.piece = PlayerPrefs.GetString(GAMESTATE.PIECE);
        // Keys run from "SuperWing1" to "SuperWing6" into slots 0 to 5.
        syncData.wingSuper = new string[MAX_WING];
        for (int i = 1; i <= MAX_WING; i++)
        {
            syncData.wingSuper[i - 1] = PlayerPrefs.GetString("SuperWing" + i.ToString());
        }
        syncData.wingSuperUsing = PlayerPrefs.GetString("SuperWingUsing");
        syncData.ticketMiniship = PlayerPrefs.GetString("TicketMiniship");
        syncData.bestTimeEndless = PlayerPrefs.GetInt("BestTimeEndless", 0);
        // A missing key yields 1 here rather than 0, so a fresh install reports this state as 1.
        syncData.gun10StateEndless = PlayerPrefs.GetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);
        syncData.goldSubscription = PlayerPrefs.GetInt("Golden_Subscription", 0);
        syncData.totalDayInGoldSubscription = PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0);
        // The key is the enum member's name, so renaming a SubscriptionState member changes which
        // pref is read and written.
        syncData.timeGetGoldSubscription = PlayerPrefs.GetString(SubscriptionState.GoldenSubscription.ToString());
        syncData.typeSubGold = PlayerPrefs.GetString("TypeGoldSub");
        syncData.crystalSubscription = PlayerPrefs.GetInt("Crystal_Subcription", 0);
        syncData.totalDayInCrystalSubscription = PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0);
        syncData.timeGetCrystalSubscription = PlayerPrefs.GetString(SubscriptionState.CrystalSubcription.ToString());
        syncData.typeSubCrystal = PlayerPrefs.GetString("TypeCrystalSub");
        syncData.legendarySubscription = PlayerPrefs.GetInt("Legendary_Subscription", 0);
        syncData.totalDayInCrystalSubscription = PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0);
        syncData.timeGetLegendarySubscription = PlayerPrefs.GetString(SubscriptionState.LegendarySubscription.ToString());
        syncData.typeSubLegendary = PlayerPrefs.GetString("TypeLegendarySub");
        // Both special arrays share one 1-based suffix. For example, slot 0 reads
        // "PassLevelSpecial1" and "PassSkinSpecial1".
        for (int i = 0; i < MAX_LEVEL_SPECIAL; i++)
        {
            syncData.passLevelSpecial[i] = PlayerPrefs.GetInt("PassLevelSpecial" + (i + 1), 0);
            syncData.passLevelSpecialSkin[i] = PlayerPrefs.GetInt("PassSkinSpecial" + (i + 1), 0);
        }
        syncData.secWeekyQuest = PlayerPrefs.GetInt("SecWeekyQuest");
        syncData.CheckClaimEndLess = PlayerPrefs.GetInt("CheckClaimEndLess");
        // Falls back to an empty string when no friend list is stored.
        syncData.FriendListB = PlayerPrefs.GetString("FriendListB", string.Empty);
        syncData.ticket = PlayerPrefs.GetString(GAMESTATE.TICKET);
        syncData.ownedMiniships = new int[MAX_DRONE];
        for (int i = 1; i <= syncData.ownedMiniships.Length; i++)
        {
            syncData.ownedMiniships[i - 1] = PlayerPrefs.GetInt("MiniShip" + i, 0);
        }
        syncData.powerMiniships = new int[MAX_DRONE];
        for (int i = 1; i <= syncData.powerMiniships.Length; i++)
        {
            syncData.powerMiniships[i - 1] = PlayerPrefs.GetInt("PowerMiniShip" + i, 0);
        }
        syncData.cardDroneTime = PlayerPrefs.GetInt("CardDroneTime", 0);
        syncData.cardQuestDrop = PlayerPrefs.GetInt("CardQuestDrop", 0);
        
        syncData.countClickRewardedVideo = PlayerPrefs.GetInt("CountClickRewardedVideo", 0);
        syncData.countOpenRewardedVideo = PlayerPrefs.GetInt("CountOpenRewardedVideo", 0);
        syncData.countViewRewardedVideo = PlayerPrefs.GetInt("CountViewRewardedVideo", 0);
        // From here the DC fields are read as raw strings under GAMESTATE key names. These are the
        // same names that CovertData passes to DecodeData.Set, and their contents are copied
        // without being interpreted.
        syncData.goldDC = PlayerPrefs.GetString(GAMESTATE.GOLD);
        syncData.CrystalDC = PlayerPrefs.GetString(GAMESTATE.CRYSTAl);
        syncData.LevelDC = PlayerPrefs.GetString(GAMESTATE.LEVEL);
        syncData.PassCampaignDC = new string[MAX_LEVEL];
        for (int i = 1; i <= MAX_LEVEL; i++)
        {
            syncData.PassCampaignDC[i - 1] = PlayerPrefs.GetString(GAMESTATE.PASS_CAMPAIGN + i);
        }
        syncData.vipPointDC = PlayerPrefs.GetString(GAMESTATE.VIP_POINT);
        syncData.vipDC = PlayerPrefs.GetString(GAMESTATE.VIP);
        syncData.miniShipDC = new string[MAX_DRONE];
        for (int i = 1; i <= MAX_DRONE; i++)
        {
            syncData.miniShipDC[i - 1] = PlayerPrefs.GetString(GAMESTATE.MINI_SHIP + i);
        }
        syncData.powerMiniShipDC = new string[MAX_DRONE];
        for (int i = 1; i <= MAX_DRONE; i++)
        {
            syncData.powerMiniShipDC[i - 1] = PlayerPrefs.GetString(GAMESTATE.POWER_MINI_SHIP + i);
        }
        syncData.spaceShipDC = new string[10];
        for (int i = 1; i <= 10; i++)
        {
            // Uses GetSpaceShipPrefsNew, a different key source from the GetSpaceShipPrefs used
            // for ownedShips above.
            syncData.spaceShipDC[i - 1] = PlayerPrefs.GetString(UpgradeWP.GetSpaceShipPrefsNew(i));
        }
        syncData.limitPowerDC = new string[10];
        for (int i = 1; i <= 10; i++)
            syncData.limitPowerDC[i - 1] = PlayerPrefs.GetString(GAMESTATE.LIMIT_POWER + i);
        syncData.powerUpDC = new string[10];
        for (int i = 1; i <= 10; i++)
            syncData.powerUpDC[i - 1] = PlayerPrefs.GetString(GAMESTATE.POWER_UP_SHIP + i);
        // Mirrors the skills layout: 30 of the 50 slots are filled, with keys GAMESTATE.SKIN
        // followed by i and j as text.
        syncData.skinDC = new string[50];
        int SKINindex = 0;
        for(int i =1; i<=10; i++)
            for(int j = 1; j<=3; j++)
            {
                syncData.skinDC[SKINindex] = PlayerPrefs.GetString(GAMESTATE.SKIN + i + j);
                SKINindex++;
            }    

        syncData.cardSuperTimeDC = PlayerPrefs.GetString(GAMESTATE.CARD_SUPER_TIME);
        syncData.cardDamageDC = PlayerPrefs.GetString(GAMESTATE.CARD_DAMAGE);
        syncData.cardPowerDC = PlayerPrefs.GetString(GAMESTATE.CARD_POWER);
        syncData.cardSlowBulletDC = PlayerPrefs.GetString(GAMESTATE.CARD_SLOW_BULLET);
        syncData.cardSlowEnemyDC = PlayerPrefs.GetString(GAMESTATE.CARD_SLOW_ENEMY);
        syncData.cardSheildTimeDC = PlayerPrefs.GetString(GAMESTATE.CARD_SHEILD_TIME);
        syncData.cardBombDameDC = PlayerPrefs.GetString(GAMESTATE.CARD_BOMB_DAME);
        syncData.cardDroneTimeDC = PlayerPrefs.GetString(GAMESTATE.CARD_DRONE_TIME);
        syncData.cardQuesrDropDC = PlayerPrefs.GetString(GAMESTATE.CARD_QUEST_DROP);
        syncData.cardLuckyShipDC = PlayerPrefs.GetString(GAMESTATE.CARD_LUCKY_SHIP);
        syncData.pvpPointDC = PlayerPrefs.GetString(GAMESTATE.PVP_POINT);
        syncData.levelBossDC = PlayerPrefs.GetString(GAMESTATE.LEVEL_BOSS);
        syncData.firsTimeSyncData = PlayerPrefs.GetString("FirsTimeSyncData");
        syncData.firsTimeConvertData = PlayerPrefs.GetString("FirsTimeConvertData");

        // The count of 8 is written inline here rather than taken from MAX_DRONE.
        syncData.passDroneMission = new string[8];
        for (int i = 1; i <= 8; i++)
        {
            syncData.passDroneMission[i - 1] = PlayerPrefs.GetString(GAMESTATE.PASS_DRONE_MISSION + i);
        }

        // rewardPVPRank is not allocated here, so its existing length in SyncData decides how many
        // 1-based keys are read.
        for (int i = 1; i <= syncData.rewardPVPRank.Length; i++)
        {
            syncData.rewardPVPRank[i - 1] = PlayerPrefs.GetInt("RewardPVPRank" + i, 0);
        }

        // Fifteen 0-based keys, from CLAIM_STAGE_PVP_REWARD+"0" to CLAIM_STAGE_PVP_REWARD+"14".
        syncData.claimStagePVPReward = new string[15];
        for (int i = 0; i < 15; i++)
        {
            syncData.claimStagePVPReward[i] = PlayerPrefs.GetString(GAMESTATE.CLAIM_STAGE_PVP_REWARD + i);
        }
        syncData.pvpMatchCount = PlayerPrefs.GetInt("pvpMatchCount", 0);

        // Returns a new object on every call, so the caller owns the snapshot and later pref
        // changes do not alter it.
        return syncData;
    }

    /// <summary>
    /// Restores a snapshot by writing each field back under the key it was read from. Most array
    /// loops run to the array's own length, so an array shorter than the one produced by
    /// GetAllPlayerPrefData writes fewer keys and leaves the rest untouched. Any null array throws
    /// NullReferenceException when its Length is read. The exceptions are crystalDrops and
    /// listAchievementClaimed, which fill missing entries with 0, and claimChestBoss, which skips
    /// them. The wing, special-level, skills and skin loops use fixed counts and need arrays at
    /// least that long.
    /// </summary>
    public static void SetAllPlayerPrefData(SyncData data)
    {
        // The counters are written as supplied; any incrementing happens outside this method.
        PlayerPrefs.SetInt("syncCounter", data.syncCounter);
        PlayerPrefs.SetInt("reinstallSyncCounter", data.reinstallSyncCounter);

        PlayerPrefs.SetInt("Gold", data.gold);
        PlayerPrefs.SetInt("TotalCrystal", data.crystals);
        PlayerPrefs.SetInt("Level", data.level);
        PlayerPrefs.SetInt("firstTutorialPass", data.firstTutorialPass);
        PlayerPrefs.SetInt("PointVip", data.vipPoint);
        // Follows the same 1-based key and i-1 index mapping as the read.
        for (int i = 1; i <= data.passCampains.Length; i++)
        {
            PlayerPrefs.SetInt("PassCampaign" + i, data.passCampains[i - 1]);
        }
        for (int i = 1; i <= data.ownedShips.Length; i++)
        {
            // Uses GetSpaceShipPrefs for the key, so owned-ship keys stay consistent with the
            // read.
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(i), data.ownedShips[i - 1]);
        }
        for (int i = 1; i <= data.indexSkins.Length; i++)
        {
            PlayerPrefs.SetInt("SkinActive" + i, data.indexSkins[i - 1]);
        }
        PlayerPrefs.SetInt("CardTimeSuper", data.superTimeCard);
        PlayerPrefs.SetInt("CardDamage", data.damageCard);
        PlayerPrefs.SetInt("CardPower", data.powerCard);
        PlayerPrefs.SetInt("CardSnowBullet", data.slowBulletCard);
        PlayerPrefs.SetInt("CardSnowEnemy", data.slowEnemyCard);
        PlayerPrefs.SetInt("CardSheildTime", data.sheildTimeCard);
        PlayerPrefs.SetInt("CardBombDamage", data.bomdamageCard);
        PlayerPrefs.SetInt("CardLuckyShip", data.luckyShipCard);
        PlayerPrefs.SetInt("Ccoin", data.eventCoins);
        PlayerPrefs.SetInt("LevelEventC", data.eventLevel);
        PlayerPrefs.SetInt("LevelBossSee", data.seeBossLevel);
        // Writes 30 entries from skills, so the array needs at least 30 slots; "Skin11" comes from
        // slot 0 and "Skin103" from slot 29.
        int indexSkill = 0;
        for (int i = 1; i <= 10; i++)
        {
            for (int j = 1; j <= 3; j++)
            {
                PlayerPrefs.SetInt("Skin" + i + j, data.skills[indexSkill]);
                indexSkill++;
            }
        }
        for (int i = 1; i <= data.highScores.Length; i++)
        {
            PlayerPrefs.SetInt("HighScore" + i, data.highScores[i - 1]);
        }
        for (int i = 1; i <= data.litmitPowers.Length; i++)
        {
            PlayerPrefs.SetInt("LimitPower" + i, data.litmitPowers[i - 1]);
        }
        for (int i = 1; i <= data.numSpaceships.Length; i++)
        {
            PlayerPrefs.SetInt("NumSpaceship" + i, data.numSpaceships[i - 1]);
        }
        for (int i = 1; i <= data.powerUpSpaceships.Length; i++)
        {
            PlayerPrefs.SetInt("PowerUpShip" + i, data.powerUpSpaceships[i - 1]);
        }
        for (int i = 1; i <= data.x2Inapps.Length; i++)
        {
            PlayerPrefs.SetInt("x2Inapp" + i, data.x2Inapps[i - 1]);
        }
        for (int i = 1; i <= data.goldInvites.Length; i++)
        {
            PlayerPrefs.SetInt("GoldInvite" + i, data.goldInvites[i - 1]);
        }

        // The string fields are written as given, so a fallback such as "NoName" read earlier is
        // stored as a real value.
        PlayerPrefs.SetString("NameUser", data.userName);
        PlayerPrefs.SetString("currentID", data.currentID);
        PlayerPrefs.SetString("currentVRs", data.currentVRs);
        PlayerPrefs.SetInt("ActiveCard", data.activeCard);
        PlayerPrefs.SetInt("ActiveDay", data.activeDay);
        PlayerPrefs.SetInt("ActiveItemBoom", data.activeBoomItem);
        PlayerPrefs.SetInt("ActiveItemInvi", data.activeInviItem);
        PlayerPrefs.SetInt("ActiveLife", data.activeLife);
        PlayerPrefs.SetInt("AllDayReturn", data.allDayReturn);
        // Uses 0-based keys, matching the read loop.
        for (int i = 0; i < data.archiverment.Length; i++)
        {
            PlayerPrefs.SetInt("Archiverment" + i, data.archiverment[i]);
        }
        PlayerPrefs.SetInt("Begin", data.begin);
        PlayerPrefs.SetInt("ClickFour", data.clickFour);
        PlayerPrefs.SetInt("ClickOne", data.clickOne);
        PlayerPrefs.SetInt("ClickThree", data.clickThree);
        PlayerPrefs.SetInt("ClickTwo", data.clickTwo);
        PlayerPrefs.SetInt("CombatPower", data.combatPower);
        PlayerPrefs.SetInt("coutBoosterUse", data.coutBoosterUse);
        PlayerPrefs.SetInt("coutChickenKill", data.coutChickenKill);
        PlayerPrefs.SetInt("CoutMake", data.coutMake);
        PlayerPrefs.SetInt("CrystalDrop14", data.crystalDrop14);
        PlayerPrefs.SetInt("Day", data.day);
        PlayerPrefs.SetInt("DayReturn", data.dayReturn);
        PlayerPrefs.SetInt("DTBoss", data.DTBoss);
        PlayerPrefs.SetInt("DTCampaign", data.DTCampaign);
        PlayerPrefs.SetInt("DTEndless", data.DTEndless);
        PlayerPrefs.SetInt("DTPVP", data.DTPVP);
        PlayerPrefs.SetInt("FirstLoginFB", data.firstLoginFB);
        PlayerPrefs.SetInt("mileStoneWave", data.mileStoneWave);
        PlayerPrefs.SetInt("highestEndlessWave", data.highestEndlessWave);
        PlayerPrefs.SetInt("IsBottom", data.isBottom);
        PlayerPrefs.SetInt("IsTouch", data.isTouch);
        PlayerPrefs.SetInt("ItemSale", data.itemSale);
        PlayerPrefs.SetInt("LevelBoss", data.levelBoss);
        PlayerPrefs.SetInt("LevelBossCheck", data.levelBossCheck);
        PlayerPrefs.SetInt("LoseMulti2", data.LoseMulti2Player);
        PlayerPrefs.SetInt("LoseMulti4", data.LoseMulti4Player);
        PlayerPrefs.SetInt("maxStagePassEndless", data.maxStagePassEndless);
        PlayerPrefs.SetInt("Music", data.music);
        PlayerPrefs.SetInt("NewGame", data.newGame);
        PlayerPrefs.SetInt("NumBoom", data.numBoom);
        PlayerPrefs.SetInt("NumLife", data.numLife);
        PlayerPrefs.SetInt("NumPower", data.numPower);
        PlayerPrefs.SetInt("NumShield", data.numShield);
        PlayerPrefs.SetInt("NumSpin", data.numSpin);
        PlayerPrefs.SetInt("NumSuper", data.numSuper);
        PlayerPrefs.SetInt("RateGame", data.rateGame);
        PlayerPrefs.SetInt("RemoveAdsNew", data.removeAdsNew);
        PlayerPrefs.SetInt("SaveGameNew", data.saveGame);
        PlayerPrefs.SetInt("SaveLife", data.saveLife);
        PlayerPrefs.SetInt("SaveNumOfWave", data.saveNumOfWave);
        PlayerPrefs.SetInt("SavePower", data.savePower);
        PlayerPrefs.SetInt("SaveScore", data.saveScore);
        PlayerPrefs.SetInt("SaveTime", data.saveTime);
        PlayerPrefs.SetInt("SaveTypeShip", data.saveTypeShip);
        PlayerPrefs.SetInt("EndlessWaveIndex", data.endlessWaveIndex);
        PlayerPrefs.SetInt("SecFreeSpinNew", data.secFreeSpin);
        PlayerPrefs.SetInt("Sound", data.sound);
        // Writes one 1-based "StartPackNew" key per entry in startPacks.
        for (int i = 1; i <= data.startPacks.Length; i++)
        {
            PlayerPrefs.SetInt("StartPackNew" + i, data.startPacks[i - 1]);
        }
        PlayerPrefs.SetInt("SumStar", data.sumStar);
        // Uses the same key text with a trailing space as the read.
        PlayerPrefs.SetInt("TimeSale ", data.timeSale);
        PlayerPrefs.SetInt("timesKillboss", data.timesKillboss);
        PlayerPrefs.SetInt("timesPassWaveCampaign", data.timesPassWaveCampaign);
        PlayerPrefs.SetInt("timesPlayEndless", data.timesPlayEndless);
        PlayerPrefs.SetInt("timesPlayPVP", data.timesPlayPVP);
        PlayerPrefs.SetInt("timesRollLuckySpin", data.timesRollLuckySpin);
        PlayerPrefs.SetInt("timesUpgradeSpaceship", data.timesUpgradeSpaceship);
        PlayerPrefs.SetInt("timesVictoryCampaign", data.timesVictoryCampaign);
        PlayerPrefs.SetInt("UnityGraphicsQuality", data.unityGraphicsQuality);
        PlayerPrefs.SetInt("WinMulti2", data.winMulti2Player);
        PlayerPrefs.SetInt("WinMulti4", data.winMulti4Player);
        PlayerPrefs.SetInt("x2Crystal", data.x2Crystal);
        PlayerPrefs.SetInt("x2Gold", data.x2Gold);
        PlayerPrefs.SetInt("Year", data.year);
        PlayerPrefs.SetInt("CheckEvent", data.checkEvent);
        PlayerPrefs.SetInt("Language", data.language);
        PlayerPrefs.SetInt("Vip", data.vip);
        PlayerPrefs.SetInt("RankPoint", data.rankPoint);
        PlayerPrefs.SetInt("wave", data.wave);
        PlayerPrefs.SetInt("claim1", data.claimLeague1);
        PlayerPrefs.SetInt("claim2", data.claimLeague2);
        PlayerPrefs.SetInt("claim3", data.claimLeague3);
        PlayerPrefs.SetInt("claim4", data.claimLeague4);
        PlayerPrefs.SetInt("claim5", data.claimLeague5);
        PlayerPrefs.SetInt("ttscore", data.tscore);
        PlayerPrefs.SetInt("mbscore", data.mbscore);
        PlayerPrefs.SetInt("playerOnTop", data.playerOnTop);
        PlayerPrefs.SetInt("checkAdShowFirstOpen", data.checkAdShowFirstOpen);
        PlayerPrefs.SetInt("HighWaveTournament", data.highWaveTournament);
        PlayerPrefs.SetInt("LoseMulti4Pvp", data.loseMulti4Pvp);
        PlayerPrefs.SetInt("WinMulti4PvP", data.winMulti4PvP);
        PlayerPrefs.SetInt("LevelBossCheck_v2", data.levelBossCheck_v2);
        PlayerPrefs.SetInt("RankPvP", data.rankPvP);
        PlayerPrefs.SetInt("ClaimVideo", data.claimVideo);
        PlayerPrefs.SetInt("CheckFree", data.checkFree);
        PlayerPrefs.SetInt("IsCountSpin", data.isCountSpin);
        PlayerPrefs.SetInt("CoutSpinS8", data.coutSpinS8);
        PlayerPrefs.SetInt("highScoreKey", data.highScoreKey);
        PlayerPrefs.SetInt("checkupdate_v2", data.checkupdate_v2);
        for (int i = 1; i <= data.collectVips.Length; i++)
        {
            PlayerPrefs.SetInt("CollectVip" + i, data.collectVips[i - 1]);
        }
        for (int i = 1; i <= data.starBoss.Length; i++)
        {
            PlayerPrefs.SetInt("StarBoss" + i, data.starBoss[i - 1]);
        }
        // Walks all 3 × MAX_LEVEL keys no matter how long the supplied array is.
        int indexCrystalDrops = 0;
        for (int i = 1; i <= 3; i++)
        {
            for (int j = 1; j <= MAX_LEVEL; j++)
            {
                // Writes 0 for positions past the array end. For example, if crystalDrops holds
                // 160 entries, every key with i=2 or i=3 is set to 0.
                if (data.crystalDrops.Length> indexCrystalDrops)
                {
                    PlayerPrefs.SetInt("CrystalDrop" + i + j, data.crystalDrops[indexCrystalDrops]);
                } else
                {
                    PlayerPrefs.SetInt("CrystalDrop" + i + j, 0);
                }
                indexCrystalDrops++;
            }
        }
        // Needs progressItemDailyQuest and idItemDailyQuest to be at least as long as
        // claimItemDailyQuest.
        for (int i = 1; i <= data.claimItemDailyQuest.Length; i++)
        {
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i, data.claimItemDailyQuest[i - 1]);
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i, data.progressItemDailyQuest[i - 1]);
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + i, data.idItemDailyQuest[i - 1]);
        }
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1, data.claimDailyQuest1);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3, data.claimDailyQuest3);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5, data.claimDailyQuest5);
        PlayerPrefs.SetInt("timeJoinTournament", data.timeJoinTournament);
        PlayerPrefs.SetInt("timeJoinEvent", data.timeJoinEvent);
        PlayerPrefs.SetInt("timeWinPVPConsecutive", data.timeWinPVPConsecutive);
        PlayerPrefs.SetInt("ownSkinSpaceship", data.ownSkinSpaceship); // owned spaceship skin
        PlayerPrefs.SetInt("ownDrone", data.ownDrone); // owned drone
        PlayerPrefs.SetInt("collectQuestItem", data.collectQuestItem); // collected quests item
        PlayerPrefs.SetInt("playWorldBoss", data.playWorldBoss); // play world boss
        PlayerPrefs.SetInt("getFBFriend", data.getFBFriend);     // get FB friend
        PlayerPrefs.SetInt("getPVPRankLevel", data.getPVPRankLevel); // get PVP Rank Level
        // Always writes all TOTAL_ACHIEVEMENT keys. Entries missing from a shorter list are stored
        // as 0, so stale claim flags from earlier data are cleared.
        for (int i = 0; i < TOTAL_ACHIEVEMENT; i++)
        {
            if (i < data.listAchievementClaimed.Length)
            {
                PlayerPrefs.SetInt("AchieveClaimed" + i, data.listAchievementClaimed[i]);
            } else
            {
                PlayerPrefs.SetInt("AchieveClaimed" + i, 0);
            }
        }
        PlayerPrefs.SetInt("FirstSwipShip", data.firstSwipShip);
        // Unlike achievements, a shorter claimChestBoss array leaves the remaining boss keys as
        // they were instead of zeroing them.
        for (int i = 0; i < TOTAL_BOSS; i++)
        {
            // Applies the same index 29 to "1000" key substitution as the read, so each slot
            // round-trips to the key it came from.
            if (i < data.claimChestBoss.Length)
                PlayerPrefs.SetInt(GAMESTATE.CLAIM_CHEST_BOSS + (i != 29 ? i.ToString() : "1000"), data.claimChestBoss[i]);
        }
        PlayerPrefs.SetString(GAMESTATE.EPIC_CHEST, data.epicChest);
        PlayerPrefs.SetString(GAMESTATE.NORMAL_CHEST, data.normalChest);
        PlayerPrefs.SetString(GAMESTATE.PIECE, data.piece);
        // Indexes wingSuper up to MAX_WING, so an array with fewer than six entries throws
        // IndexOutOfRangeException.
        for (int i = 1; i <= MAX_WING; i++)
        {
            PlayerPrefs.SetString("SuperWing" + i.ToString(), data.wingSuper[i - 1]);
        }
        PlayerPrefs.SetString("SuperWingUsing", data.wingSuperUsing);
        PlayerPrefs.SetString("TicketMiniship", data.ticketMiniship);
        PlayerPrefs.SetInt("BestTimeEndless", data.bestTimeEndless);
        PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, data.gun10StateEndless);
        PlayerPrefs.SetInt("Golden_Subscription", data.goldSubscription);
        PlayerPrefs.SetInt("TotalDayInGoldSubscription", data.totalDayInGoldSubscription);
        // The key is again the enum member's name, matching the read.
        PlayerPrefs.SetString(SubscriptionState.GoldenSubscription.ToString(), data.timeGetGoldSubscription);
        PlayerPrefs.SetString("TypeGoldSub", data.typeSubGold);
        PlayerPrefs.SetInt("Crystal_Subcription", data.crystalSubscription);
        PlayerPrefs.SetInt("TotalDayInCrystalSubscription", data.totalDayInCrystalSubscription);
        PlayerPrefs.SetString(SubscriptionState.CrystalSubcription.ToString(), data.timeGetCrystalSubscription);
        PlayerPrefs.SetString("TypeCrystalSub", data.typeSubCrystal);
        PlayerPrefs.SetInt("Legendary_Subscription", data.legendarySubscription);
        PlayerPrefs.SetInt("TotalDayInLegendarySubscription", data.totalDayInCrystalSubscription);
        PlayerPrefs.SetString(SubscriptionState.LegendarySubscription.ToString(), data.timeGetLegendarySubscription);
        PlayerPrefs.SetString("TypeLegendarySub", data.typeSubLegendary);
        // Both arrays must hold at least MAX_LEVEL_SPECIAL entries.
        for (int i = 0; i < MAX_LEVEL_SPECIAL; i++)
        {
            PlayerPrefs.SetInt("PassLevelSpecial" + (i + 1), data.passLevelSpecial[i]);
            PlayerPrefs.SetInt("PassSkinSpecial" + (i + 1), data.passLevelSpecialSkin[i]);
        }
        PlayerPrefs.SetInt("SecWeekyQuest", data.secWeekyQuest);
        PlayerPrefs.SetInt("CheckClaimEndLess", data.CheckClaimEndLess);
        PlayerPrefs.SetString("FriendListB", data.FriendListB);
        PlayerPrefs.SetString(GAMESTATE.TICKET, data.ticket);
        for (int i = 1; i <= data.ownedMiniships.Length; i++)
        {
            PlayerPrefs.SetInt("MiniShip" + i, data.ownedMiniships[i - 1]);
        }
        for (int i = 1; i <= data.powerMiniships.Length; i++)
        {
            PlayerPrefs.SetInt("PowerMiniShip" + i, data.powerMiniships[i - 1]);
        }
        PlayerPrefs.SetInt("CardDroneTime", data.cardDroneTime);
        PlayerPrefs.SetInt("CardQuestDrop", data.cardQuestDrop);
        PlayerPrefs.SetInt("CountClickRewardedVideo", data.countClickRewardedVideo);
        PlayerPrefs.SetInt("CountOpenRewardedVideo", data.countOpenRewardedVideo);
        PlayerPrefs.SetInt("CountViewRewardedVideo", data.countViewRewardedVideo);
        for (int i = 1; i <= data.rewardPVPRank.Length; i++)
        {
            PlayerPrefs.SetInt("RewardPVPRank" + i, data.rewardPVPRank[i - 1]);
        }

        // Writes the DC strings straight back under their GAMESTATE keys, restoring them exactly
        // as they were read, without going through DecodeData.
        PlayerPrefs.SetString(GAMESTATE.GOLD, data.goldDC);
        PlayerPrefs.SetString(GAMESTATE.CRYSTAl, data.CrystalDC);
        PlayerPrefs.SetString(GAMESTATE.LEVEL, data.LevelDC);
        for (int i = 1; i <= data.PassCampaignDC.Length; i++)
        {
            PlayerPrefs.SetString(GAMESTATE.PASS_CAMPAIGN + i, data.PassCampaignDC[i - 1]);
        }
        PlayerPrefs.SetString(GAMESTATE.VIP_POINT, data.vipPointDC);
        PlayerPrefs.SetString(GAMESTATE.VIP, data.vipDC);
        for (int i = 1; i <= data.miniShipDC.Length; i++)
        {
            PlayerPrefs.SetString(GAMESTATE.MINI_SHIP + i, data.miniShipDC[i - 1]);
        }
        for (int i = 1; i <= data.powerMiniShipDC.Length; i++)
        {
            PlayerPrefs.SetString(GAMESTATE.POWER_MINI_SHIP + i, data.powerMiniShipDC[i - 1]);
        }
        // Uses GetSpaceShipPrefsNew, matching the key source used when spaceShipDC was read.
        for (int i = 1; i <= data.spaceShipDC.Length; i++)
        {
            PlayerPrefs.SetString(UpgradeWP.GetSpaceShipPrefsNew(i), data.spaceShipDC[i - 1]);
        }

        for (int i = 1; i <= data.spaceShipDC.Length; i++)
            PlayerPrefs.SetString(UpgradeWP.GetSpaceShipPrefsNew(i), data.spaceShipDC[i - 1]);

        for (int i = 1; i <= data.limitPowerDC.Length; i++)
            PlayerPrefs.SetString(GAMESTATE.LIMIT_POWER + i, data.limitPowerDC[i - 1]);

        for (int i = 1; i <= data.powerUpDC.Length; i++)
            PlayerPrefs.SetString(GAMESTATE.POWER_UP_SHIP + i, data.powerUpDC[i - 1]);

        // Iterates to the length of passDroneMission, which the read allocates with 8 entries.
        for (int i = 1; i <= data.passDroneMission.Length; i++)
        {
            PlayerPrefs.SetString(GAMESTATE.PASS_DRONE_MISSION + i, data.passDroneMission[i - 1]);
        }

        // Reads 30 entries from skinDC, so it needs at least that many slots.
        int SKINindex = 0;
        for (int i = 1; i <= 10; i++)
            for (int j = 1; j <= 3; j++)
            {
                PlayerPrefs.SetString(GAMESTATE.SKIN + i + j, data.skinDC[SKINindex]);
                SKINindex++;
            }

        // Uses 0-based keys, matching the read loop.
        for (int i = 0; i < data.claimStagePVPReward.Length; i++)
        {
            PlayerPrefs.SetString(GAMESTATE.CLAIM_STAGE_PVP_REWARD + i, data.claimStagePVPReward[i]);
        }

        PlayerPrefs.SetString(GAMESTATE.CARD_SUPER_TIME, data.cardSuperTimeDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_DAMAGE, data.cardDamageDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_POWER, data.cardPowerDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_SLOW_BULLET, data.cardSlowBulletDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_SLOW_ENEMY, data.cardSlowEnemyDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_SHEILD_TIME, data.cardSheildTimeDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_BOMB_DAME, data.cardBombDameDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_DRONE_TIME, data.cardDroneTimeDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_QUEST_DROP, data.cardQuesrDropDC);
        PlayerPrefs.SetString(GAMESTATE.CARD_LUCKY_SHIP, data.cardLuckyShipDC);
        PlayerPrefs.SetString(GAMESTATE.PVP_POINT, data.pvpPointDC);
        PlayerPrefs.SetString(GAMESTATE.LEVEL_BOSS, data.levelBossDC);
        // Copies both first-time markers back as raw strings.
        PlayerPrefs.SetString("FirsTimeSyncData", data.firsTimeSyncData);
        PlayerPrefs.SetString("FirsTimeConvertData", data.firsTimeConvertData);
        // Runs after the raw restore of the same key name, so this call, not the copied string, is
        // the last write this method makes under "FirsTimeSyncData".
        DecodeData.Set("FirsTimeSyncData", 1);
        PlayerPrefs.SetInt("pvpMatchCount", data.pvpMatchCount);

    }

    /// <summary>
    /// Copies a subset of plain integer prefs into DecodeData under GAMESTATE key names, reading
    /// each source with a 0 fallback where a default is given. It does not delete or change the
    /// source keys, so calling it again repeats the same copy from whatever the prefs hold at that
    /// time.
    /// </summary>
    public static void CovertData()
    {
        // Each line pairs a plain key with a GAMESTATE key. For example, "TotalCrystal" feeds
        // GAMESTATE.CRYSTAl.
        DecodeData.Set(GAMESTATE.GOLD, PlayerPrefs.GetInt("Gold", 0));
        DecodeData.Set(GAMESTATE.CRYSTAl, PlayerPrefs.GetInt("TotalCrystal", 0));
        DecodeData.Set(GAMESTATE.LEVEL, PlayerPrefs.GetInt("Level", 0));
        // Copies every campaign level from 1 to MAX_LEVEL, so a level numbered 5 moves from
        // "PassCampaign5" to PASS_CAMPAIGN+5.
        for (int i = 1; i <= MAX_LEVEL; i++)
            DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + i, PlayerPrefs.GetInt("PassCampaign" + i, 0));

        DecodeData.Set(GAMESTATE.VIP_POINT, PlayerPrefs.GetInt("PointVip", 0));
        // With no default given, a missing "Vip" key is copied as 0.
        DecodeData.Set(GAMESTATE.VIP, PlayerPrefs.GetInt("Vip"));

        // Covers miniships 1 to MAX_DRONE, using the same suffixes as the MiniShip prefs.
        for (int i = 1; i <= MAX_DRONE; i++)
            DecodeData.Set(GAMESTATE.MINI_SHIP + i, PlayerPrefs.GetInt("MiniShip" + i, 0));

        for (int i = 1; i <= MAX_DRONE; i++)
            DecodeData.Set(GAMESTATE.POWER_MINI_SHIP + i, PlayerPrefs.GetInt("PowerMiniShip" + i, 0));

        DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, PlayerPrefs.GetInt("CardTimeSuper", 0));
        DecodeData.Set(GAMESTATE.CARD_DAMAGE, PlayerPrefs.GetInt("CardDamage", 0));
        DecodeData.Set(GAMESTATE.CARD_POWER, PlayerPrefs.GetInt("CardPower", 0));
        DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, PlayerPrefs.GetInt("CardSnowBullet", 0));
        DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, PlayerPrefs.GetInt("CardSnowEnemy", 0));
        DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, PlayerPrefs.GetInt("CardSheildTime", 0));
        DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, PlayerPrefs.GetInt("CardBombDamage", 0));
        DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, PlayerPrefs.GetInt("CardDroneTime", 0));
        DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, PlayerPrefs.GetInt("CardQuestDrop", 0));
        DecodeData.Set(GAMESTATE.CARD_LUCKY_SHIP, PlayerPrefs.GetInt("CardLuckyShip", 0));
        // Produces the same 30 skin suffixes as the skills layout, from "11" to "103".
        for (int i = 1; i <= 10; i++)
            for (int j = 1; j <= 3; j++)
                DecodeData.Set(GAMESTATE.SKIN + i + j, PlayerPrefs.GetInt("Skin" + i + j, 0));
        // The source key comes from GetSpaceShipPrefs and the target key from GetSpaceShipPrefsNew
        // for the same ship number.
        for (int i = 1; i <= 10; i++)
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(i), PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0));
        for (int i = 1; i <= 10; i++)
            DecodeData.Set(GAMESTATE.LIMIT_POWER + i, PlayerPrefs.GetInt("LimitPower" + i, 0));
        for (int i = 1; i <= 10; i++)
            DecodeData.Set(GAMESTATE.POWER_UP_SHIP + i, PlayerPrefs.GetInt("PowerUpShip" + i, 0));
        // The source is the "RankPoint" pref, so PVP_POINT takes its value from the rank point
        // counter.
        DecodeData.Set(GAMESTATE.PVP_POINT, PlayerPrefs.GetInt("RankPoint"));
        // Copies from "LevelBossSee" rather than "LevelBoss".
        DecodeData.Set(GAMESTATE.LEVEL_BOSS, PlayerPrefs.GetInt("LevelBossSee", 0));
    }
}
