using BraroTo.Message;

namespace Clan
{
    /// <summary>
    /// Sends the result of the player's clan tour game.
    /// </summary>
    public class PushClanTourResultRequest : BaseRequest
    {
        public PushClanTourResultRequest() : base(AbiRequestType.PUSH_CLAN_TOUR_RESULT)
        {
        }

        public string userId { get; set; }
        public bool win { get; set; }
    }

    public class PushClanTourResultResponse : BaseResponse
    {
        public PushClanTourResultResponse() : base()
        {
        }
    }
}
