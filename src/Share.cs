using UnityEngine;

/// <summary>
/// Shares a text with the screen through the device's share sheet. The editor and this build
/// have no share sheet: the text is written to the log instead.
/// </summary>
public class Share : Singleton<Share>
{
    public void ShareScreenshotWithText(string text)
    {
        Debug.Log("Share: " + text);
    }
}
