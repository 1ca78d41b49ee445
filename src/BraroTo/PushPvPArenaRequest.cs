using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Sends the player's arena run to the arena board.
    /// </summary>
    public class PushPvPArenaRequest : BraroTo.Message.BaseRequest
    {
        public PushPvPArenaRequest() : base(AbiRequestType.PUSH_PVP_ARENA)
        {
        }

        public BraroTo.Data.PvPArenaRecord record { get; set; }
    }

    /// <summary>
    /// The answer to a pushed arena run.
    /// </summary>
    public class PushPvPArenaResponse : BraroTo.Message.BaseResponse
    {
        public PushPvPArenaResponse() : base()
        {
        }
    }
}
