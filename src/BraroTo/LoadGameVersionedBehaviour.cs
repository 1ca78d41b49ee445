using BraroTo.Data;
using BraroTo.Message.Impl.SaveGame;
using System;

namespace BraroTo {
    /// <summary>
    /// Loads an account's cloud save from the game server.
    /// </summary>
    public class LoadGameVersionedBehaviour : RequestBehaviour<LoadGameVersionedRequest, LoadGameVersionedResponse> {
        private Action<bool, string, int> callback;

        /// <summary>
        /// Answers success, the save's data (empty when the server holds nothing newer than
        /// version) and the server's version of the save.
        /// </summary>
        public void LoadGame(DeviceType deviceType, string id, int version, Action<bool, string, int> callback) {
            this.callback = callback;
            LoadGameVersionedRequest req = new LoadGameVersionedRequest();
            req.deviceType = deviceType;
            req.id = id;
            req.version = version;

            PostRequest(req, 10, 1);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(false, string.Empty, 0);
        }

        public override void Process(LoadGameVersionedResponse data)
        {
            if (data != null && data.status == 0)
            {
                callback(true, data.data, data.version);
            }
            else
            {
                callback(false, string.Empty, 0);
            }
        }
    }
}
