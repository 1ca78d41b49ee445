/*
 * Runs a countdown in one of two modes and reports the remaining time as "HH:MM:SS" strings
 * through delegates. StartCountDown aims at an absolute time and is driven by OnSyncTick, which is
 * attached to AsynDateTime.Instance.OnTick while the component is enabled. StartCountdown counts a
 * duration down with its own one-second coroutine, ITimeTick, and reports through the "Old"
 * callbacks. Both modes share the private enabled flag, so StopCount pauses whichever one is
 * running, and the static Format helpers are also used by other classes.
 */
using System;
using System.Collections;
using UnityEngine;

public class CountDownClock : MonoBehaviour
{
    /// <summary>
    /// Callbacks for the target-time mode, set by StartCountDown.
    /// </summary>
    public TimeTickEvent onTickCallback;
    public TimeOutEvent onTimeOutCallback;
    /// <summary>
    /// Callbacks for the duration mode, set by StartCountdown; OnSyncTick also calls the tick one
    /// whenever it is set.
    /// </summary>
    public TimeTickEvent onTickCallbackOld;
    public TimeOutEvent onTimeOutCallbackOld;

    /// <summary>
    /// Shared run flag: OnSyncTick and ITimeTick do nothing while it is false.
    /// </summary>
    private bool enabled;
    /// <summary>
    /// Origin for the duration mode. A duration is stored as this origin plus a span, so
    /// countDown.Hour, Minute and Second read back the remaining time, and reaching or passing the
    /// origin means time is up.
    /// </summary>
    private DateTime zeroCountDown = new DateTime(2000, 1, 1, 0, 0, 0, 0);
    private DateTime countDown;
    private DateTime toTime;
    private TimeSpan tickSpan = new TimeSpan(0, 0, 0, 1); // 1 second tick span
    private Coroutine mITimeTick = null; // coroutine use for counter, time handling

    private void Awake()
    {

    }

    /// <summary>
    /// With dontDestroy true, the new "[CountDownClock]" object survives scene loads.
    /// </summary>
    public static CountDownClock CreateClockInstance( bool dontDestroy)
    {
        GameObject go = new GameObject("[CountDownClock]");
        if (dontDestroy)
        {
            DontDestroyOnLoad(go);
        }
        return go.AddComponent<CountDownClock>();
    }
    void OnEnable()
    {
        // The handler is attached here and detached in OnDisable, so it is on the event only while
        // the component is active.
        AsynDateTime.Instance.OnTick += OnSyncTick;
    }
    void OnDisable()
    {
        AsynDateTime.Instance.OnTick -= OnSyncTick;
    }
    /// <summary>
    /// Target-time mode. Any running duration coroutine is stopped, so only OnSyncTick reports
    /// afterwards.
    /// </summary>
    public void StartCountDown(DateTime ToTime, TimeTickEvent onTickCallback, TimeOutEvent onTimeOutCallback)
    {
        toTime = ToTime;
        this.onTickCallback = onTickCallback;
        this.onTimeOutCallback = onTimeOutCallback;
        if (mITimeTick != null)
        {
            StopCoroutine(mITimeTick);
            mITimeTick = null;
        }
        enabled = true;
    }
    /// <summary>
    /// Duration mode, with the hour expected below 24 because only Hour, Minute and Second are read
    /// back. For (0, 1, 30), countDown becomes origin plus 00:01:30 and UpdateClock reports
    /// "00:01:30" at once.
    /// </summary>
    public void StartCountdown(int hour, int minute, int second, TimeTickEvent onTickCallback, TimeOutEvent onTimeOutCallback)
    {
        TimeSpan timeToSpan = new TimeSpan(0, hour, minute, second);
        countDown = zeroCountDown;
        countDown = countDown + timeToSpan;
        this.onTickCallbackOld = onTickCallback;
        this.onTimeOutCallbackOld = onTimeOutCallback;
        UpdateClock();
        if (mITimeTick != null)
        {
            StopCoroutine(mITimeTick);
        }
        // StartCoroutine runs ITimeTick up to its first yield right away, before enabled is set
        // below, so that first pass sees the flag's previous value.
        mITimeTick = StartCoroutine(ITimeTick());
        enabled = true;
    }

    public void OnSyncTick(DateTime now)
    {
        if (enabled)
        {
            // A result of 0 or less means the target has not passed, and 0 or more means it has;
            // at the exact target time both branches run, so the tick reports "00:00:00" and then
            // the timeout fires.
            int result = DateTime.Compare(now, toTime);
            if (result <= 0)
            {
                TimeSpan ts = toTime - now;
                // ts.Hours is the span's hours component, so whole days are not added. Example:
                // toTime 12:00:05 and now 12:00:03 give "00:00:02".
                string st = FormatTime(ts.Hours, ts.Minutes, ts.Seconds);
                if (onTickCallback != null)
                {
                    onTickCallback(st);
                }
                if (onTickCallbackOld != null)
                {
                    onTickCallbackOld(st);
                }

            }
            if (result >= 0)
            {
                if (onTimeOutCallback != null)
                {
                    // The flag is cleared only when a timeout callback is assigned; without one,
                    // this branch is reached again on every later tick.
                    enabled = false;
                    onTimeOutCallback();
                }
                
            }
        }
    }
    /// <summary>
    /// While enabled, each pass takes one second off, reports, checks the origin and then waits a
    /// second. While disabled it polls once per frame, so a restart resumes without a new
    /// coroutine.
    /// </summary>
    IEnumerator ITimeTick()
    {
        while (true)
        {
            if (enabled)
            {
                countDown -= tickSpan;
                UpdateClock();
                // From 00:00:02, the passes report "00:00:01" and then "00:00:00", which is not
                // above the origin, so the flag clears and the timeout fires once.
                if (DateTime.Compare(countDown, zeroCountDown) <= 0)
                {
                    enabled = false;
                    if (onTimeOutCallbackOld != null)
                    {
                        onTimeOutCallbackOld();
                    }
                }
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void StopCount()
    {
        enabled = false;
    }
    /// <summary>
    /// Puts the duration back at the origin without calling any callback or changing the run flag.
    /// </summary>
    public void ResetCountDown()
    {
        TimeSpan zeroTime = new TimeSpan(0, 0, 0, 0);
        countDown = zeroCountDown;
        countDown = countDown + zeroTime;
    }
    private void UpdateClock()
    {
        if (onTickCallbackOld != null)
        {
            onTickCallbackOld(CountDownClock.FormatTime(countDown.Hour, countDown.Minute, countDown.Second));
        }
    }

    /// <summary>
    /// A field below 10 gets a leading zero: (9, 5) gives "09:05" and (12, 30) gives "12:30";
    /// values of 100 or more print in full.
    /// </summary>
    static public string FormatHourTime(int hours, int minutes)
    {
        string ret = (hours >= 10 ? string.Empty + hours : "0" + hours) +
                (minutes >= 10 ? ":" + minutes : ":0" + minutes);
        return ret;  
    }
    static public string FormatTime(int minutes, int seconds)
    {
        return (minutes >= 10 ? string.Empty + minutes : "0" + minutes) +
                    (seconds >= 10 ? ":" + seconds : ":0" + seconds);
    }
    /// <summary>
    /// (1, 5, 30) gives "01:05:30".
    /// </summary>
    static public string FormatTime(int hours, int minutes, int seconds)
    {
        return (hours >= 10 ? string.Empty + hours : "0" + hours) +
                (minutes >= 10 ? ":" + minutes : ":0" + minutes) +
                (seconds >= 10 ? ":" + seconds : ":0" + seconds);
    }
}
