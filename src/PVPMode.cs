/// <summary>
/// Which match rules PvPGameFlowHandler uses: every player for themself, or two teams of two.
/// </summary>
public enum PVPMode
{
    PVPSingle = 0,
    PVPTeam = 1
}
