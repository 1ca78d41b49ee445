using BraroTo.Message;

namespace BraroTo.Message.Impl
{
    /// <summary>
    /// Asks the game server whether the player may start an online match.
    /// </summary>
    public class ValidateBeforePlayRequest : BaseRequest
    {
        public ValidateBeforePlayRequest() : base(AbiRequestType.VALIDATE_BEFORE_PLAY)
        {
        }

        public string userId { get; set; }
    }

    public class ValidateBeforePlayResponse : BaseResponse
    {
        public ValidateBeforePlayResponse() : base()
        {
        }
    }
}
