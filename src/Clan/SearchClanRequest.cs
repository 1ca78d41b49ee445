using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Finds the clans whose name contains the text searched.
    /// </summary>
    public class SearchClanRequest : BaseRequest
    {
        public SearchClanRequest() : base(AbiRequestType.SEARCH_CLAN)
        {
        }

        public string userId { get; set; }
        public string name { get; set; }
    }

    public class SearchClanResponse : BaseResponse
    {
        public SearchClanResponse() : base()
        {
        }

        public List<ClanInfo> clans { get; set; }
    }
}
