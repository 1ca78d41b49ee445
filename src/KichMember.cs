/*
 * Asks the server to remove a member from the player's clan and reports through two stored
 * callbacks: a bool for the outcome and a string for error text.
 */
using System;
using Clan;

/// <summary>
/// The leader takes a member out of the clan.
/// </summary>
public class KichMember : ClanRequestBehaviour<KickMemberRequest, KickMemberResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(string memberId, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        KickMemberRequest request = new KickMemberRequest();
        request.userId = GAMESTATE.user_id;
        request.memberId = memberId;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // A transport error reaches only the string callback; the bool callback is not called
        // here.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(KickMemberResponse data)
    {
        if (data != null && data.status == 0)
        {
            // Keeps the local member count in step with the server, so 10 members become 9.
            GAMESTATE.clanInfo.memberCount--;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
