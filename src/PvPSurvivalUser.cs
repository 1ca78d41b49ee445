/// <summary>
/// A player of a survival room: who they are and the wave they reached.
/// </summary>
public class PvPSurvivalUser
{
    public string id { get; set; }
    public string name { get; set; }
    public int wave { get; set; }
}
