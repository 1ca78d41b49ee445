/*
 * Counts whole seconds of non-PvP play in timebonus and shows them in mesh. In PvP modes Update
 * does nothing and UpdatePvPRemainTime supplies the remaining time instead. matchTime keeps the
 * largest remaining time reported, so PVPPassedTime can return the elapsed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeController : Singleton<TimeController>
{
    public Text mesh;
    public int timebonus=0;
    public float sec = 0f;

    private int matchTime = 0;


    void Update()
    {
        if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
        {
            return;
        }

        // Endless mode does not count while preparing.
        if (GameManager.Instance.endless && !GameManager.Instance.fourPvP && !GameManager.Instance.multiPlayer && !GameManager.Instance.isTournament && GameManager.state == GameManager.State.Preparing)
        {
            return;
        }

        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        sec += Time.deltaTime;
        if (sec >= 1)
        {
            // sec is reset rather than reduced by one, so the overshoot is dropped. With 0.6 s
            // frames, sec goes 0.6, then 1.2, which fires a tick and restarts at 0.
            sec = 0;
            TimeUp();
        }
    }

    void TimeUp()
    {
        timebonus += 1;

        if (mesh == null)
        {
            return;
        }
        UpdateTimeText(timebonus);
    }

    public void UpdatePvPRemainTime(string remainTime)
    {
        // int.Parse throws if the text is not an integer.
        timebonus = int.Parse(remainTime);
        if (matchTime < timebonus)
        {
            matchTime = timebonus;
        }
        UpdateTimeText(remainTime);
    }

    /// <summary>
    /// Remaining times of 180 and then 150 leave matchTime at 180, so this returns 30.
    /// </summary>
    public int PVPPassedTime()
    {
        return matchTime - timebonus;
    }

    private void UpdateTimeText(object value)
    {
        if (mesh != null)
        {
            mesh.text = value.ToString();
        }
    }
}
