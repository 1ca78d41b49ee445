/*
 * Enters a survival room and reports through two callbacks stored until the reply: success gets
 * the whole response, failure a message.
 */
using System;

/// <summary>
/// Enters a survival room on the server; success gets the room, failure the error.
/// </summary>
public class JoinPvPSurvivalBehaviour : RequestBehaviour<JoinPvPSurvivalRequest, JoinPvPSurvivalResponse>
{
    private Action<JoinPvPSurvivalResponse> onSuccess;
    private Action<string> onFailed;

    /// <summary>
    /// A later Send replaces the stored callbacks, so a reply still pending reaches the newest
    /// ones.
    /// </summary>
    public void Send(string id, string name, int roomIndex, Action<JoinPvPSurvivalResponse> onSuccess, Action<string> onFailed)
    {
        this.onSuccess = onSuccess;
        this.onFailed = onFailed;
        JoinPvPSurvivalRequest req = new JoinPvPSurvivalRequest();
        req.id = id;
        req.name = name;
        req.roomIndex = roomIndex;
        PostRequest(req, 3, 2);
    }

    public override void OnError(string error)
    {
        onFailed(error);
    }

    public override void Process(JoinPvPSurvivalResponse data)
    {
        if (data != null && data.status == 0)
        {
            onSuccess(data);
        }
        else
        {
            // A non-zero status such as 3 gives "Error 3"; a null response gives "Empty answer".
            onFailed(data == null ? "Empty answer" : "Error " + data.status);
        }
    }
}
