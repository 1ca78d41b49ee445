using System;
using Clan;

/// <summary>
/// Reads how many clan point rewards the player has claimed; -1 when the server could not
/// answer.
/// </summary>
public class CheckClaimAccum : ClanRequestBehaviour<CheckClaimAccumRequest, CheckClaimAccumResponse>
{
    private Action<int> result;

    public void Request(Action<int> result)
    {
        this.result = result;
        CheckClaimAccumRequest request = new CheckClaimAccumRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        result.Invoke(-1);
        base.OnError(error);
    }

    public override void Process(CheckClaimAccumResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.accum);
        }
        else
        {
            result.Invoke(-1);
        }
    }
}
