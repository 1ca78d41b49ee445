/// <summary>
/// What a tournament round's clock has just reached: its start, its reward phase or its end.
/// </summary>
public enum EventFireState
{
    StartTournament,
    StartReward,
    EndTournament
}
