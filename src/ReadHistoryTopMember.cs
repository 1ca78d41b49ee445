/*
 * Sends the player's id to the clan server and hands back the ranking history through three
 * callbacks the caller supplies. Each Request call replaces the callbacks of the one before, so an
 * answer reaches whoever asked last. A success gives the list, then true; a failure gives false,
 * then a text.
 */
using System;
using Clan;
using System.Collections.Generic;

/// <summary>
/// Reads the player's places in the clan's monthly rankings, the newest first, and hands them to
/// the caller.
/// </summary>
public class ReadHistoryTopMember : ClanRequestBehaviour<ReadHistoryTopMemberRequest, ReadHistoryTopMemberResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private Action<List<MemberRewardHistory>> resultHistories;

    public void Request(Action<bool> result, Action<string> resultString, Action<List<MemberRewardHistory>> resultHistories)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultHistories = resultHistories;
        ReadHistoryTopMemberRequest request = new ReadHistoryTopMemberRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    /// <summary>
    /// A null list becomes an empty one, so the caller can iterate without a check. A null answer
    /// reports the text Error; any other nonzero status reports its clan message.
    /// </summary>
    public override void Process(ReadHistoryTopMemberResponse data)
    {
        if (data != null && data.status == 0)
        {
            resultHistories.Invoke(data.histories ?? new List<MemberRewardHistory>());
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
