using BraroTo.Message;

namespace BraroTo.Message.Impl
{
    /// <summary>
    /// Tells the game server that the player entered a tournament round (the round's date and start,
    /// and the round's requirement).
    /// </summary>
    public class PlayTournamentRequest : BaseRequest
    {
        public PlayTournamentRequest() : base(AbiRequestType.PLAY_TOURNAMENT)
        {
        }

        public string userId { get; set; }
        public string date { get; set; }
        public string start { get; set; }
        public int req { get; set; }
    }

    public class PlayTournamentResponse : BaseResponse
    {
        public PlayTournamentResponse() : base()
        {
        }
    }
}
