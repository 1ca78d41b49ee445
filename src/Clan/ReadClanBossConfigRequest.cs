using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Reads the player's clan boss, the free turns left and the player's line of its ranking.
    /// </summary>
    public class ReadClanBossConfigRequest : BaseRequest
    {
        public ReadClanBossConfigRequest() : base(AbiRequestType.READ_CLAN_BOSS_CONFIG)
        {
        }

        public string userId { get; set; }
    }

    public class ReadClanBossConfigResponse : BaseResponse
    {
        public ReadClanBossConfigResponse() : base()
        {
        }

        public ClanBossConfig boss { get; set; }
        public int remainFree { get; set; }
        public TopClanBossRecord record { get; set; }
    }
}
