/// <summary>
/// The clan battle the player's clan is in: the other clan and both clans' points in it.
/// </summary>
public class ClanPvPMatch
{
    public string matchId { get; set; }
    public int opClanId { get; set; }
    public string opClanName { get; set; }
    public int opAvatar { get; set; }
    public int opAvatarVip { get; set; }
    public long point { get; set; }
    public long opPoint { get; set; }
}
