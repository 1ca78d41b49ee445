/// <summary>
/// Why gold or crystals moved.
/// </summary>
public enum SpendGold
{
    BossWorld,
    ItemInGame,
    PvP,
    PvPClan,
    Relife,
    Spin,
    JoinClan,
    DonateClan,
}
