/// <summary>
/// What a recommendation popup offers.
/// </summary>
public enum TypeRecommend
{
    SHIP
}
