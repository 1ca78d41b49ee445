namespace BraroTo.Data
{
    /// <summary>
    /// One part of a rank's reward: its kind and amount (a percentage for PERCENT_GOLD).
    /// </summary>
    public class Reward
    {
        public RewardType rewardType;
        public float amount;
    }
}
