/*
 * Fetches one user's score record by id. RequestData stores both callbacks and then posts the
 * request. Process passes a response with a user and status 0 to the success callback, and OnError
 * or any other response reports false.
 */
using BraroTo.Message.Impl;
using System;
using UnityEngine;

namespace BraroTo {
	public class ProfileBehaviour : RequestBehaviour<GetUserScoreRequest, GetUserScoreResponse> {
        private System.Action<GetUserScoreResponse> callback;
        private System.Action<bool> errorResult;

        public void RequestData(string fbUserId, System.Action<GetUserScoreResponse> callback, System.Action<bool> errorResult) {
            // Callbacks are held per instance, so a second RequestData before the first reply
            // replaces the callbacks the first reply will use.
            this.errorResult = errorResult;
            this.callback = callback;
			GetUserScoreRequest req = new GetUserScoreRequest();
			req.id = fbUserId;
			
			PostRequest(req, 3, 1);
        }
		
        public override void OnError(string error)
        {
            errorResult(false);
        }
		

		public override void Process (GetUserScoreResponse data)
		{
			if(data!=null && data.user!=null && data.status == 0)
            {
                callback(data);                
            }
			else
			{
				errorResult(false);
			}
		}
	}
}
