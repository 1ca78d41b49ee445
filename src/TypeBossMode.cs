/// <summary>
/// The difficulty picked in the boss campaign; the values are GameManager.difficultLevelBoss.
/// </summary>
public enum TypeBossMode
{
    Easy = 1,
    Medium = 2,
    Hard = 3,
}
