using UnityEngine;

/// <summary>
/// The random-ship PvP event: the server tells whether it is running and how long it has left;
/// while it is open, PvP matches may be played with a ship drawn at random.
/// </summary>
public class PVPRandomModeController : TSingleton<PVPRandomModeController>
{
    private bool isRandomPlaying;
    private float endTime;

    /// <summary>The server state was read at least once.</summary>
    public bool IsInitialize { get; private set; }

    /// <summary>
    /// remainTime is the milliseconds the event still runs.
    /// </summary>
    public void Init(bool isRandomPlaying, long remainTime)
    {
        this.isRandomPlaying = isRandomPlaying;
        endTime = Time.realtimeSinceStartup + remainTime / 1000f;
        IsInitialize = true;
    }

    public bool IsRandomShipOpening()
    {
        return IsInitialize && isRandomPlaying && Time.realtimeSinceStartup < endTime;
    }
}
