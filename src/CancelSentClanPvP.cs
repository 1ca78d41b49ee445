/*
 * Posts a cancel for the sent clan battle request reqId under GAMESTATE.user_id. Status 0 gives
 * result true; otherwise result gets false and resultString gets a message.
 */
using System;
using Clan;

/// <summary>
/// Withdraws a clan battle request the clan has sent.
/// </summary>
public class CancelSentClanPvP : ClanRequestBehaviour<CancelSentClanPvPRequest, CancelSentClanPvPResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(string reqId, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        CancelSentClanPvPRequest request = new CancelSentClanPvPRequest();
        request.userId = GAMESTATE.user_id;
        request.reqId = reqId;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // On error only resultString is called, not result.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(CancelSentClanPvPResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            // A non-zero status becomes text through DungRequestBehaviour's clan status
            // conversion; a null answer gives "Error".
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
