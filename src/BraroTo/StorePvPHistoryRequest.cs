using BraroTo.Message;

namespace BraroTo
{
    /// <summary>
    /// Stores a 1v1 result on the server.
    /// </summary>
    public class StorePvPHistoryRequest : BraroTo.Message.BaseRequest
    {
        public StorePvPHistoryRequest() : base(AbiRequestType.STORE_PVP_HISTORY)
        {
        }

        public BraroTo.Data.PvPHistory history { get; set; }
    }

    /// <summary>
    /// The answer to a stored result.
    /// </summary>
    public class StorePvPHistoryResponse : BraroTo.Message.BaseResponse
    {
        public StorePvPHistoryResponse() : base()
        {
        }
    }
}
