using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Adds clan points earned by the player, with where they come from.
    /// </summary>
    public class ContributeClanPointRequest : BaseRequest
    {
        public ContributeClanPointRequest() : base(AbiRequestType.CONTRIBUTE_CLAN_POINT)
        {
        }

        public string userId { get; set; }
        public ClanPointSupply supply { get; set; }
        public int point { get; set; }
    }

    public class ContributeClanPointResponse : BaseResponse
    {
        public ContributeClanPointResponse() : base()
        {
        }
    }
}
