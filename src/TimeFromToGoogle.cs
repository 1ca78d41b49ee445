using System;
using UnityEngine;

/// <summary>
/// The game's clock. It stands for the network time; here it is the machine's clock. Time stamps
/// are kept in PlayerPrefs as DateTime.ToBinary text.
/// </summary>
public class TimeFromToGoogle : Singleton<TimeFromToGoogle>
{
    public DateTime Now()
    {
        return DateTime.Now;
    }

    public DateTime UtcNow()
    {
        return DateTime.UtcNow;
    }

    public DateTime TimeGoogle()
    {
        return DateTime.UtcNow;
    }

    public void WriteTimeStamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    public DateTime ReadTimeStamp(string key, DateTime defaultTime)
    {
        long binary;
        return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out binary) ? DateTime.FromBinary(binary) : defaultTime;
    }
}
