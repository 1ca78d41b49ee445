/// <summary>
/// Save keys of the ships: the old plain int key and the DecodeData key that replaced it.
/// </summary>
public static class UpgradeWP
{
    public static string GetSpaceShipPrefs(int shipType)
    {
        return "SpaceShip" + shipType;
    }

    public static string GetSpaceShipPrefsNew(int shipType)
    {
        return GetSpaceShipPrefs(shipType) + "DC";
    }
}
