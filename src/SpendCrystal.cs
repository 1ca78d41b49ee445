/// <summary>
/// Why gold or crystals moved.
/// </summary>
public enum SpendCrystal
{
    LiveOps,
    PvP,
    PvPClan,
    Relife,
    SpaceSkin,
}
