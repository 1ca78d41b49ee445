/// <summary>
/// Where a chest came from.
/// </summary>
public enum CollectChest
{
    DailyGift,
    DailyQuest,
    DailyVipReward,
    InviteFB,
    PVPReward,
    SpecialMode,
}
