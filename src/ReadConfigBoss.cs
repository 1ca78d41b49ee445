/*
 * Reads the clan boss configuration for the player, copies it into GAMESTATE and reports through
 * two stored callbacks. A successful call fills GAMESTATE.clanBoss, which DameClanBosss reads for
 * its boss id.
 */
using System;
using Clan;
using UnityEngine;
using Random = UnityEngine.Random;

public class ReadConfigBoss : ClanRequestBehaviour<ReadClanBossConfigRequest, ReadClanBossConfigResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ReadClanBossConfigRequest request = new ReadClanBossConfigRequest();
        request.userId = GAMESTATE.user_id;

        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // Transport errors reach only the string callback.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ReadClanBossConfigResponse data)
    {
        if (data != null)
        {
            // On status 0 the boss, the remaining free turns and the record score are all written
            // before result(true), so the callback can read them; any other status is turned into
            // a message by ConvertClanSttToString.
            if (data.status == 0)
            {
                GAMESTATE.clanBoss = data.boss;
                GAMESTATE.freeTurn = data.remainFree;
                GAMESTATE.mScore = data.record.score;
                result.Invoke(true);
                
            }
            else
            {
                string error = DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt) data.status);
                result.Invoke(false);
                resultString.Invoke(error);
            }
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke("Error");
        }
    }
}
