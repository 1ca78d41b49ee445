using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the clan battle requests the player's clan has sent.
    /// </summary>
    public class FetchSentClanPvPRequest : BaseRequest
    {
        public FetchSentClanPvPRequest() : base(AbiRequestType.FETCH_SENT_CLAN_PVP)
        {
        }

        public string userId { get; set; }
    }

    public class FetchSentClanPvPResponse : BaseResponse
    {
        public FetchSentClanPvPResponse() : base()
        {
        }

        public List<ClanPvPReq> reqs { get; set; }
    }
}
