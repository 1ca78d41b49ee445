/// <summary>
/// Battle steps reported to analytics as a game state property. The tutorial starts at 3 (see
/// GameManager), so its waves follow it; a campaign level reports 100 plus its number.
/// </summary>
public enum BATTLE_STATUS
{
    TUTORIAL_1ST_WAVE = 4,
    TUTORIAL_2ND_WAVE = 5
}
