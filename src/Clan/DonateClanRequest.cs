using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Gives gold to the player's clan; the answer has the clan's gold and the clan gold the member
    /// can spend.
    /// </summary>
    public class DonateClanRequest : BaseRequest
    {
        public DonateClanRequest() : base(AbiRequestType.DONATE_CLAN)
        {
        }

        public string userId { get; set; }
        public int gold { get; set; }
    }

    public class DonateClanResponse : BaseResponse
    {
        public DonateClanResponse() : base()
        {
        }

        public long clanGold { get; set; }
        public long gold { get; set; }
    }
}
