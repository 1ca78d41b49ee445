/*
 * Request and answer of the device-link call: the device id and the social account's type, id,
 * name and email go out, and linkedId comes back, which LinkDeviceToSocialBehaviour passes on with
 * the status.
 */
using BraroTo.Message;

namespace BraroTo.Message.Impl.SaveGame
{
    public class LinkDeviceToSocialRequest : BaseRequest
    {
        public LinkDeviceToSocialRequest() : base(AbiRequestType.LINK_DEVICE_TO_SOCIAL)
        {
        }

        public string deviceId { get; set; }
        public AccountType accountType { get; set; }
        public string socialId { get; set; }
        public string name { get; set; }
        public string email { get; set; }
    }

    public class LinkDeviceToSocialResponse : BaseResponse
    {
        public LinkDeviceToSocialResponse() : base()
        {
        }

        public string linkedId { get; set; }
    }
}
