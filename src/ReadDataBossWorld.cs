using System;
using BraroTo.Message.Impl.WorldBoss;

/// <summary>
/// Reads the world boss on now into GAMESTATE.bossWorld. A boss read puts the player in the boss
/// world and joins the boss's fight; the callback tells whether a boss came back.
/// </summary>
public class ReadDataBossWorld : RequestBehaviour<ReadWorldBossConfigRequest, ReadWorldBossConfigResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void RequestDataBoss(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ReadWorldBossConfigRequest request = new ReadWorldBossConfigRequest();
        request.timestamp = ItemManager.ConvertUTCtimeToTimestamp(Singleton<TimeFromToGoogle>.Instance.TimeGoogle());
        PostRequest(request, 5, 1);
    }

    /// <summary>
    /// A transport error gives the text first, then false, so that the caller can leave the boss
    /// world.
    /// </summary>
    public override void OnError(string error)
    {
        base.OnError(error);
        resultString.Invoke(error);
        result.Invoke(false);
    }

    public override void Process(ReadWorldBossConfigResponse data)
    {
        if (data != null && data.status == 0 && data.boss != null)
        {
            GAMESTATE.bossWorld = data.boss;
            GAMESTATE.isBossWorldGoing = !data.boss.dead;
            GAMESTATE.isBossWorld = true;
            DungRequestBehaviour.mJoinBossWorld.RequestJoinBossWorld(false, data.boss.id);
            result.Invoke(true);
        }
        else
        {
            GAMESTATE.isBossWorldGoing = false;
            result.Invoke(false);
        }
    }
}
