using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state: save keys, sound ids and the live state of the session.
/// </summary>
public class GAMESTATE : Singleton<GAMESTATE>
{
    // Keys of DecodeData values: the old PlayerPrefs key with "DC" added.
    public const string GOLD = "GoldDC";
    public const string CRYSTAl = "TotalCrystalDC";
    public const string LEVEL = "LevelDC";
    public const string PASS_CAMPAIGN = "PassCampaignDC";
    public const string VIP_POINT = "PointVipDC";
    public const string VIP = "VipDC";
    public const string MINI_SHIP = "MiniShipDC";
    public const string POWER_MINI_SHIP = "PowerMiniShipDC";
    public const string SKIN = "SkinDC";
    public const string LIMIT_POWER = "LimitPowerDC";
    public const string POWER_UP_SHIP = "PowerUpShipDC";
    public const string CARD_SUPER_TIME = "CardTimeSuperDC";
    public const string CARD_DAMAGE = "CardDamageDC";
    public const string CARD_POWER = "CardPowerDC";
    public const string CARD_SLOW_BULLET = "CardSnowBulletDC";
    public const string CARD_SLOW_ENEMY = "CardSnowEnemyDC";
    public const string CARD_SHEILD_TIME = "CardSheildTimeDC";
    public const string CARD_BOMB_DAME = "CardBombDamageDC";
    public const string CARD_DRONE_TIME = "CardDroneTimeDC";
    public const string CARD_QUEST_DROP = "CardQuestDropDC";
    public const string CARD_LUCKY_SHIP = "CardLuckyShipDC";
    public const string PVP_POINT = "RankPointDC";
    public const string LEVEL_BOSS = "LevelBossSeeDC";
    public const string PASS_DRONE_MISSION = "PassDroneMissionDC";
    public const string FIRST_BUY_INAPP = "FirstBuyInappDC";
    public const string ITEM_BOMB_THUNDER = "ItemBombThunderDC";
    public const string DAILY_VIDEO_WATCHED = "DailyVideoWatchedDC";
    public const string DAILY_VIDEO_CLAIMED = "DailyVideoClaimedDC";
    public const string PVP_MATCH_X2 = "PvPMatchX2DC";
    public const string MAX_PVP_MATCH_X2 = "MaxPvPMatchX2DC";

    // PlayerPrefs keys.
    public const string CLAIM_CHEST_BOSS = "ClaimChestBoss";
    public const string CLAIM_STAGE_PVP_REWARD = "ClaimStagePVPReward";
    public const string EPIC_CHEST = "EpicChest";
    public const string NORMAL_CHEST = "NormalChest";
    public const string PIECE = "Piece";
    public const string TICKET = "Ticket";
    public const string SUPER_WING = "SuperWing";
    public const string SUPER_WING_USING = "SuperWingUsing";
    public const string STATE_GUN10_ENDLESS = "StateGun10Endless";
    public const string PREF_CLAIM_DAILY_QUEST = "ClaimDailyQuest";
    public const string PREF_CLAIM_ITEM_QUEST = "ClaimItemQuest";
    public const string PREF_ITEM_QUEST_PROGRESS = "ItemQuestProgress";
    public const string PREF_ITEM_QUEST_ID = "ItemQuestId";
    public const string FIRST_PLAY_PVP = "FirstPlayPvP";
    public const string FIRST_PLAY_EVENT = "FirstPlayEvent";
    public const string FIRST_PLAY_CLAN = "FirstPlayClan";
    public const string FIRST_PLAY_BOSSWORLD = "FirstPlayBossWorld";
    public const string FIRST_PLAY_TOURNAMENT = "FirstPlayTournament";
    public const string SESSION_ON_DAY = "SessionOnDay";
    public const string STARTER_PACK_BUYED = "StarterPackBuyed";

    // Sound ids: the names of the clips.
    public const string MUSIC_BOSS_WORLD = "MusicBossWorld";
    public const string MUSIC_CLAN = "MusicClan";
    public const string MUSIC_DEFEAT = "MusicDefeat";
    public const string MUSIC_GAMEPLAY1 = "MusicGameplay1";
    public const string MUSIC_GAMEPLAY2 = "MusicGameplay2";
    public const string MUSIC_GAMEPLAY3 = "MusicGameplay3";
    public const string MUSIC_GAMEPLAY4 = "MusicGameplay4";
    public const string MUSIC_VICTORY2 = "MusicVictory2";
    public const string SOUND_BOMB = "SoundBomb";
    public const string SOUND_CLICK = "SoundClick";
    public const string SOUND_CLICK_GETCOINDAILY = "SoundClickGetcoindaily";
    public const string SOUND_COIN = "SoundCoin";
    public const string SOUND_DAILYTASK_START = "SoundDailytaskStart";
    public const string SOUND_DAILYTASK_SUCCESS = "SoundDailytaskSuccess";
    public const string SOUND_DAILY_START = "SoundDailyStart";
    public const string SOUND_DAILY_SUCCESS = "SoundDailySuccess";
    public const string SOUND_MINI_1_2 = "SoundMini12";
    public const string SOUND_MINI_3 = "SoundMini3";
    public const string SOUND_MINI_4 = "SoundMini4";
    public const string SOUND_MINI_5 = "SoundMini5";
    public const string SOUND_MINI_7 = "SoundMini7";
    public const string SOUND_MINI_FLY = "SoundMiniFly";
    public const string SOUND_SPIN = "SoundSpin";

