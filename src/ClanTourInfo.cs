/// <summary>
/// The clan tour standings of the player and of the player's clan.
/// </summary>
public class ClanTourInfo
{
    public ClanTourRecord mine { get; set; } = new ClanTourRecord();
    public ClanTourRecord myClan { get; set; } = new ClanTourRecord();
}
