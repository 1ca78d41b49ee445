/*
 * Asks the clan server to join the boss fight for the player's clan, reading the clan id from
 * GAMESTATE.clanInfo, which must be set before Request.
 */
using Clan;

public class JoinClanBoss : ClanRequestBehaviour<JoinClanBossRequest, JoinClanBossResponse>
{
    public void Request()
    {
        JoinClanBossRequest request = new JoinClanBossRequest();
        request.userId = GAMESTATE.user_id;
        request.name= GAMESTATE.name;
        request.clanId = GAMESTATE.clanInfo.clanId;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
    }

    public override void Process(JoinClanBossResponse data)
    {
        base.Process(data);
    }
}
