/// <summary>
/// The end of one clan battle game: the match, the two players and who won.
/// </summary>
public class ClanPvPHistory
{
    public string matchId { get; set; }
    public string userId { get; set; }
    public string opId { get; set; }
    public bool win { get; set; }
}
