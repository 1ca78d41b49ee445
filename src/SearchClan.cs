/*
 * Sends a name search to the clan server with the player's id and reports the clans found through
 * the callbacks saved by the latest Request.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Finds clans by name and hands them to the caller.
/// </summary>
public class SearchClan : ClanRequestBehaviour<SearchClanRequest, SearchClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private Action<List<ClanInfo>> resultClans;

    public void Request(string name, Action<bool> result, Action<string> resultString, Action<List<ClanInfo>> resultClans)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultClans = resultClans;
        SearchClanRequest request = new SearchClanRequest();
        request.userId = GAMESTATE.user_id;
        request.name = name;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    /// <summary>
    /// A null clan list is replaced by an empty one before true is reported, so a missing list
    /// reaches the caller as an empty one. Any nonzero status gives false, then the message for
    /// that status.
    /// </summary>
    public override void Process(SearchClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            resultClans.Invoke(data.clans ?? new List<ClanInfo>());
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
