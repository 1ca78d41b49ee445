/// <summary>
/// The main ships by their id (1..10, the id of UpgradeWP.GetSpaceShipPrefsNew); NoThing means no
/// ship. Ships 4..10 drop at campaign levels 4, 12, 20, 28, 36, 52 and 70, in that order.
/// </summary>
public enum ShipType
{
    NoThing = 0,
    Tomahawk = 4,
    Kamikaze = 5,
    Bomber = 6,
    Vortex = 7,
    Atlas = 8,
    Knight = 9,
    Biker = 10,
}
