using System;

/// <summary>
/// The clock of the event on now, from the times the server gave: status 1 before it starts, 2
/// while it runs, 3 after it ends while its shop stays open, 0 when there is none; seconds is
/// what is left of that phase.
/// </summary>
public static class TimeEvent
{
    private static DateTime start;
    private static DateTime end;
    private static DateTime close;

    public static int status
    {
        get
        {
            DateTime now = Singleton<TimeFromToGoogle>.Instance.TimeGoogle();
            if (now < start)
                return 1;
            if (now < end)
                return 2;
            if (now < close)
                return 3;
            return 0;
        }
    }

    public static int seconds
    {
        get
        {
            DateTime now = Singleton<TimeFromToGoogle>.Instance.TimeGoogle();
            switch (status)
            {
                case 1:
                    return (int)(start - now).TotalSeconds;
                case 2:
                    return (int)(end - now).TotalSeconds;
                case 3:
                    return (int)(close - now).TotalSeconds;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// The times are ms since 1970 (UTC), as the server sends them.
    /// </summary>
    public static void Set(long startTime, long endTime, long closeTime)
    {
        start = ItemManager.ConvertTimestampToUTCtime(startTime);
        end = ItemManager.ConvertTimestampToUTCtime(endTime);
        close = ItemManager.ConvertTimestampToUTCtime(closeTime);
    }
}
