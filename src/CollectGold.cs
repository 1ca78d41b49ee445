/// <summary>
/// Why gold or crystals moved.
/// </summary>
public enum CollectGold
{
    /// <summary>
    /// Values count from 0 in declaration order, from BossWorld at 0 to Inapp at 26, so inserting a
    /// member shifts the number of every later one.
    /// </summary>
    BossWorld,
    Campaign,
    DailyGift,
    DailyGiftX2,
    DailyQuest,
    DailyQuestX2,
    DailyVideoReward,
    DroneMission,
    Endless,
    Event,
    GilfCode,
    InviteFriends,
    LuckyBonus,
    PVPReward,
    PvP,
    PvPClan,
    ShopClan,
    SpecialMode,
    Spin,
    SpinX2,
    Subscription,
    VIPdailyreward,
    VIPreward,
    WatchVideoBonus,
    WatchVideoInShop,
    WatchVideoX2,
    Inapp,
}
