/// <summary>
/// The mode the home screen recommends to a player who has not tried it yet.
/// </summary>
public enum TypeRecommendPlay
{
    Multi,
    Clan,
    BossWorld,
    Event,
}
