/// <summary>
/// One ship in the bonus-ship roll of RandomBonusManager: its id (1 to 10), whether the player
/// owns it, its weight and its share of the total weight in percent.
/// </summary>
public class BonusShipInfo
{
    public int id;
    public bool isOwned;
    public float percentBonus;
    public float percent;
}
