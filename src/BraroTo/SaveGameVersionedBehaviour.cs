/*
 * Sends a versioned cloud save with its device type and hands the server's verdict to a
 * SavegameVersionCompleteDelegage. An error or a non-zero status gives success false, accepted
 * false, empty data and version 0.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.SaveGame;

namespace BraroTo {
    /// <summary>
    /// Saves an account's cloud save on the game server at the version it was loaded at.
    /// </summary>
    public class SaveGameVersionedBehaviour : RequestBehaviour<SaveGameVersionedRequest, SaveGameVersionedResponse> {
        /// <summary>
        /// Each SaveData call overwrites this, so an answer goes to whichever callback was set
        /// last.
        /// </summary>
        private SavegameVersionCompleteDelegage callback;

        public void SaveData(DeviceType deviceType, SavedDataVersioned data, SavegameVersionCompleteDelegage callback) {
            this.callback = callback;
            SaveGameVersionedRequest req = new SaveGameVersionedRequest();
            req.deviceType = deviceType;
            req.save = data;

            PostRequest(req, 10, 1);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(false, false, string.Empty, 0);
        }

        public override void Process(SaveGameVersionedResponse data)
        {
            if (data != null && data.status == 0)
            {
                // success is true here even when accepted is false; data and version are then what
                // the server holds.
                callback(true, data.accepted, data.data, data.version);
            }
            else
            {
                callback(false, false, string.Empty, 0);
            }
        }
    }
}
