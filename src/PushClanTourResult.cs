/*
 * Builds a clan tour result request from the player's id and win flag, posts it, and logs the
 * response status, or -1 when no response comes back.
 */
using Clan;
using UnityEngine;

/// <summary>
/// Sends the result of the player's clan tour game.
/// </summary>
public class PushClanTourResult : ClanRequestBehaviour<PushClanTourResultRequest, PushClanTourResultResponse>
{
    public void Request(bool win)
    {
        PushClanTourResultRequest request = new PushClanTourResultRequest();
        // The sender is always the current player in GAMESTATE.user_id.
        request.userId = GAMESTATE.user_id;
        request.win = win;
        PostRequest(request, 5, 1);
    }

    public override void Process(PushClanTourResultResponse data)
    {
        Debug.Log("PushClanTourResult " + (data != null ? data.status : -1));
    }
}
