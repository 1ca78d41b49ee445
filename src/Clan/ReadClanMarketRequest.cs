using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Opens the clan shop: the answer has the shop resets left.
    /// </summary>
    public class ReadClanMarketRequest : BaseRequest
    {
        public ReadClanMarketRequest() : base(AbiRequestType.READ_CLAN_MARKET)
        {
        }

        public string userId { get; set; }
    }

    public class ReadClanMarketResponse : BaseResponse
    {
        public ReadClanMarketResponse() : base()
        {
        }

        public int resetRemain { get; set; }
    }
}
