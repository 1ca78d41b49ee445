using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Registers the player for a fight with the clan's boss.
    /// </summary>
    public class JoinClanBossRequest : BaseRequest
    {
        public JoinClanBossRequest() : base(AbiRequestType.JOIN_CLAN_BOSS)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
        public int clanId { get; set; }
    }

    public class JoinClanBossResponse : BaseResponse
    {
        public JoinClanBossResponse() : base()
        {
        }
    }
}
