using Clan;
using UnityEngine;

/// <summary>
/// Tells the clan server that the player began a clan tour game.
/// </summary>
public class BeginClanTour : ClanRequestBehaviour<BeginClanTourRequest, BeginClanTourResponse>
{
    public void Request()
    {
        BeginClanTourRequest request = new BeginClanTourRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 5, 1);
    }

    public override void Process(BeginClanTourResponse data)
    {
        Debug.Log("BeginClanTour " + (data != null ? data.status : -1));
    }
}
