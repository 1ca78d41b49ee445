using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// The leader hands the clan over to another member.
    /// </summary>
    public class RelinquishLeaderRequest : BaseRequest
    {
        public RelinquishLeaderRequest() : base(AbiRequestType.RELINQUISH_LEADER)
        {
        }

        public string userId { get; set; }
        public string memberId { get; set; }
    }

    public class RelinquishLeaderResponse : BaseResponse
    {
        public RelinquishLeaderResponse() : base()
        {
        }
    }
}
