/// <summary>
/// What the player needs most for the next upgrade of the best owned ship: a little gold (ships up
/// to 7), a lot of gold (ships 8 and 9), or crystals (a fully upgraded ship or ship 10).
/// </summary>
public enum GroupGoldCrystal
{
    GOLD_MIN,
    GOLD_MAX,
    CRYSTAL,
}
