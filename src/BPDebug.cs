using UnityEngine;

/// <summary>
/// The game's debug log: a message goes to the Unity log, as an error when the caller asks.
/// </summary>
public static class BPDebug
{
    public static void LogMessage(string message, bool isError = false)
    {
        if (isError)
        {
            Debug.LogError(message);
        }
        else
        {
            Debug.Log(message);
        }
    }
}
