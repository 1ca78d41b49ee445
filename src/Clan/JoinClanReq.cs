namespace Clan
{
    /// <summary>
    /// A player's request to join a clan, with the player's combat power and where the leader's
    /// decision stands.
    /// </summary>
    public class JoinClanReq
    {
        public string reqId { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public int cp { get; set; }
        public int clanId { get; set; }
        public string clanName { get; set; }
        public JoinClanReqStatus status { get; set; }
        public long time { get; set; }
    }
}
