/*
 * Sends the leader's decision on one join request to the clan server and reports through two
 * callbacks: result gets true or false, and resultString gets any error text.
 */
using System;
using Clan;

/// <summary>
/// The leader's answer to a join request.
/// </summary>
public class ApproveJoinClan : ClanRequestBehaviour<ApproveJoinClanRequest, ApproveJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(string reqId, bool approve, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ApproveJoinClanRequest request = new ApproveJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.reqId = reqId;
        request.approve = approve;
        PostRequest(request, 5, 1);
    }

    /// <summary>
    /// On a transport error only resultString is called, with the error text; result is not.
    /// </summary>
    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    /// <summary>
    /// Status 0 is success. Any other status gives false plus its text from ConvertClanSttToString,
    /// and a null reply gives false plus "Error".
    /// </summary>
    public override void Process(ApproveJoinClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
