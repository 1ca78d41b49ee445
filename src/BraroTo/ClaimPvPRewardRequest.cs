using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Claims the next PvP season reward of the player.
    /// </summary>
    public class ClaimPvPRewardRequest : BraroTo.Message.BaseRequest
    {
        public ClaimPvPRewardRequest() : base(AbiRequestType.CLAIM_PVP_REWARD)
        {
        }

        public string id { get; set; }
    }

    /// <summary>
    /// Whether the claim was accepted and how many season rewards are claimed now.
    /// </summary>
    public class ClaimPvPRewardResponse : BraroTo.Message.BaseResponse
    {
        public ClaimPvPRewardResponse() : base()
        {
        }

        public bool accept { get; set; }
        public int claimed { get; set; }
    }
}
