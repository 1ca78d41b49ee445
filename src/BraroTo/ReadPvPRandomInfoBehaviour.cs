using System;

namespace BraroTo
{
    /// <summary>
    /// Reads the state of the random-ship PvP event; the callback gets whether it exists, whether
    /// it runs and the milliseconds left (all off when the server cannot be reached).
    /// </summary>
    public class ReadPvPRandomInfoBehaviour : RequestBehaviour<ReadPvPRandomInfoRequest, ReadPvPRandomInfoResponse>
    {
        private Action<bool, bool, long> callback;

        public void Request(Action<bool, bool, long> callback)
        {
            this.callback = callback;
            PostRequest(new ReadPvPRandomInfoRequest(), 3, 2);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(false, false, 0);
        }

        public override void Process(ReadPvPRandomInfoResponse data)
        {
            if (data != null && data.status == 0)
            {
                callback(data.isPvPRandom, data.isRandomPlaying, data.remainTime);
            }
            else
            {
                callback(false, false, 0);
            }
        }
    }
}
