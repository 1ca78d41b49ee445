/// <summary>
/// The mode a match is played in, as analytics reports it when the level loads.
/// </summary>
public enum ModePlay
{
    Camgpaign,
    BossMode,
    EndLess,
    Event,
    SpecialMode,
    Tourmament,
    BossWorld,
    PvPTeam
}
