/// <summary>
/// What a purchase is for: an item (gold, crystals or a pack) or a subscription.
/// </summary>
public enum IapStatus
{
    BuyItem,
    Subscription,
}
