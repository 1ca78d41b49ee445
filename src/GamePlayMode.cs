/// <summary>
/// The play modes a match can run in, from campaign to world boss.
/// </summary>
public enum GamePlayMode
{
    Campaign,
    Endless,
    PVP,
    Event,
    BossCampaign,
    Tournament,
    ClanBoss,
    BossWorld,
}
