using BraroTo.Message;

namespace BraroTo.Message.Impl
{
    /// <summary>
    /// Sends the player's best wave and time of a tournament round and reads back the round's ranking.
    /// </summary>
    public class UpdateTopTournamentRequest : BaseRequest
    {
        public UpdateTopTournamentRequest() : base(AbiRequestType.UPDATE_TOP_TOURNAMENT)
        {
        }

        public string date { get; set; }
        public string start { get; set; }
        public BraroTo.Data.TournamentUserScore user { get; set; }
    }

    public class UpdateTopTournamentResponse : BaseResponse
    {
        public UpdateTopTournamentResponse() : base()
        {
        }

        public BraroTo.Data.TournamentDetail detail { get; set; }
    }
}
