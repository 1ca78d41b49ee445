using UnityEngine;

/// <summary>
/// The int save store: each value is kept as its decimal text in a PlayerPrefs string, so the
/// cloud save can copy it as a string (SyncDataUtil) and the tester tools read it back.
/// </summary>
public static class DecodeData
{
    public static int Get(string key, int defaultValue = 0)
    {
        int value;
        return int.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
    }

    public static void Set(string key, int value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
