/// <summary>
/// Where a member's clan points come from; the int value indexes GAMESTATE.contributeClanPoint
/// (daily, weekly, tournament, pvp and boss world, as the clan home lists them).
/// </summary>
public enum ClanPointSupply
{
    DailyQuest,
    WeeklyQuest,
    Tournament,
    PvP,
    BossWorld,
}
