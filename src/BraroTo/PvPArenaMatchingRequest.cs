using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Asks which arena pool a player of this run and power plays in.
    /// </summary>
    public class PvPArenaMatchingRequest : BraroTo.Message.BaseRequest
    {
        public PvPArenaMatchingRequest() : base(AbiRequestType.PVP_ARENA_MATCHING)
        {
        }

        public string id { get; set; }
        public int win { get; set; }
        public int heart { get; set; }
        public int cp { get; set; }
    }

    /// <summary>
    /// The arena pool: the room filter of the match.
    /// </summary>
    public class PvPArenaMatchingResponse : BraroTo.Message.BaseResponse
    {
        public PvPArenaMatchingResponse() : base()
        {
        }

        public int index { get; set; }
    }
}
