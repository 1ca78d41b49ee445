/*
 * Posts a 1v1 result and reports through an optional bool callback whether the server stored it.
 */
using System;
using BraroTo.Data;

namespace BraroTo
{
    /// <summary>
    /// Stores a 1v1 result on the server; the callback, when given, gets whether it was stored.
    /// </summary>
    public class StorePvPHistoryBehaviour : RequestBehaviour<StorePvPHistoryRequest, StorePvPHistoryResponse>
    {
        private Action<bool> callback;

        public void Request(PvPHistory history, Action<bool> callback)
        {
            this.callback = callback;
            StorePvPHistoryRequest req = new StorePvPHistoryRequest();
            req.history = history;
            PostRequest(req, 3, 2);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            // The callback may be null, and then errors and answers go unreported.
            if (callback != null)
            {
                callback(false);
            }
        }

        public override void Process(StorePvPHistoryResponse data)
        {
            if (callback != null)
            {
                // A null answer counts as stored, so false comes only from a non-zero status or
                // from OnError.
                callback(data == null || data.status == 0);
            }
        }
    }
}
