// Stand-in for the Android local notifications plugin (LocalNotification): there is no notification
// tray here; a notification sent is only kept in the list of pending ones until they are cleared.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public class Pending
    {
        public int id;
        public TimeSpan delay;
        public string title;
        public string message;
    }

    /// <summary>The notifications sent and not cleared (stand-in only).</summary>
    public static readonly List<Pending> Scheduled = new List<Pending>();

    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        Scheduled.Add(new Pending { id = id, delay = delay, title = title, message = message });
    }

    public static void ClearNotifications() { Scheduled.Clear(); }
}
