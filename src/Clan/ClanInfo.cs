namespace Clan
{
    /// <summary>
    /// A clan as the clan server keeps it: its settings (name, description, avatar, entry level and
    /// fee), its totals and its leader.
    /// </summary>
    public class ClanInfo
    {
        public int clanId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int avatar { get; set; }
        public int avatarVip { get; set; }
        public int reqLevel { get; set; }
        public int joinFee { get; set; }
        public long clanPoint { get; set; }
        public long clanGold { get; set; }
        public int memberCount { get; set; }
        public int maxSize { get; set; }
        public string leaderId { get; set; }
        public string leaderName { get; set; }
    }
}
