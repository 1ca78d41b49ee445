/*
 * Room manager for team PvP that passes player-list updates straight to the base RoomManager.
 */
using UnityEngine;

public class PVPTeamRoomManager : RoomManager
{
    public override void UpdatePlayerListUI(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
        base.UpdatePlayerListUI(listPlayerDatas, dataPlace);
    }
}
