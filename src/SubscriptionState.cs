/// <summary>
/// The three subscriptions; the name of each is also its save key.
/// </summary>
public enum SubscriptionState
{
    none,
    Nothing,
    GoldenSubscription,
    CrystalSubcription,
    LegendarySubscription,
}
