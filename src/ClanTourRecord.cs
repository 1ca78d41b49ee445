/// <summary>
/// A clan tour standing (of a player or a clan): games begun and games won.
/// </summary>
public class ClanTourRecord
{
    public string id { get; set; }
    public int playCount { get; set; }
    public int winCount { get; set; }
}
