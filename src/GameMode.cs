/// <summary>
/// A campaign difficulty, in the order of GameManager.difficultLevelCampaign (0 medium, 1 hard,
/// 2 crazy).
/// </summary>
public enum GameMode
{
    Medium,
    Hard,
    Crazy
}
