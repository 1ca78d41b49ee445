using System;
using UnityEngine;

/// <summary>
/// The tournament clock: UTC time taken once from the game's network clock and then carried on
/// by the real time since, so that changing the device clock does not move it. It calls OnTick
/// with the time once a second.
/// </summary>
public class AsynDateTime : TSingleton<AsynDateTime>
{
    public event Action<DateTime> OnTick;

    private DateTime syncedTime;
    private float syncedAt;
    private bool isSynced;
    private float tickElapsed;

    public static DateTime Now
    {
        get { return Instance.GetNow(); }
    }

    private DateTime GetNow()
    {
        if (!isSynced)
        {
            Sync();
        }
        return syncedTime.AddSeconds(Time.realtimeSinceStartup - syncedAt);
    }

    private void Sync()
    {
        syncedTime = Singleton<TimeFromToGoogle>.Instance.TimeGoogle();
        syncedAt = Time.realtimeSinceStartup;
        isSynced = true;
    }

    void Update()
    {
        tickElapsed += Time.unscaledDeltaTime;
        if (tickElapsed >= 1f)
        {
            tickElapsed %= 1f;
            if (OnTick != null)
            {
                OnTick(GetNow());
            }
        }
    }
}
