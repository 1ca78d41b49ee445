using System;

namespace BraroTo
{
    /// <summary>
    /// Reads the player's PvP score and season state from the server.
    /// </summary>
    public class ReadPvPUserScoreBehaviour : RequestBehaviour<ReadPvPUserScoreRequest, ReadPvPUserScoreResponse>
    {
        private Action<ReadPvPUserScoreResponse> callback;
        private Action<string> errorCallback;

        public void ReadPvP(string id, Action<ReadPvPUserScoreResponse> callback, Action<string> errorCallback)
        {
            this.callback = callback;
            this.errorCallback = errorCallback;
            ReadPvPUserScoreRequest req = new ReadPvPUserScoreRequest();
            req.id = id;
            PostRequest(req, 3, 2);
        }

        public override void OnError(string error)
        {
            errorCallback(error);
        }

        /// <summary>
        /// An empty answer is a player the server has nothing for yet.
        /// </summary>
        public override void Process(ReadPvPUserScoreResponse data)
        {
            if (data == null)
            {
                callback(new ReadPvPUserScoreResponse());
            }
            else if (data.status == 0)
            {
                callback(data);
            }
            else
            {
                errorCallback("Error " + data.status);
            }
        }
    }
}
