/// <summary>
/// The campaign difficulty as analytics reports it, in the order of
/// GameManager.difficultLevelCampaign.
/// </summary>
public enum LevelCaimpaign
{
    Medium,
    Hard,
    Crazy
}
