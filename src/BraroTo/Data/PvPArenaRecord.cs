namespace BraroTo.Data
{
    /// <summary>
    /// A player's arena run as sent to the server's arena board: wins and hearts left (lose).
    /// </summary>
    public class PvPArenaRecord
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string nickname { get; set; }
        public string countryCode { get; set; }
        public int win { get; set; }
        public int lose { get; set; }
    }
}
