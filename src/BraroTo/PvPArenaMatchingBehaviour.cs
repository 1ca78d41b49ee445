using System;

namespace BraroTo
{
    /// <summary>
    /// Asks the server the arena pool of the player's run; the callback gets its index, the room
    /// filter the arena match is found with (0 when the server cannot be reached).
    /// </summary>
    public class PvPArenaMatchingBehaviour : RequestBehaviour<PvPArenaMatchingRequest, PvPArenaMatchingResponse>
    {
        private Action<int> callback;

        public void Request(string id, int win, int heart, int cp, Action<int> callback)
        {
            this.callback = callback;
            PvPArenaMatchingRequest req = new PvPArenaMatchingRequest();
            req.id = id;
            req.win = win;
            req.heart = heart;
            req.cp = cp;
            PostRequest(req, 3, 2);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(0);
        }

        public override void Process(PvPArenaMatchingResponse data)
        {
            callback(data != null && data.status == 0 ? data.index : 0);
        }
    }
}
