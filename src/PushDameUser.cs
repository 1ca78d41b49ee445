using System;
using BraroTo.Message.Impl.WorldBoss;

/// <summary>
/// Sends the player's damage to the world boss; the boss that comes back, with its HP after the
/// damage, replaces GAMESTATE.bossWorld.
/// </summary>
public class PushDameUser : RequestBehaviour<DamageWorldBossRequest, DamageWorldBossResponse>
{
    private Action<bool> result;

    public void RequestDataBoss(WorldBossUser user, Action<bool> result)
    {
        this.result = result;
        DamageWorldBossRequest request = new DamageWorldBossRequest();
        request.user = user;
        request.size = ReadTopBossWorld.TOP_SIZE;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result.Invoke(false);
    }

    public override void Process(DamageWorldBossResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (data.boss != null)
            {
                GAMESTATE.bossWorld = data.boss;
            }
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
        }
    }
}
