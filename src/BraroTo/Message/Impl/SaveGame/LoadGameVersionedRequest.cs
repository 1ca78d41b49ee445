/*
 * Request and answer of the cloud-save load: the account id, device type and client's version go
 * out, and data and version come back; LoadGameVersionedBehaviour passes them on only when status
 * is 0.
 */
using BraroTo.Data;
using BraroTo.Message;

namespace BraroTo.Message.Impl.SaveGame
{
    public class LoadGameVersionedRequest : BaseRequest
    {
        public LoadGameVersionedRequest() : base(AbiRequestType.LOAD_GAME_VERSIONED)
        {
        }

        public DeviceType deviceType { get; set; }
        public string id { get; set; }
        public int version { get; set; }
    }

    public class LoadGameVersionedResponse : BaseResponse
    {
        public LoadGameVersionedResponse() : base()
        {
        }

        public string data { get; set; }
        public int version { get; set; }
    }
}
