using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the join requests waiting for the leader's clan.
    /// </summary>
    public class FetchJoinClanRequest : BaseRequest
    {
        public FetchJoinClanRequest() : base(AbiRequestType.FETCH_JOIN_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class FetchJoinClanResponse : BaseResponse
    {
        public FetchJoinClanResponse() : base()
        {
        }

        public List<JoinClanReq> reqs { get; set; }
    }
}
