namespace Clan
{
    /// <summary>
    /// A clan's boss: the hour it appears, and the start and remaining HP of each of its parts.
    /// </summary>
    public class ClanBossConfig
    {
        public int bossId { get; set; }
        public int clanId { get; set; }
        public int hour { get; set; }
        public long[] startHp { get; set; }
        public long[] currHp { get; set; }
    }
}
