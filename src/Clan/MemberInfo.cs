namespace Clan
{
    /// <summary>
    /// A player as a clan member: the clan (0 for none), the clan points earned, the clan gold the
    /// member can spend in the clan shop, the last activity (ms since 1970) and the points given so
    /// far from each ClanPointSupply.
    /// </summary>
    public class MemberInfo
    {
        public string userId { get; set; }
        public string name { get; set; }
        public int clanId { get; set; }
        public long point { get; set; }
        public long gold { get; set; }
        public long actTime { get; set; }
        public int[] contribute { get; set; }
    }
}
