/*
 * Asks the server whether the current user may donate today. Request stores two callbacks and must
 * run before an answer comes. The bool callback gets the answer only when a reply arrives with
 * status 0. The string callback gets the error text on failure, or a message for a missing reply
 * or a nonzero status.
 */
using System;
using Clan;

/// <summary>
/// Asks whether the player may donate today: the bool callback gets the answer, the string
/// callback an error.
/// </summary>
public class CheckDonateClan : ClanRequestBehaviour<CheckDonateClanRequest, CheckDonateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        CheckDonateClanRequest request = new CheckDonateClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(CheckDonateClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.canDonate);
        }
        else
        {
            // A missing reply reports "Error". Otherwise the nonzero status is cast to ClanStt and
            // turned into text by the shared converter.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
