/// <summary>
/// The kinds of world boss, as WorldBossConfig.bossType: 0 is the boss that takes its damage
/// from the item manager's turn total, 1 the multi-part boss whose parts count the damage.
/// </summary>
public enum BossWorldType
{
    Normal,
    Waiting,
}
