/// <summary>
/// PvP league by combat power, numbered from 1 (CombatPowerManager.GetPvPRangeByCombat); Range_6 is
/// the super league of full-skill matches.
/// </summary>
public enum CPRange
{
    Range_1 = 1,
    Range_2 = 2,
    Range_3 = 3,
    Range_4 = 4,
    Range_5 = 5,
    Range_6 = 6
}
