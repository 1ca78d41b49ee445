namespace BraroTo.Data
{
    /// <summary>
    /// A player's PvP score as the server keeps it.
    /// </summary>
    public class PvPUserScore
    {
        public string id { get; set; }
        public string name { get; set; }
        public int pvpPoint { get; set; }
    }
}
