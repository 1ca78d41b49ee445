namespace Clan
{
    /// <summary>
    /// A member's place in the clan's monthly ranking: when it was closed (ms since 1970), the rank
    /// and the points it was earned with.
    /// </summary>
    public class MemberRewardHistory
    {
        public long time { get; set; }
        public int clanId { get; set; }
        public int rank { get; set; }
        public long point { get; set; }
    }
}
