using System;
using BraroTo.Message.Impl;

namespace BraroTo
{
    /// <summary>
    /// Asks the game server whether the player may start an online match; the callback gets false
    /// when the server refuses or cannot be reached.
    /// </summary>
    public class ValidateBeforePlayBehaviour : RequestBehaviour<ValidateBeforePlayRequest, ValidateBeforePlayResponse>
    {
        private Action<bool> callback;

        public void Request(Action<bool> callback)
        {
            this.callback = callback;
            ValidateBeforePlayRequest request = new ValidateBeforePlayRequest();
            request.userId = GAMESTATE.user_id;
            PostRequest(request, 5, 1);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
            callback(false);
        }

        public override void Process(ValidateBeforePlayResponse data)
        {
            callback(data != null && data.status == 0);
        }
    }
}
