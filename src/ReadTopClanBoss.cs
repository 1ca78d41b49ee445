/*
 * Fetches the clan's boss ranking and hands the records to a TopClanBoss delegate given with the
 * request. Failures, including a null response and a non-zero status, go only to the string
 * callback.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;
using Random = UnityEngine.Random;

public class ReadTopClanBoss : ClanRequestBehaviour<ReadTopClanBossRequest, ReadTopClanBossResponse>
{
    private Action<string> resultString;
    /// <summary>
    /// Public and replaced on each Request; Process calls it directly, so it must be non-null when
    /// a success reply arrives.
    /// </summary>
    public TopClanBoss records;

    public void Request(TopClanBoss records, Action<string> resultString)
    {
        this.records = records;
        this.resultString = resultString;
        ReadTopClanBossRequest request = new ReadTopClanBossRequest();
        request.userId = GAMESTATE.user_id;
        request.clanId = GAMESTATE.clanInfo.clanId;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(ReadTopClanBossResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                records(data.records);
            }
            else
            {
                string error = DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt) data.status);
                resultString.Invoke(error);
            }
        }
        else
        {
            resultString.Invoke("Error");
        }
    }

    /// <summary>
    /// Callback shape that receives the ranking list.
    /// </summary>
    public delegate void TopClanBoss(List<TopClanBossRecord> records);
}
