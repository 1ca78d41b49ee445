using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Sends the damage the player did to each part of the clan boss.
    /// </summary>
    public class DamageClanBossRequest : BaseRequest
    {
        public DamageClanBossRequest() : base(AbiRequestType.DAMAGE_CLAN_BOSS)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
        public int bossId { get; set; }
        public long[] damage { get; set; }
    }

    public class DamageClanBossResponse : BaseResponse
    {
        public DamageClanBossResponse() : base()
        {
        }
    }
}
