/// <summary>
/// The PvP mode the player is in across scenes (ItemManager.pvpMode): none or the arena run.
/// </summary>
public enum PvPMode
{
    None = 0,
    PVPArena = 1
}
