/*
 * Shows or hides a notification marker every frame. It is shown when the normal or epic chest
 * cooldown has ended and the player holds that chest, or when a free spin is due or
 * "ClaimVideoNew" is 0. Cooldown end times are stored in PlayerPrefs as DateTime.ToBinary strings
 * and compared with Singleton<TimeFromToGoogle>.Instance.Now().
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeDelaySpin : MonoBehaviour
{
    public Text txtCountdown;
    public GameObject noti;
    DateTime _S_time_remaing_NormalChest;
    DateTime _S_time_remaing_EpicChest;

    private TimeSpan countDownNormal;
    private TimeSpan countDownEpic;

    private void Update()
    {
        // A missing key returns the current time as the default, so the remaining time is about
        // zero and the chest counts as ready.
        _S_time_remaing_NormalChest = ReadTimestamp("CountDownNormalChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownNormal = _S_time_remaing_NormalChest - (Singleton<TimeFromToGoogle>.Instance.Now());
        _S_time_remaing_EpicChest = ReadTimestamp("CountDownEpicChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownEpic = _S_time_remaing_EpicChest - (Singleton<TimeFromToGoogle>.Instance.Now());

        // PlayerPrefs.GetInt returns 0 for a missing key, so an unset "ClaimVideoNew" also shows
        // the marker.
        if ((countDownNormal.TotalSeconds <= 0 && ItemManager.Instance.GetNormalChest() > 0)
            || (countDownEpic.TotalSeconds <= 0 && ItemManager.Instance.GetEpicChest() > 0)
            ||
            (ItemManager.Instance.secFreeSpin <= 0 || PlayerPrefs.GetInt("ClaimVideoNew") == 0)
            )
        {
            noti.SetActive(true);
        }
        else
        {
            noti.SetActive(false);
        }
    }

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
       
        // Convert.ToInt64 throws if the stored text is not a number.
        Int64 startTimestamp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (startTimestamp == 0)
            return defaultValue;
        return DateTime.FromBinary(startTimestamp);
    }

    private void WriteTimestamp(string key, DateTime time)
    {
        // ToBinary keeps the DateTime's Kind, and ReadTimestamp restores it with FromBinary.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
