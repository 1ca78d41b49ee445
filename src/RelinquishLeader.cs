/*
 * Asks the clan server to make another member leader. Once the server agrees, it records that
 * member as leader locally before telling the caller.
 */
using System;
using Clan;

/// <summary>
/// The leader hands the clan over to another member.
/// </summary>
public class RelinquishLeader : ClanRequestBehaviour<RelinquishLeaderRequest, RelinquishLeaderResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    /// <summary>
    /// Kept from Request so that Process can write it to GAMESTATE.idLeader; a second Request
    /// before the answer changes it.
    /// </summary>
    private string memberId;

    public void Request(string memberId, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        this.memberId = memberId;
        RelinquishLeaderRequest request = new RelinquishLeaderRequest();
        request.userId = GAMESTATE.user_id;
        request.memberId = memberId;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    /// <summary>
    /// Only a status of 0 moves the leader; on failure GAMESTATE keeps the old leader id.
    /// </summary>
    public override void Process(RelinquishLeaderResponse data)
    {
        if (data != null && data.status == 0)
        {
            GAMESTATE.idLeader = memberId;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
