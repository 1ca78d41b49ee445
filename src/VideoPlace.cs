/// <summary>
/// The place of a rewarded-video button, reported to analytics when it shows and when it is
/// clicked (VideoStateAutoCheck).
/// </summary>
public enum VideoPlace
{
    FreeGold,
    FreeSpin,
    DoubleGold,
    BonusGold,
    BonusCrystal,
    Relife
}
