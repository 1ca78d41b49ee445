using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads a clan's members by clan points (clan 0 is the player's own) and the clan's rank.
    /// </summary>
    public class ReadTopMemberRequest : BaseRequest
    {
        public ReadTopMemberRequest() : base(AbiRequestType.READ_TOP_MEMBER)
        {
        }

        public string userId { get; set; }
        public int clanId { get; set; }
    }

    public class ReadTopMemberResponse : BaseResponse
    {
        public ReadTopMemberResponse() : base()
        {
        }

        public List<MemberInfo> members { get; set; }
        public string rank { get; set; }
    }
}
