using Clan;
using UnityEngine;

/// <summary>
/// Stores the end of one clan battle game on the server.
/// </summary>
public class StoreClanPvPHistory : ClanRequestBehaviour<StoreClanPvPHistoryRequest, StoreClanPvPHistoryResponse>
{
    public void Request(ClanPvPHistory history)
    {
        StoreClanPvPHistoryRequest request = new StoreClanPvPHistoryRequest();
        request.userId = GAMESTATE.user_id;
        request.history = history;
        PostRequest(request, 5, 1);
    }

    public override void Process(StoreClanPvPHistoryResponse data)
    {
        Debug.Log("StoreClanPvPHistory " + (data != null ? data.status : -1));
    }
}
