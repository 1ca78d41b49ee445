/*
 * The request sends the user id and a size under READ_TOP_CLAN, and the answer is a plain list of
 * ClanInfo, so any order is the one the server sends.
 */
using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads the clans with the most clan points.
    /// </summary>
    public class ReadTopClanRequest : BaseRequest
    {
        public ReadTopClanRequest() : base(AbiRequestType.READ_TOP_CLAN)
        {
        }

        public string userId { get; set; }
        public int size { get; set; }
    }

    public class ReadTopClanResponse : BaseResponse
    {
        public ReadTopClanResponse() : base()
        {
        }

        public List<ClanInfo> clans { get; set; }
    }
}
