using System.Collections;
using JsonFx.Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Static helpers shared by menus and gameplay; the random helpers share one generator guarded by
/// syncLock.
/// </summary>
public class Util {
    public static readonly object syncLock = new object();
    public static readonly System.Random rand = new System.Random();

    /// <summary>
    /// Polls the request each frame until done, then parses the body as JSON into T; a parse
    /// exception goes to faildCallback with its message, not out to the caller.
    /// </summary>
    public static IEnumerator DownloadTxt<T>(string url, Action<T> successCallback, Action<string> faildCallback) {
        WWW www = new WWW(url);

        while (!www.isDone) {
            yield return null;
        }

        if (www.text != null) {
            try {
                T ret = JsonReader.Deserialize<T>(www.text);

                if (null != successCallback) {
                    successCallback(ret);
                }
            } catch (Exception e) {
                if (null != faildCallback) {
                    faildCallback(e.Message);
                }
            }
        } else {
            if (null != faildCallback) {
                faildCallback(www.error);
            }
        }
    }

    public static void ShowIndicator() {
        Handheld.StartActivityIndicator();
    }

    /// <summary>
    /// Copies element by element; a null array throws.
    /// </summary>
    public static List<T> ArrayToList<T>(T[] _arrays) {
        List<T> ltReturn = new List<T>();
        for (int i = 0; i < _arrays.Length; i++) {
            ltReturn.Add(_arrays[i]);
        }

        return ltReturn;
    }

    public static T[] ListToArrays<T>(List<T> _list) {
        T[] arrReturn = new T[_list.Count];
        for (int i = 0; i < _list.Count; i++) {
            arrReturn[i] = _list[i];
        }

        return arrReturn;
    }

    #region IEnumerator
    public static IEnumerator IDelayForSecond(float second, Action callback) {
        yield return new WaitForSeconds(second);

        if (null != callback) {
            callback();
        }

        yield return null;
    }

    /// <summary>
    /// This overload waits but never invokes its callback, whatever is passed.
    /// </summary>
    public static IEnumerator IDelayForSecond(float second, Action<GameObject[], int> callback) {
        yield return new WaitForSeconds(second);

        if (null != callback) {
        }

        yield return null;
    }
    #endregion

    #region Random ints with sync lock
    /// <summary>
    /// Get random int with top lock
    /// </summary>
    /// <param name="min">range min value</param>
    /// <param name="max">range max value</param>
    /// <returns>random int from lock range</returns>
    public static int RandomSyncLockInt(int min, int max) {
        lock (syncLock) {
            // Next excludes its upper bound, so max + 1 makes max itself reachable: (1, 3) yields
            // 1, 2 or 3.
            return rand.Next(min, max + 1);
        }
    }

    /// <summary>
    /// Get random value from data pool
    /// </summary>
    /// <param name="datas">datas pool</param>
    /// <returns>a random data from top lock</returns>
    public static int RandomSyncLockData(int[] datas) {
        lock (syncLock) {
            // An empty pool throws, since Next(0, 0) returns 0 and index 0 is out of range.
            return datas[rand.Next(0, datas.Length)];
        }
    }

    /// <summary>
    /// Ramdom float with lock
    /// </summary>
    /// <param name="min">min value range</param>
    /// <param name="max">max value range</param>
    /// <returns>random float in lock range</returns>
    public static float RandomSyncLockFloat(float min, float max) {
        lock (syncLock) {
            // A uniform fraction of the span is added to min, so the result stays within min to max.
            return min + (float)rand.NextDouble() * (max - min);
        }
    }
    #endregion

    #region Dictionary

    /// <summary>
    /// A missing key or null value returns an empty string rather than null.
    /// </summary>
    public static string TryGetDictString(Dictionary<string, object> dict, string key) {
        object value = null;

        dict.TryGetValue(key, out value);

        if (null != value) {
            return value.ToString();
        }

        return string.Empty;
    }

    public static float TryGetDictFloat(Dictionary<string, object> dict, string key) {
        object value = null;
        dict.TryGetValue(key, out value);
        float ret = 0;
        if (null != value) {
            // Unparsable text leaves ret at 0, so a failure cannot be told apart from a real zero.
            float.TryParse(value.ToString(), out ret);
        }
        return ret;
    }

    /// <summary>
    /// List float in dic
    /// </summary>
    public static float[] TryGetDictFloats(Dictionary<string, object> dict, string key) {
        object value = null;
        dict.TryGetValue(key, out value);
        float[] listValue = null;
        if (null != value) {
            System.Collections.IEnumerable list = value as System.Collections.IEnumerable;

            if (null != list) {
                int index = 0;
                // The sequence is walked twice, first to size the array and then to fill it, so it
                // must give the same items both times.
                foreach (object t in list) {
                    index++;
                }
                listValue = new float[index];
                index = 0;
                foreach (object t in list) {
                    // Unlike the single-value helpers, a bad element throws here instead of
                    // falling back to 0.
                    listValue[index] = float.Parse(t.ToString());
                    index++;
                }
            }
        }

        // Null when the key is missing or the value is not enumerable.
        return listValue;
    }

    /// <summary>
    /// Get Int value from dictionaty with key
    /// </summary>
    /// <param name="dict">dictionaty</param>
    /// <param name="key">key</param>
    /// <returns>int value will return (0 if having error)</returns>
    public static int TryGetDictInt(Dictionary<string, object> dict, string key) {
        object value = null;
        dict.TryGetValue(key, out value);
        int ret = 0;

        if (null != value) {
            int.TryParse(value.ToString(), out ret);
        }

        return ret;
    }

    public static Dictionary<string, object> TryGetDictByDict(Dictionary<string, object> topUser, string key) {
        // The indexer throws on a missing key; a value of another type returns null.
        object value = topUser[key];

        return value as Dictionary<string, object>;
    }
    #endregion
}
