// Stand-in for the Android local notifications plugin (LocalNotification): there is no notification
// tray here and nothing posts to one, so there is nothing to clear.
public static class LocalNotification
{
    public static void ClearNotifications() { }
}
