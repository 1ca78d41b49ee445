/// <summary>
/// A player's line of an event's ranking: the event coins and the event level reached.
/// </summary>
public class EventUser
{
    public string userId { get; set; }
    public string name { get; set; }
    public int coin { get; set; }
    public int level { get; set; }
}
