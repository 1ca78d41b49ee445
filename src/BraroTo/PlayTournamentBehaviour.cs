using System;
using BraroTo.Message.Impl;

namespace BraroTo
{
    /// <summary>
    /// Tells the game server that the player entered a tournament round; the callback, when given,
    /// gets whether the server took it.
    /// </summary>
    public class PlayTournamentBehaviour : RequestBehaviour<PlayTournamentRequest, PlayTournamentResponse>
    {
        private Action<bool> callback;

        public void Play(string date, string start, int req, Action<bool> callback)
        {
            this.callback = callback;
            PlayTournamentRequest request = new PlayTournamentRequest();
            request.userId = GAMESTATE.user_id;
            request.date = date;
            request.start = start;
            request.req = req;
            PostRequest(request, 5, 1);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            if (callback != null)
            {
                callback(false);
            }
        }

        public override void Process(PlayTournamentResponse data)
        {
            if (callback != null)
            {
                callback(data != null && data.status == 0);
            }
        }
    }
}
