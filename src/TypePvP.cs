/// <summary>
/// Room size reported to analytics: two or four players.
/// </summary>
public enum TypePvP
{
    PVP2 = 2,
    PVP4 = 4
}
