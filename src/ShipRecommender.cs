/// <summary>
/// Picks the ship to suggest at the end of a campaign level. After a loss it is the newest ship
/// meant for the level the player is at (a harder difficulty looks 8 levels further per step) that
/// the player does not own and did not just fly; after a win nothing is suggested.
/// </summary>
public class ShipRecommender
{
    public static readonly ShipRecommender Instance = new ShipRecommender();

    /// <summary>
    /// The level each ship is meant from, in the order they come (the campaign's drop levels).
    /// </summary>
    private static readonly int[] shipLevels = new int[] { 4, 12, 20, 28, 36, 52, 70 };
    private static readonly ShipType[] ships = new ShipType[]
    {
        ShipType.Tomahawk, ShipType.Kamikaze, ShipType.Bomber, ShipType.Vortex, ShipType.Atlas, ShipType.Knight, ShipType.Biker
    };

    public ShipType GetRecommendShip(int level, GameMode mode, int startShip, bool isWin)
    {
        if (isWin)
        {
            return ShipType.NoThing;
        }
        int reach = level + 8 * (int)mode;
        for (int i = ships.Length - 1; i >= 0; i--)
        {
            int ship = (int)ships[i];
            if (shipLevels[i] <= reach && ship != startShip + 1 && DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(ship), 0) == 0)
            {
                return ships[i];
            }
        }
        return ShipType.NoThing;
    }
}
