/*
 * Sends the player's id to the clan server and answers later through the two callbacks Request
 * keeps: the received requests on success, otherwise a message; both must be set, as they are
 * invoked without a check.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Reads the clan battle requests the player's clan has received and hands them to the caller.
/// </summary>
public class FetchReceivedClanPvP : ClanRequestBehaviour<FetchReceivedClanPvPRequest, FetchReceivedClanPvPResponse>
{
    private Action<List<ClanPvPReq>> resultReqs;
    private Action<string> resultString;

    public void Request(Action<List<ClanPvPReq>> resultReqs, Action<string> resultString)
    {
        this.resultReqs = resultReqs;
        this.resultString = resultString;
        FetchReceivedClanPvPRequest request = new FetchReceivedClanPvPRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(FetchReceivedClanPvPResponse data)
    {
        if (data != null && data.status == 0)
        {
            // Status 0 is success; a missing list goes out as an empty one, so the caller never
            // gets null.
            resultReqs.Invoke(data.reqs ?? new List<ClanPvPReq>());
        }
        else
        {
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
