using System.Collections.Generic;

/// <summary>
/// Reads the event's ranking and keeps it, with the player's rank, for the event's leaderboard.
/// </summary>
public class GetTopEvent : RequestBehaviour<ReadTopEventRequest, ReadTopEventResponse>
{
    public List<EventUser> records = new List<EventUser>();
    public string rank;

    public void Request()
    {
        ReadTopEventRequest request = new ReadTopEventRequest();
        request.userId = GAMESTATE.user_id;
        request.eventName = GAMESTATE.nameEvent;
        request.size = ReadTopBossWorld.TOP_SIZE;
        PostRequest(request, 5, 1);
    }

    public override void Process(ReadTopEventResponse data)
    {
        if (data != null && data.status == 0)
        {
            records = data.records ?? new List<EventUser>();
            rank = data.rank;
        }
    }
}
