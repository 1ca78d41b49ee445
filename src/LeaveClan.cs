/*
 * Asks the server to take the player out of the clan and reports through two stored callbacks, a
 * bool for the outcome and a string for error text.
 */
using System;
using Clan;

/// <summary>
/// Takes the player out of the player's clan.
/// </summary>
public class LeaveClan : ClanRequestBehaviour<LeaveClanRequest, LeaveClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        LeaveClanRequest request = new LeaveClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(LeaveClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            // Clan id 0 marks the player locally as having no clan.
            GAMESTATE.memberInfo.clanId = 0;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            // On failure the bool callback fires first, then the message converted from the clan
            // status.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
