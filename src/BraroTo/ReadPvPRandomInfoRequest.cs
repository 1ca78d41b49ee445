using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Asks the state of the random-ship PvP event.
    /// </summary>
    public class ReadPvPRandomInfoRequest : BraroTo.Message.BaseRequest
    {
        public ReadPvPRandomInfoRequest() : base(AbiRequestType.READ_PVP_RANDOM_INFO)
        {
        }
    }

    /// <summary>
    /// Whether the event exists, whether it is running, and the milliseconds it still runs.
    /// </summary>
    public class ReadPvPRandomInfoResponse : BraroTo.Message.BaseResponse
    {
        public ReadPvPRandomInfoResponse() : base()
        {
        }

        public bool isPvPRandom { get; set; }
        public bool isRandomPlaying { get; set; }
        public long remainTime { get; set; }
    }
}
