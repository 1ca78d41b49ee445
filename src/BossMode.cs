/// <summary>
/// Difficulty of a PvP boss wave; its number is the wave index of the boss level that is loaded
/// (PvPLevelGenerator draws it from 1 up to the league's maximum).
/// </summary>
public enum BossMode
{
    Easy = 1,
    Medium = 2,
    Crazy = 3
}
