/// <summary>
/// PvP rank badge; each badge spans three PvP levels (PvPBadgeInfo.Parse).
/// </summary>
public enum PvPBadge
{
    None = 0,
    Bronze = 1,
    Silver = 2,
    Gold = 3,
    Platinum = 4,
    Diamond = 5
}
