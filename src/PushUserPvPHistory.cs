using UnityEngine;

/// <summary>
/// Stores one PvP match in the player's history on the server.
/// </summary>
public class PushUserPvPHistory : RequestBehaviour<PushUserPvPHistoryRequest, PushUserPvPHistoryResponse>
{
    public void Request(BraroTo.Data.PvPUserHistory history)
    {
        PushUserPvPHistoryRequest request = new PushUserPvPHistoryRequest();
        request.history = history;
        PostRequest(request, 5, 1);
    }

    public override void Process(PushUserPvPHistoryResponse data)
    {
        Debug.Log("PushUserPvPHistory " + (data != null ? data.status : -1));
    }
}
