/*
 * Sends the player's id to the clan server and reports the join requests the player has sent; the
 * reply comes later in Process or OnError, which use the callbacks Request stored, so those must
 * be non-null.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Reads the join requests the player has sent and hands them to the caller.
/// </summary>
public class FethSentJoinClan : ClanRequestBehaviour<FetchSentJoinClanRequest, FetchSentJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private Action<List<JoinClanReq>> resultReqs;

    public void Request(Action<bool> result, Action<string> resultString, Action<List<JoinClanReq>> resultReqs)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultReqs = resultReqs;
        FetchSentJoinClanRequest request = new FetchSentJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(FetchSentJoinClanResponse data)
    {
        // Status 0 is success: the requests go out first, an empty list in place of none, then
        // true; otherwise false, then the status as text.
        if (data != null && data.status == 0)
        {
            resultReqs.Invoke(data.reqs ?? new List<JoinClanReq>());
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