    // The live state of the session.
    public static string nameEvent = "EventC";
    public static string user_id;
    public static string name;
    public static string user_email;
    public static string idLeader;
    public static string nameLeader;
    public static string rankClan;
    public static string rankGlobal;
    public static string rankCountry;
    public static string videoClan;
    public static bool isPvP;
    public static bool isBossWorld;
    public static bool isBossWorldGoing;
    public static bool isMaxTurnInBossWorld;
    public static bool isFirstTimeStart = true;
    public static bool isBestSale;
    public static bool GetEvent;
    public static bool inFirst27Day;
    public static bool isPauseAds;
    public static bool isPushNotification;
    public static bool isClan = true;
    public static bool isCheckUpdate;
    public static int IsMessage;
    public static int hasLiveOps;
    public static int _has_rentpack;
    public static int lastLoseLevel;
    public static int turnPlayClanPvP;
    public static int turnPercentDropSpaceShip;
    /// <summary>
    /// The minutes a world boss turn takes to refill, the 30 of UiLoseBossWorld's wait.
    /// </summary>
    public static int timeWaitForOneTurn = 30;
    public static int percentLuckyShip = 1;
    public static int[] turnDropSpaceShip = new int[10];
    public static int[] contributeClanPoint = new int[5];
    public static List<string> ListIdFriend = new List<string>();
    public static WorldBossConfig bossWorld = new WorldBossConfig();

    public static Award award;
    public static MessageInfo Mes;
    public static BestSaleInfo dataBestSale;
    public static User Us = new User();

    public static Texture2D avatar;
    /// <summary>
    /// The Facebook friends' scores, loaded at login by QueryLeaderBoardFriendBehaviour.
    /// </summary>
    public static List<User> friend = new List<User>();

    /// <summary>
    /// The friends whose unlocked level is this one; null when none.
    /// </summary>
    public List<User> GetFriendByLevel(int level)
    {
        List<User> atLevel = friend.FindAll((user) => user.c == level);
        return atLevel.Count > 0 ? atLevel : null;
    }

    /// <summary>
    /// The enemies of the wave that trade places (EnemyFly isSwapped); a new wave clears it.
    /// </summary>
    public static List<EnemyFly> listSwappEne = new List<EnemyFly>();
    /// <summary>
    /// The help page of each campaign level, by level - 1; an empty entry means none. No level
    /// has one here.
    /// </summary>
    public static string[] Url = CreateUrls();

    private static string[] CreateUrls()
    {
        string[] urls = new string[SyncDataUtil.MAX_LEVEL];
        for (int i = 0; i < urls.Length; i++)
        {
            urls[i] = string.Empty;
        }
        return urls;
    }

    // The clan, the world boss and the event as the game server last gave them.
    public static Clan.ClanInfo clanInfo = new Clan.ClanInfo();
    public static Clan.MemberInfo memberInfo = new Clan.MemberInfo();
    public static Clan.ClanBossConfig clanBoss;
    public static int freeTurn;
    public static long mScore;
    public static ClanPvPMatch clanPvPMatch;
    public static ClanPvPHistory dataEndClanPvP = new ClanPvPHistory();
    public static ClanTourInfo clanTourInfo = new ClanTourInfo();
    public static int resetClanMarketRemain;
    public static int CheckClamGive;

    // The clan avatars, basic and premium, by avatar id.
    public List<Sprite> avatarClan = new List<Sprite>();
    public List<Sprite> avatarClanVip = new List<Sprite>();

    /// <summary>
    /// The clan avatar of the id, from the premium list when avatarVip is not 0; null for an id
    /// without art.
    /// </summary>
    public Sprite GetAvatarClan(int avatar, int avatarVip)
    {
        List<Sprite> avatars = avatarVip == 0 ? avatarClan : avatarClanVip;
        return avatar >= 0 && avatar < avatars.Count ? avatars[avatar] : null;
    }
}
