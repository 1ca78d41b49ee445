/// <summary>
/// What a UserActivityRequest reports: a purchase or an ad shown, each with its amount and
/// currency.
/// </summary>
public enum ActivityType
{
    IAP,
    ADS,
}
