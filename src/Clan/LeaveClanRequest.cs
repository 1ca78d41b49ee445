using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Takes the player out of the player's clan.
    /// </summary>
    public class LeaveClanRequest : BaseRequest
    {
        public LeaveClanRequest() : base(AbiRequestType.LEAVE_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class LeaveClanResponse : BaseResponse
    {
        public LeaveClanResponse() : base()
        {
        }
    }
}
