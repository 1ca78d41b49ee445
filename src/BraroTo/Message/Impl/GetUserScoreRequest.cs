using BraroTo.Data;
using BraroTo.Message;

namespace BraroTo.Message.Impl
{
    /// <summary>
    /// Asks the game server for a player's profile and the player's global and country ranks.
    /// </summary>
    public class GetUserScoreRequest : BaseRequest
    {
        public GetUserScoreRequest() : base(AbiRequestType.GET_USER_SCORE)
        {
        }

        public string id { get; set; }
    }

    public class GetUserScoreResponse : BaseResponse
    {
        public GetUserScoreResponse() : base()
        {
        }

        public UserScore user { get; set; }
        public string rankGlobal { get; set; }
        public string rankCountry { get; set; }
    }
}
