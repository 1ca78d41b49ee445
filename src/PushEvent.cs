using UnityEngine;

/// <summary>
/// Sends the player's event coins and event level for the event's ranking.
/// </summary>
public class PushEvent : RequestBehaviour<PushEventRequest, PushEventResponse>
{
    public void Requestt(int coin, int level)
    {
        PushEventRequest request = new PushEventRequest();
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        request.eventName = GAMESTATE.nameEvent;
        request.coin = coin;
        request.level = level;
        PostRequest(request, 5, 1);
    }

    public override void Process(PushEventResponse data)
    {
        Debug.Log("PushEvent " + (data != null ? data.status : -1));
    }
}
