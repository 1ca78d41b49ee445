using UnityEngine;

/// <summary>
/// Base of the screens that follow a PvP room (the mode menu, the waiting rooms, the clan room).
/// While enabled it is the one PvPGameFlowHandler reports to; each screen overrides the callbacks
/// it cares about, the others do nothing.
/// </summary>
public class PvPRoomMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// Where a player list comes from: the waiting room or the running match.
    /// </summary>
    public enum DataIn
    {
        Room,
        Game
    }

    /// <summary>
    /// The handler this screen reports to; set by PvPGameFlowHandler.Register.
    /// </summary>
    [System.NonSerialized]
    public PvPGameFlowHandler flowHandler;

    public virtual void OnEnable()
    {
        PvPGameFlowHandler.Instance.Register(this);
    }

    public virtual void OnDisable()
    {
        if (flowHandler != null)
        {
            flowHandler.Unregister(this);
        }
    }

    public virtual void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
    }

    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
    }

    /// <summary>
    /// The local player's data sent to the room; null keeps the data sent before.
    /// </summary>
    public virtual PvPPlayerData InitLocalPlayerData()
    {
        return null;
    }

    /// <summary>
    /// Called on the room master only: the level every player of the match plays, as json.
    /// </summary>
    public virtual string CreateLevelData()
    {
        return string.Empty;
    }

    public virtual void OnReceivedSyncLevelDataEvent(string jsonLevelData)
    {
    }

    /// <summary>
    /// A stake is taken (negative amount) when the match starts.
    /// </summary>
    public virtual void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
    }

    /// <summary>
    /// The start countdown: seconds left, or -1 when it was stopped.
    /// </summary>
    public virtual void OnDelayCountdownTick(int remainSeconds)
    {
    }

    public virtual void ShowRandomShip()
    {
    }

    /// <summary>
    /// The last opponent waited on for a replay left; the room is offered to others after the seconds given.
    /// </summary>
    public virtual void OnLastReplayPlayerQuit(int countDownSeconds)
    {
    }

    public virtual void OnPublishRoomToFindOtherPlayer()
    {
    }
}
