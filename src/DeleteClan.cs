/*
 * Posts the player's id to delete the clan and reports through two stored callbacks: result gets
 * true or false, and resultString gets an error text.
 */
using System;
using Clan;

/// <summary>
/// Deletes the leader's clan.
/// </summary>
public class DeleteClan : ClanRequestBehaviour<DeleteClanRequest, DeleteClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        DeleteClanRequest request = new DeleteClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(DeleteClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            // Clan id 0 marks no clan, so the player counts as clanless locally without another
            // read.
            GAMESTATE.memberInfo.clanId = 0;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            // A null answer gives "Error"; otherwise the status, for example 1 for NOT_FOUND, is
            // turned into text.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
