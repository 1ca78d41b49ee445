/// <summary>
/// A drone's firing pattern, chosen from its power level. The values count from 1 because the
/// drones compare them by number (STATE3 and up fire more shots).
/// </summary>
public enum State_Miniship
{
    STATE1 = 1,
    STATE2,
    STATE3,
    STATE4,
    STATE5
}
