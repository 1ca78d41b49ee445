/*
 * The request sends only the user id under FETCH_SENT_JOIN_CLAN, and the answer lists JoinClanReq
 * entries, each with its clan id, clan name and PENDING, APPROVED or REJECTED status.
 */
using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the join requests the player has sent.
    /// </summary>
    public class FetchSentJoinClanRequest : BaseRequest
    {
        public FetchSentJoinClanRequest() : base(AbiRequestType.FETCH_SENT_JOIN_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class FetchSentJoinClanResponse : BaseResponse
    {
        public FetchSentJoinClanResponse() : base()
        {
        }

        public List<JoinClanReq> reqs { get; set; }
    }
}
