using System.Collections;

/// <summary>
/// Base of the match screen of PvP (GameManager): besides the room callbacks it gets the match
/// clock, the live player list and the replay offers, and it answers the rules the room master
/// settles the match with.
/// </summary>
public class PvPGameMonoBehaviour : PvPRoomMonoBehaviour
{
    /// <summary>
    /// disconnectedPlayers holds the players who left since the last call.
    /// </summary>
    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace, ArrayList disconnectedPlayers = null)
    {
        ((PvPRoomMonoBehaviour)this).OnSomePlayerDataChangeEvent(listPlayerDatas, dataPlace);
    }

    /// <summary>
    /// The first player did better than the second; the match is won by the best one.
    /// </summary>
    public virtual bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        return first.wave > second.wave || (first.wave == second.wave && first.waveTime > second.waveTime);
    }

    /// <summary>
    /// The player is so far behind the leader that they count as beaten.
    /// </summary>
    public virtual bool IsLoseSoFarCompareWithLeader(PvPPlayerData player, PvPPlayerData leader)
    {
        return false;
    }

    /// <summary>
    /// Whether the win an opponent claims (last wave reached first) is accepted.
    /// </summary>
    public virtual bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        return true;
    }

    /// <summary>
    /// The seat of the player now leading the match.
    /// </summary>
    public virtual void OnChangeLeaderEvent(int positionIndex)
    {
    }

    /// <summary>
    /// The countdown before play starts: "3", "2", "1", then an empty string.
    /// </summary>
    public virtual void OnCountDownTickEvent(string remainTimeInSeconds)
    {
    }

    /// <summary>
    /// Seconds left of the match, every second.
    /// </summary>
    public virtual void OnCountDownEndMatchTickEvent(string remainTimeInSeconds)
    {
    }

    /// <summary>
    /// The last seconds of the match.
    /// </summary>
    public virtual void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {
    }

    /// <summary>
    /// The local player is out and waits for the others to finish.
    /// </summary>
    public virtual void ShowMsgWaitOptPlaying(bool active)
    {
    }

    /// <summary>
    /// The match time ran out and the result is being settled.
    /// </summary>
    public virtual void ShowMsgWaitWhileCountdownResult(bool active)
    {
    }

    /// <summary>
    /// Seconds left to ask for a replay after the match.
    /// </summary>
    public virtual void OnReplayDelayCountdownTick(int remainSecond)
    {
    }

    /// <summary>
    /// How many opponents asked for a replay.
    /// </summary>
    public virtual void OnReplayRequest(int count)
    {
    }

    /// <summary>
    /// Every opponent left the room after the match.
    /// </summary>
    public virtual void OnLastOptHasLeaveRoom()
    {
    }
}
