/// <summary>
/// Kind of chest or item a tournament rank pays out; the values are those of
/// BraroTo.Data.RewardType, which is cast to this type.
/// </summary>
public enum RewardType
{
    NormalChess = 1,
    EpicChess = 2,
    Crystal = 3
}
