/*
 * Sends today's clan attendance and reports only success or failure to a single callback.
 */
using System;
using Clan;

/// <summary>
/// Signs the player in to the clan for today.
/// </summary>
public class AttendClan : ClanRequestBehaviour<AttendClanRequest, AttendClanResponse>
{
    private Action<bool> result;

    public void Request(Action<bool> result)
    {
        this.result = result;
        AttendClanRequest request = new AttendClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    /// <summary>
    /// Transport errors, non-zero statuses and a null reply all give false.
    /// </summary>
    public override void OnError(string error)
    {
        result.Invoke(false);
        base.OnError(error);
    }

    public override void Process(AttendClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
        }
    }
}
