using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// The leader takes a member out of the clan.
    /// </summary>
    public class KickMemberRequest : BaseRequest
    {
        public KickMemberRequest() : base(AbiRequestType.KICK_MEMBER)
        {
        }

        public string userId { get; set; }
        public string memberId { get; set; }
    }

    public class KickMemberResponse : BaseResponse
    {
        public KickMemberResponse() : base()
        {
        }
    }
}
