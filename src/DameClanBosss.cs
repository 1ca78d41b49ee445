/*
 * Sends the player's damage values against the current clan boss to the clan server and only logs
 * the returned status. The boss id comes from GAMESTATE.clanBoss, which must already be filled
 * before Request is called.
 */
using Clan;
using UnityEngine;

public class DameClanBosss : ClanRequestBehaviour<DamageClanBossRequest, DamageClanBossResponse>
{
    public void Request(long[] damage)
    {
        Debug.Log("PushDameBoss" + damage.Length);
        DamageClanBossRequest request = new DamageClanBossRequest();
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        request.bossId = GAMESTATE.clanBoss.bossId;
        request.damage = damage;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
    }

    public override void Process(DamageClanBossResponse data)
    {
        Debug.Log(((ClanStt)data.status).ToString());
    }
}
