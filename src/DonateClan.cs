using System;
using Clan;

/// <summary>
/// Gives gold to the player's clan: the gold leaves the wallet, and the clan's gold and the
/// member's clan gold come back from the server.
/// </summary>
public class DonateClan : ClanRequestBehaviour<DonateClanRequest, DonateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private int donated;

    public void Request(int gold, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        donated = gold;
        DonateClanRequest request = new DonateClanRequest();
        request.userId = GAMESTATE.user_id;
        request.gold = gold;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(DonateClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(-donated, SpendGold.DonateClan);
            GAMESTATE.clanInfo.clanGold = data.clanGold;
            GAMESTATE.memberInfo.gold = data.gold;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
