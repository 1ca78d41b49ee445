/// <summary>
/// A tournament league, numbered from 1 like CPRange: the league a player's combat power puts
/// them in.
/// </summary>
public enum LeagueType
{
    League_1 = 1,
    League_2 = 2,
    League_3 = 3,
    League_4 = 4,
    League_5 = 5,
    League_6 = 6
}
