using Clan;
using UnityEngine;

/// <summary>
/// Sends the player's VIP level for the clan's VIP benefit.
/// </summary>
public class VipBenefit : ClanRequestBehaviour<VipBenefitClanRequest, VipBenefitClanResponse>
{
    public void Request(int vip)
    {
        VipBenefitClanRequest request = new VipBenefitClanRequest();
        request.userId = GAMESTATE.user_id;
        request.vip = vip;
        PostRequest(request, 5, 1);
    }

    public override void Process(VipBenefitClanResponse data)
    {
        Debug.Log("VipBenefit " + (data != null ? data.status : -1));
    }
}
