/// <summary>
/// Stars a campaign level was passed with, as stored under PASS_CAMPAIGN.
/// </summary>
public enum CStarCountType
{
    PASS_SILVER = 2,
    PASS_GOLD = 3,
}
