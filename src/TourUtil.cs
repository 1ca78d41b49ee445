using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads typed values out of the dictionaries that the tournament's database nodes are read as;
/// a missing or unreadable value gives the type's empty value.
/// </summary>
public static class TourUtil
{
    public static string TryGetDictString(Dictionary<string, object> dict, string key)
    {
        object value = null;
        if (dict != null)
        {
            dict.TryGetValue(key, out value);
        }
        return value != null ? value.ToString() : string.Empty;
    }

    public static int TryGetDictInt(Dictionary<string, object> dict, string key)
    {
        int ret = 0;
        int.TryParse(TryGetDictString(dict, key), out ret);
        return ret;
    }

    /// <summary>
    /// The value as bytes: a list of numbers (the database's form of an array) byte by byte, or
    /// a string as base64; null when missing or unreadable.
    /// </summary>
    public static byte[] TryGetDictBytes(Dictionary<string, object> dict, string key)
    {
        object value = null;
        if (dict == null || !dict.TryGetValue(key, out value) || value == null)
        {
            return null;
        }
        string text = value as string;
        if (text != null)
        {
            try
            {
                return Convert.FromBase64String(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }
        IList list = value as IList;
        if (list != null)
        {
            byte[] bytes = new byte[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                int b = 0;
                if (list[i] == null || !int.TryParse(list[i].ToString(), out b) || b < 0 || b > 255)
                {
                    return null;
                }
                bytes[i] = (byte)b;
            }
            return bytes;
        }
        return null;
    }
}
