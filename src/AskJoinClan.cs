/*
 * Sends a join request carrying the player's id, name, combat power and the fee to the clan
 * server. result reports acceptance and resultString reports the error text.
 */
using System;
using Clan;
using UnityEngine;

/// <summary>
/// Asks to join a clan; the entry fee is paid when the server takes the request.
/// </summary>
public class AskJoinClan : ClanRequestBehaviour<AskJoinClanRequest, AskJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private int fee;

    public void Request(int fee, int clanId, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        this.fee = fee;
        AskJoinClanRequest request = new AskJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        // Combat power comes from the CombatPower key, 0 when it is absent.
        request.cp = PlayerPrefs.GetInt("CombatPower", 0);
        request.clanId = clanId;
        request.fee = fee;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        resultString.Invoke(error);
        base.OnError(error);
    }

    public override void Process(AskJoinClanResponse data)
    {
        if (data != null && data.status == 0)
        {
            // The fee is taken only once the server answers with status 0, so a refused or failed
            // request spends no gold; a fee of 0 leaves gold untouched.
            if (fee > 0)
            {
                Singleton<GoldInapp>.Instance.UpdateGold(-fee, SpendGold.JoinClan);
            }
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
            resultString.Invoke(data == null ? "Error" : DungRequestBehaviour.Instance.ConvertClanSttToString((ClanStt)data.status));
        }
    }
}
