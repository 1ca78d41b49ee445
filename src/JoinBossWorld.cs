using BraroTo.Message.Impl.WorldBoss;

/// <summary>
/// Tells the server that the player joins the world boss's fight, or has left it; the boss that
/// comes back replaces GAMESTATE.bossWorld.
/// </summary>
public class JoinBossWorld : RequestBehaviour<JoinWorldBossRequest, JoinWorldBossResponse>
{
    public void RequestJoinBossWorld(bool left, int bossId)
    {
        JoinWorldBossRequest request = new JoinWorldBossRequest();
        request.bossId = bossId;
        request.left = left;
        PostRequest(request, 5, 1);
    }

    public override void Process(JoinWorldBossResponse data)
    {
        if (data != null && data.status == 0 && data.boss != null)
        {
            GAMESTATE.bossWorld = data.boss;
        }
    }
}
