using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Reads how many clan point rewards the player has claimed.
    /// </summary>
    public class CheckClaimAccumRequest : BaseRequest
    {
        public CheckClaimAccumRequest() : base(AbiRequestType.CHECK_CLAIM_ACCUM)
        {
        }

        public string userId { get; set; }
    }

    public class CheckClaimAccumResponse : BaseResponse
    {
        public CheckClaimAccumResponse() : base()
        {
        }

        public int accum { get; set; }
    }
}
