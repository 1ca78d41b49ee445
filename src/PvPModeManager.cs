/*
 * Reacts to PvP game-flow events by loading scenes. On LoadingWaitingRoom it picks a waiting-room
 * scene from the PvP mode, the room's player count and the clan-tour and team flags. On
 * ReplayTimeOut it leaves the room and then returns to a home scene. Start hides the floating
 * cross-promotion ads when the component starts.
 */
using UnityEngine;

public class PvPModeManager : PvPRoomMonoBehaviour
{
    public bool isPVPTeam;
    public bool isPvpClanTour;
    static System.Action dyk;
    private void Start()
    {
        ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();

    }
    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        Debug.Log("OnGameFlowEvent: " + eventType.ToString());
        switch (eventType)
        {
            // Arena mode wins over player count. Outside arena, only player counts 2 and 4 load a
            // scene, so any other maxPlayer ends this event with no scene change.
            case PvPGameFlowEvent.LoadingWaitingRoom:
                #region    temply
                if (ItemManager.pvpMode == PvPMode.PVPArena)
                {
                    Singleton<WaitScene>.Instance.LoadScene("RoomArena");
                }
                else
                {
                    if (ItemManager.maxPlayer == 2)
                    {
                        if (isPvpClanTour)
                        {
                            Singleton<WaitScene>.Instance.LoadScene("RoomClanTour");
                        }
                        else
                        {
                            Singleton<WaitScene>.Instance.LoadScene("RoomPVP2");
                        }
                    }

                    if (ItemManager.maxPlayer == 4)
                    {
                        if (PvPGameFlowHandler.Instance.mode == PVPMode.PVPTeam)
                        {
                            Singleton<WaitScene>.Instance.LoadScene("RoomPvPTeam");
                        }
                        else
                        {
                            Singleton<WaitScene>.Instance.LoadScene("RoomPvP");
                        }
                    }
                }
                #endregion
                break;
            case PvPGameFlowEvent.ReplayTimeOut:
                // The home scene is loaded inside the leave callback, so it only happens once
                // LeaveRoom invokes that callback.
                PvPGameFlowHandler.Instance.LeaveRoom(()=>{
                    if(ItemManager.pvpMode == PvPMode.PVPArena)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("Home");
                    }
                });
                break;
        }
    }
}
