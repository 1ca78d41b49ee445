/*
 * Posts the player's id and a clan id, and passes the member list with the clan's rank text to the
 * caller through callbacks kept from the last Request call.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Reads a clan's members by clan points (clan 0 is the player's own) and hands them, with the
/// clan's rank, to the caller.
/// </summary>
public class ReadTopMember : ClanRequestBehaviour<ReadTopMemberRequest, ReadTopMemberResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private Action<List<MemberInfo>, string> resultMembers;

    public void Request(Action<bool> result, Action<string> resultString, Action<List<MemberInfo>, string> resultMembers, int clanId)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultMembers = resultMembers;
        ReadTopMemberRequest request = new ReadTopMemberRequest();
        request.userId = GAMESTATE.user_id;
        request.clanId = clanId;
        PostRequest(request, 5, 1);
    }

    /// <summary>
    /// A transport error reaches only resultString, ahead of the base handling; result is not
    /// invoked here.
    /// </summary>
    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    /// <summary>
    /// The members come first with the rank, then true; a null list becomes empty. A failure gives
    /// false, then Error or the clan message for the status.
    /// </summary>
    public override void Process(ReadTopMemberResponse data)
    {
        if (data != null && data.status == 0)
        {
            resultMembers.Invoke(data.members ?? new List<MemberInfo>(), data.rank);
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
