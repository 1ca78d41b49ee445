using System;
using BraroTo.Message.Impl;

namespace BraroTo
{
    /// <summary>
    /// Sends the player's best wave and time of a tournament round; the callback gets the round's
    /// ranking as the server has it then. Nothing is called back when the server cannot answer.
    /// </summary>
    public class UpdateTopTournamentBehaviour : RequestBehaviour<UpdateTopTournamentRequest, UpdateTopTournamentResponse>
    {
        private Action<BraroTo.Data.TournamentDetail> callback;

        public void UpdateTournament(string date, string start, BraroTo.Data.TournamentUserScore user, Action<BraroTo.Data.TournamentDetail> callback)
        {
            this.callback = callback;
            UpdateTopTournamentRequest request = new UpdateTopTournamentRequest();
            request.date = date;
            request.start = start;
            request.user = user;
            PostRequest(request, 5, 1);
        }

        public override void Process(UpdateTopTournamentResponse data)
        {
            if (data != null && data.status == 0 && data.detail != null && callback != null)
            {
                callback(data.detail);
            }
        }
    }
}
