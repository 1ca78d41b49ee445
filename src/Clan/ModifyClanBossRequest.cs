using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Moves the clan boss to another hour; the answer has the boss as it is now.
    /// </summary>
    public class ModifyClanBossRequest : BaseRequest
    {
        public ModifyClanBossRequest() : base(AbiRequestType.MODIFY_CLAN_BOSS)
        {
        }

        public string userId { get; set; }
        public int hour { get; set; }
    }

    public class ModifyClanBossResponse : BaseResponse
    {
        public ModifyClanBossResponse() : base()
        {
        }

        public ClanBossConfig boss { get; set; }
    }
}
