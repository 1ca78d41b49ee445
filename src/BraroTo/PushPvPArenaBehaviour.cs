using System;
using BraroTo.Data;

namespace BraroTo
{
    /// <summary>
    /// Sends the player's arena run to the arena board; the callback, when given, gets whether it
    /// was stored.
    /// </summary>
    public class PushPvPArenaBehaviour : RequestBehaviour<PushPvPArenaRequest, PushPvPArenaResponse>
    {
        private Action<bool> callback;

        public void Request(PvPArenaRecord record, Action<bool> callback)
        {
            this.callback = callback;
            PushPvPArenaRequest req = new PushPvPArenaRequest();
            req.record = record;
            PostRequest(req, 3, 2);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            if (callback != null)
            {
                callback(false);
            }
        }

        public override void Process(PushPvPArenaResponse data)
        {
            if (callback != null)
            {
                callback(data == null || data.status == 0);
            }
        }
    }
}
