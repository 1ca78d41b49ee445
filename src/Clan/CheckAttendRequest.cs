using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Asks where the player's clan sign-in stands: 0 signed in today, 1 may sign in, 2 a monthly
    /// reward is waiting.
    /// </summary>
    public class CheckAttendRequest : BaseRequest
    {
        public CheckAttendRequest() : base(AbiRequestType.CHECK_ATTEND)
        {
        }

        public string userId { get; set; }
    }

    public class CheckAttendResponse : BaseResponse
    {
        public CheckAttendResponse() : base()
        {
        }

        public int attend { get; set; }
    }
}
