/// <summary>
/// The currency a PvP room is staked in.
/// </summary>
public enum BetType
{
    Gold = 0,
    Crystal = 1
}
