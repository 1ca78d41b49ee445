using BraroTo.Message.Impl.SaveGame;
using System;

namespace BraroTo {
    /// <summary>
    /// Links a device to a social account on the game server, so the account's cloud save follows
    /// the player; with no account given it finds the account the device is linked to.
    /// </summary>
    public class LinkDeviceToSocialBehaviour : RequestBehaviour<LinkDeviceToSocialRequest, LinkDeviceToSocialResponse> {
        private Action<int, string> callback;

        /// <summary>
        /// Answers the status (0 on success, -1 when the server was not reached) and the linked
        /// account id, empty when the device is linked to none.
        /// </summary>
        public void LinkDevice(string deviceId, AccountType accountType, string socialId, string name, string email, Action<int, string> callback) {
            this.callback = callback;
            LinkDeviceToSocialRequest req = new LinkDeviceToSocialRequest();
            req.deviceId = deviceId;
            req.accountType = accountType;
            req.socialId = socialId;
            req.name = name;
            req.email = email;

            PostRequest(req, 10, 1);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(-1, string.Empty);
        }

        public override void Process(LinkDeviceToSocialResponse data)
        {
            if (data != null)
            {
                callback(data.status, data.linkedId);
            }
            else
            {
                callback(-1, string.Empty);
            }
        }
    }
}
