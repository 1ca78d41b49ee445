using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the player's places in the clan's monthly rankings, the newest first.
    /// </summary>
    public class ReadHistoryTopMemberRequest : BaseRequest
    {
        public ReadHistoryTopMemberRequest() : base(AbiRequestType.READ_HISTORY_TOP_MEMBER)
        {
        }

        public string userId { get; set; }
    }

    public class ReadHistoryTopMemberResponse : BaseResponse
    {
        public ReadHistoryTopMemberResponse() : base()
        {
        }

        public List<MemberRewardHistory> histories { get; set; }
    }
}
