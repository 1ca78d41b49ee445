using System;
using System.Collections.Generic;

/// <summary>
/// Reads the event on now: its name becomes GAMESTATE.nameEvent and its times set TimeEvent. The
/// client reads it at start too, so each call keeps its own callback, answered in turn.
/// </summary>
public class GetInforEvent : RequestBehaviour<ReadEventInfoRequest, ReadEventInfoResponse>
{
    private readonly Queue<Action<bool>> results = new Queue<Action<bool>>();

    public void RequestEventInfoRequest(Action<bool> result)
    {
        results.Enqueue(result);
        ReadEventInfoRequest request = new ReadEventInfoRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        results.Dequeue().Invoke(false);
    }

    public override void Process(ReadEventInfoResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (!string.IsNullOrEmpty(data.name))
            {
                GAMESTATE.nameEvent = data.name;
            }
            TimeEvent.Set(data.start, data.end, data.close);
            GAMESTATE.GetEvent = TimeEvent.status != 0;
            results.Dequeue().Invoke(true);
        }
        else
        {
            results.Dequeue().Invoke(false);
        }
    }
}
