using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Stores the end of one clan battle game.
    /// </summary>
    public class StoreClanPvPHistoryRequest : BaseRequest
    {
        public StoreClanPvPHistoryRequest() : base(AbiRequestType.STORE_CLAN_PVP_HISTORY)
        {
        }

        public string userId { get; set; }
        public ClanPvPHistory history { get; set; }
    }

    public class StoreClanPvPHistoryResponse : BaseResponse
    {
        public StoreClanPvPHistoryResponse() : base()
        {
        }
    }
}
