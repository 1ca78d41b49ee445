/*
 * Sends the player's id with the given gold and level to the clan server and answers later, in
 * Process or OnError, through the callbacks that Request keeps in fields; a new Request before the
 * reply replaces them.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Reads clans to offer a player who has the given gold and level, and hands them to the
/// caller.
/// </summary>
public class FetchRandomClan : ClanRequestBehaviour<FetchRandomClanRequest, FetchRandomClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private Action<List<ClanInfo>> resultClans;

    public void Request(int gold, int level, Action<bool> result, Action<string> resultString, Action<List<ClanInfo>> resultClans)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultClans = resultClans;
        FetchRandomClanRequest request = new FetchRandomClanRequest();
        request.userId = GAMESTATE.user_id;
        request.gold = gold;
        request.level = level;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(FetchRandomClanResponse data)
    {
        // Status 0 is success: the clans go out first, never null, then true.
        if (data != null && data.status == 0)
        {
            resultClans.Invoke(data.clans ?? new List<ClanInfo>());
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            // Another status becomes text through ClanStt, and a null reply gives Error; both come
            // after false.
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
