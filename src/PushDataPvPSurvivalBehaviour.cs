/// <summary>
/// Sends this device's survival player to the server; the room state that comes back goes to the
/// SurvivalGameManager on the same object.
/// </summary>
public class PushDataPvPSurvivalBehaviour : RequestBehaviour<PushDataPvPSurvivalRequest, PushDataPvPSurvivalResponse>
{
    public void Send(PvPSurvivalUser player)
    {
        PushDataPvPSurvivalRequest req = new PushDataPvPSurvivalRequest();
        req.user = player;
        PostRequest(req, 3, 1);
    }

    public override void Process(PushDataPvPSurvivalResponse data)
    {
        SurvivalGameManager manager = GetComponent<SurvivalGameManager>();
        if (data != null && data.status == 0 && data.room != null && manager != null)
        {
            manager.OnReceivePingData(data.room);
        }
    }
}
