/// <summary>
/// One quest row parsed from JSON: id, name, target and two reward values.
/// </summary>
public class WeekyQuest
{
    public int questID { get; set; }
    public string questName { get; set; }
    public int target { get; set; }
    public int reward1 { get; set; }
    public int reward2 { get; set; }

    public WeekyQuest()
    {
    }
}
