/*
 * Posts the player's id and name with the ClanInfo settings to create, then reports through two
 * stored callbacks: result gets true or false, and resultString gets the error text. The clan in
 * the answer is not read here.
 */
using System;
using Clan;

/// <summary>
/// Creates a clan with the player as its leader; the clan is read back by the next InitClan.
/// </summary>
public class CreatClan : ClanRequestBehaviour<CreateClanRequest, CreateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(ClanInfo clanInfo, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        CreateClanRequest request = new CreateClanRequest();
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        request.clan = clanInfo;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // A transport error reaches only resultString, and result is not called on this path.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(CreateClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            // A null answer gives "Error"; otherwise the status is cast to ClanStt and turned into
            // text, so 3 becomes NOT_ENOUGH_GOLD.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
