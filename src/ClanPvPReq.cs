using Clan;

/// <summary>
/// A clan battle request between two clans, shown with the other clan's name, avatar and points.
/// </summary>
public class ClanPvPReq
{
    public string reqId { get; set; }
    public int clanId { get; set; }
    public string clanName { get; set; }
    public int avatar { get; set; }
    public int avatarVip { get; set; }
    public long clanPoint { get; set; }
    public JoinClanReqStatus status { get; set; }
}
