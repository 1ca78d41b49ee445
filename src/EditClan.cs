/*
 * Sends the edited clan under the player's id; the outcome reaches the caller through the two
 * callbacks stored by Request.
 */
using System;
using Clan;

/// <summary>
/// Changes the settings of the leader's clan; the clan that comes back replaces GAMESTATE.clanInfo.
/// </summary>
public class EditClan : ClanRequestBehaviour<EditClanRequest, EditClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(ClanInfo clanInfo, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        EditClanRequest request = new EditClanRequest();
        request.userId = GAMESTATE.user_id;
        request.clan = clanInfo;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // A transport error only reaches resultString; result is not called.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(EditClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            // A success with no clan in the reply keeps the old GAMESTATE.clanInfo.
            if (data.clan != null)
            {
                GAMESTATE.clanInfo = data.clan;
            }
            result.Invoke(true);
        }
        else
        {
            // On a failure, result gets false first, then resultString gets the status text, or
            // "Error" when no response came.
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
