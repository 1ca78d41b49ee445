/*
 * Request posts the player's id, and Process copies the returned standings; only status 0 counts
 * as success, and a failure is only logged, leaving clanTourInfo unchanged.
 */
using Clan;
using UnityEngine;

/// <summary>
/// Reads the clan tour standings of the player and of the player's clan into
/// GAMESTATE.clanTourInfo.
/// </summary>
public class ReadClanTourConfig : ClanRequestBehaviour<ReadClanTourRequest, ReadClanTourResponse>
{
    public void Request()
    {
        ReadClanTourRequest request = new ReadClanTourRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void Process(ReadClanTourResponse data)
    {
        if (data != null && data.status == 0)
        {
            // Each part is copied separately, so a part the response lacks keeps its earlier
            // standing.
            if (data.mine != null)
            {
                GAMESTATE.clanTourInfo.mine = data.mine;
            }
            if (data.myClan != null)
            {
                GAMESTATE.clanTourInfo.myClan = data.myClan;
            }
        }
        else
        {
            // -1 is logged when there was no response at all.
            Debug.Log("ReadClanTourConfig " + (data != null ? data.status : -1));
        }
    }
}
