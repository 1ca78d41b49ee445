/*
 * Sends a new hour setting for the clan boss and reports back through two callbacks stored on the
 * instance, so a second Request before the reply replaces the first caller's callbacks.
 */
using System;
using Clan;
using UnityEngine;
using Random = UnityEngine.Random;

public class ModifyClanBoss : ClanRequestBehaviour<ModifyClanBossRequest, ModifyClanBossResponse>
{

    private Action<bool> result;
    private Action<string> resultString;

    public void Request(int hour, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ModifyClanBossRequest request = new ModifyClanBossRequest();
        request.userId = GAMESTATE.user_id;
        request.hour = hour;

        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        // Transport errors reach only the string callback; the bool callback is not invoked on
        // this path.
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ModifyClanBossResponse data)
    {
        if (data != null)
        {
            // Status 0 means success: the returned boss replaces GAMESTATE.clanBoss before the
            // caller hears true.
            if (data.status == 0)
            {
                GAMESTATE.clanBoss = data.boss;
                result.Invoke(true);
            }
            else
            {
                Debug.Log((ClanStt) data.status);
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
