/// <summary>
/// PlayerPrefs keys of the subscriptions: the active flag of each tier and the days of it already
/// rewarded (the same keys the cloud save syncs).
/// </summary>
public class LocalPlayerPrefs
{
    public const string Golden_Subscription = "Golden_Subscription";
    public const string Crystal_Subcription = "Crystal_Subcription";
    public const string Legendary_Subscription = "Legendary_Subscription";
    public const string TotalDayInGoldSubscription = "TotalDayInGoldSubscription";
    public const string TotalDayInCrystalSubscription = "TotalDayInCrystalSubscription";
    public const string TotalDayInLegendarySubscription = "TotalDayInLegendarySubscription";
}
