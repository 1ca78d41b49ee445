namespace BraroTo.Data
{
    /// <summary>
    /// Kinds of tournament rank reward; the chest and crystal values are those of the global
    /// RewardType that they are cast to.
    /// </summary>
    public enum RewardType
    {
        PERCENT_GOLD = 0,
        NORMAL_CHEST = 1,
        EPIC_CHEST = 2,
        CRYSTAL = 3,
        SCORE = 4
    }
}
