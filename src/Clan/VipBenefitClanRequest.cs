using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Sends the player's VIP level for the clan's VIP benefit.
    /// </summary>
    public class VipBenefitClanRequest : BaseRequest
    {
        public VipBenefitClanRequest() : base(AbiRequestType.VIP_BENEFIT_CLAN)
        {
        }

        public string userId { get; set; }
        public int vip { get; set; }
    }

    public class VipBenefitClanResponse : BaseResponse
    {
        public VipBenefitClanResponse() : base()
        {
        }
    }
}
