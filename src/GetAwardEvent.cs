using System;

/// <summary>
/// Reads the award the player has won in the event on now; -1 when the server could not answer.
/// </summary>
public class GetAwardEvent : RequestBehaviour<ReadAwardEventRequest, ReadAwardEventResponse>
{
    private Action<int> result;

    public void RequestAwardEvent(Action<int> result)
    {
        this.result = result;
        ReadAwardEventRequest request = new ReadAwardEventRequest();
        request.userId = GAMESTATE.user_id;
        request.eventName = GAMESTATE.nameEvent;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result.Invoke(-1);
    }

    public override void Process(ReadAwardEventResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.award);
        }
        else
        {
            result.Invoke(-1);
        }
    }
}
