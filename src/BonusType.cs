/// <summary>
/// The currency a tournament pays its rewards in; the config names it by this name.
/// </summary>
public enum BonusType
{
    Gold,
    Crystal
}
