/*
 * Request and answer of the cloud-save write: the device type and a SavedDataVersioned go out, and
 * the answer reports accepted along with a data string and a version.
 */
using BraroTo.Data;
using BraroTo.Message;

namespace BraroTo.Message.Impl.SaveGame
{
    public class SaveGameVersionedRequest : BaseRequest
    {
        public SaveGameVersionedRequest() : base(AbiRequestType.SAVE_GAME_VERSIONED)
        {
        }

        public DeviceType deviceType { get; set; }
        public SavedDataVersioned save { get; set; }
    }

    public class SaveGameVersionedResponse : BaseResponse
    {
        public SaveGameVersionedResponse() : base()
        {
        }

        public bool accepted { get; set; }
        public string data { get; set; }
        public int version { get; set; }
    }
}
