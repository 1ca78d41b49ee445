/// <summary>
/// Item keys of the reward popup (UIRewardAll.ShowItem), which shows item n with sprite n - 1.
/// </summary>
public enum TYPE_ITEM
{
    I_CHEST_ALL = 24,
    I_CHEST_EPIC = 25
}
