using Clan;
using UnityEngine;

/// <summary>
/// Sends clan points the player earned, with where they come from.
/// </summary>
public class PushClanPoint : ClanRequestBehaviour<ContributeClanPointRequest, ContributeClanPointResponse>
{
    public void Request(ClanPointSupply supply, int point)
    {
        ContributeClanPointRequest request = new ContributeClanPointRequest();
        request.userId = GAMESTATE.user_id;
        request.supply = supply;
        request.point = point;
        PostRequest(request, 5, 1);
    }

    public override void Process(ContributeClanPointResponse data)
    {
        Debug.Log("PushClanPoint " + (data != null ? data.status : -1));
    }
}
