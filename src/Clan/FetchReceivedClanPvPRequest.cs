using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the clan battle requests the player's clan has received.
    /// </summary>
    public class FetchReceivedClanPvPRequest : BaseRequest
    {
        public FetchReceivedClanPvPRequest() : base(AbiRequestType.FETCH_RECEIVED_CLAN_PVP)
        {
        }

        public string userId { get; set; }
    }

    public class FetchReceivedClanPvPResponse : BaseResponse
    {
        public FetchReceivedClanPvPResponse() : base()
        {
        }

        public List<ClanPvPReq> reqs { get; set; }
    }
}
