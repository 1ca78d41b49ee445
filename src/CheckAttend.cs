using System;
using Clan;

/// <summary>
/// Asks where the player's clan sign-in stands: 0 signed in today, 1 may sign in, 2 a monthly
/// reward is waiting; -1 when the server could not answer.
/// </summary>
public class CheckAttend : ClanRequestBehaviour<CheckAttendRequest, CheckAttendResponse>
{
    private Action<int> result;

    public void Request(Action<int> result)
    {
        this.result = result;
        CheckAttendRequest request = new CheckAttendRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        result.Invoke(-1);
        base.OnError(error);
    }

    public override void Process(CheckAttendResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(data.attend);
        }
        else
        {
            result.Invoke(-1);
        }
    }
}
