using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Withdraws a clan battle request the clan has sent.
    /// </summary>
    public class CancelSentClanPvPRequest : BaseRequest
    {
        public CancelSentClanPvPRequest() : base(AbiRequestType.CANCEL_SENT_CLAN_PVP)
        {
        }

        public string userId { get; set; }
        public string reqId { get; set; }
    }

    public class CancelSentClanPvPResponse : BaseResponse
    {
        public CancelSentClanPvPResponse() : base()
        {
        }
    }
}
