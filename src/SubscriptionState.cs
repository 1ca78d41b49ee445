/// <summary>
/// The three subscriptions; the name of each is also its save key.
/// </summary>
public enum SubscriptionState
{
    Nothing = 0,
    GoldenSubscription = 1,
    CrystalSubcription = 2,
    LegendarySubscription = 3,
    none = 4,
}
