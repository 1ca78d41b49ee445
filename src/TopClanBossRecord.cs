/// <summary>
/// A member's line of the clan boss ranking: the damage done to the clan's boss.
/// </summary>
public class TopClanBossRecord
{
    public string userId { get; set; }
    public string name { get; set; }
    public long score { get; set; }
}
