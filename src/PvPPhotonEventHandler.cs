/// <summary>
/// The link of the game to the realtime PvP server; back on the home screen the game leaves any
/// PvP room it is still in.
/// </summary>
public class PvPPhotonEventHandler : TSingleton<PvPPhotonEventHandler>
{
    public void Disconnect()
    {
        PvPGameFlowHandler flowHandler = FindObjectOfType<PvPGameFlowHandler>();
        if (flowHandler != null)
        {
            flowHandler.LeaveRoom();
        }
    }
}
