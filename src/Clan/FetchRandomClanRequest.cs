using BraroTo.Message;
using System.Collections.Generic;

namespace Clan
{
    /// <summary>
    /// Reads clans to offer the player, who sends the gold and level held.
    /// </summary>
    public class FetchRandomClanRequest : BaseRequest
    {
        public FetchRandomClanRequest() : base(AbiRequestType.FETCH_RANDOM_CLAN)
        {
        }

        public string userId { get; set; }
        public int gold { get; set; }
        public int level { get; set; }
    }

    public class FetchRandomClanResponse : BaseResponse
    {
        public FetchRandomClanResponse() : base()
        {
        }

        public List<ClanInfo> clans { get; set; }
    }
}
