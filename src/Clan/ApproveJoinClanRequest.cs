using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// The leader's answer to a join request: approve adds the player to the clan.
    /// </summary>
    public class ApproveJoinClanRequest : BaseRequest
    {
        public ApproveJoinClanRequest() : base(AbiRequestType.APPROVE_JOIN_CLAN)
        {
        }

        public string userId { get; set; }
        public string reqId { get; set; }
        public bool approve { get; set; }
    }

    public class ApproveJoinClanResponse : BaseResponse
    {
        public ApproveJoinClanResponse() : base()
        {
        }
    }
}
