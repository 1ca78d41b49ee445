/// <summary>
/// What a campaign result reports to the daily quests; the value is the id of the campaign quest
/// it advances (1: earn gold, 2: win levels, 3: pass waves).
/// </summary>
public enum UpdateDailyQuestAction
{
    Get = 1,
    Play = 2,
    Win = 3
}
