/// <summary>
/// The currency a reward animation flies; the value is the 1-based reward item id, so it picks
/// sprite value - 1 of UIRewardAll.
/// </summary>
public enum TypeRewardAll
{
    GOLD = 1,
    CRYSTAL = 2
}
