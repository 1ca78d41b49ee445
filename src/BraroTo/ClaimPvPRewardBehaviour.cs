/*
 * Posts a claim for one PvP season reward and routes the answer through the two callbacks that
 * ClaimPvPReward stores; a second claim sent before the answer arrives replaces them. Status 0
 * reaches the success callback, while any other status or a transport error reaches the error
 * callback as text.
 */
using System;

namespace BraroTo
{
    /// <summary>
    /// Claims the next PvP season reward; the server says whether it accepts.
    /// </summary>
    public class ClaimPvPRewardBehaviour : RequestBehaviour<ClaimPvPRewardRequest, ClaimPvPRewardResponse>
    {
        private Action<ClaimPvPRewardResponse> callback;
        private Action<string> errorCallback;

        public void ClaimPvPReward(string id, Action<ClaimPvPRewardResponse> callback, Action<string> errorCallback)
        {
            this.callback = callback;
            this.errorCallback = errorCallback;
            ClaimPvPRewardRequest req = new ClaimPvPRewardRequest();
            req.id = id;
            PostRequest(req, 3, 1);
        }

        public override void OnError(string error)
        {
            errorCallback(error);
        }

        /// <summary>
        /// An empty answer claims nothing.
        /// </summary>
        public override void Process(ClaimPvPRewardResponse data)
        {
            if (data == null)
            {
                // A missing answer reads as a new response: accept false, claimed 0 and status 0,
                // the language defaults.
                callback(new ClaimPvPRewardResponse());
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
