using System;
using Clan;

/// <summary>
/// Reads the player as a clan member into GAMESTATE: the member, the clan and its leader and
/// rank, the clan battle it is in and the clan points given so far; a player the server does not
/// know is a member of no clan.
/// </summary>
public class ReadMemberInfo : ClanRequestBehaviour<ReadMemberInfoRequest, ReadMemberInfoResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ReadMemberInfoRequest request = new ReadMemberInfoRequest();
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ReadMemberInfoResponse data)
    {
        if (data != null && data.status == 0)
        {
            GAMESTATE.memberInfo = data.member ?? new MemberInfo { userId = GAMESTATE.user_id, name = GAMESTATE.name };
            GAMESTATE.clanInfo = data.clan ?? new ClanInfo();
            GAMESTATE.idLeader = GAMESTATE.clanInfo.leaderId;
            GAMESTATE.nameLeader = GAMESTATE.clanInfo.leaderName;
            GAMESTATE.rankClan = data.rank;
            GAMESTATE.clanPvPMatch = data.pvpMatch;
            int[] contribute = GAMESTATE.memberInfo.contribute;
            for (int i = 0; i < GAMESTATE.contributeClanPoint.Length; i++)
            {
                GAMESTATE.contributeClanPoint[i] = contribute != null && i < contribute.Length ? contribute[i] : 0;
            }
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
