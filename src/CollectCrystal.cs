/// <summary>
/// Why gold or crystals moved.
/// </summary>
public enum CollectCrystal
{
    /// <summary>
    /// Values count from 0 in declaration order, from Achievement at 0 to Inapp at 24, and
    /// DailyGift is 3 here but 2 in CollectGold.
    /// </summary>
    Achievement,
    BossDrop,
    BossWorld,
    DailyGift,
    DailyGiftX2,
    DailyQuest,
    DailyQuestX2,
    DailyVideoReward,
    DroneMission,
    Event,
    GiftCode,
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
    VIPdailyReward,
    VIPreward,
    VideoReward,
    Inapp,
}
