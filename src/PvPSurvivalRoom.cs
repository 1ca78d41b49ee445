using System.Collections.Generic;

/// <summary>
/// A survival room as the server reports it: its number and its players.
/// </summary>
public class PvPSurvivalRoom
{
    public int roomIndex { get; set; }
    public List<PvPSurvivalUser> users { get; set; }
}
