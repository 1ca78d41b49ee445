using UnityEngine;

/// <summary>
/// Helpers of the data synced with the servers.
/// </summary>
public static class SyncUtils
{
    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
