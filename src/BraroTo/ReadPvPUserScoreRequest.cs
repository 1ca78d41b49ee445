using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Asks the player's PvP score and the state of the PvP season.
    /// </summary>
    public class ReadPvPUserScoreRequest : BraroTo.Message.BaseRequest
    {
        public ReadPvPUserScoreRequest() : base(AbiRequestType.READ_PVP_USER_SCORE)
        {
        }

        public string id { get; set; }
    }

    /// <summary>
    /// The player's score (null when none), the season rewards claimed, whether seasons are on and whether the reward window is open, and the times till its end and till the next one.
    /// </summary>
    public class ReadPvPUserScoreResponse : BraroTo.Message.BaseResponse
    {
        public ReadPvPUserScoreResponse() : base()
        {
        }

        public BraroTo.Data.PvPUserScore mine { get; set; }
        public int claimed { get; set; }
        public bool enable { get; set; }
        public bool ontime { get; set; }
        public long tillEndMs { get; set; }
        public long tillNextMs { get; set; }
    }
}
