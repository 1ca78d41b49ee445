/// <summary>
/// The six daily quest slots, in the fixed order DailyQuestManager keeps them (campaign 1 to
/// social 6).
/// </summary>
public enum TypeDailyQuest
{
    CAMPAIN = 1,
    BOSS = 2,
    ENDLESS = 3,
    PVP = 4,
    OTHER = 5,
    SOCIAL = 6
}
