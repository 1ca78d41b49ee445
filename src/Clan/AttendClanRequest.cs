using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Signs the player in to the clan for today.
    /// </summary>
    public class AttendClanRequest : BaseRequest
    {
        public AttendClanRequest() : base(AbiRequestType.ATTEND_CLAN)
        {
        }

        public string userId { get; set; }
    }

    public class AttendClanResponse : BaseResponse
    {
        public AttendClanResponse() : base()
        {
        }
    }
}
