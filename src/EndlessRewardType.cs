/// <summary>
/// What an endless milestone pays; the endless screen's reward arrays follow this order.
/// </summary>
public enum EndlessRewardType
{
    Gold,
    NormalChest,
    EpicChest
}
