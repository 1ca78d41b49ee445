/*
 * Start, reward and end times of one tournament slot as "HH:MM:SS" strings, plus conversions
 * between such strings and second counts.
 */
using System;
using UnityEngine;
public class TournamentTimeInfo
{
    public string start;
    public string reward;
    public string end;

    /// <summary>
    /// The arguments are in the order start, reward, end.
    /// </summary>
    public static TournamentTimeInfo Parse(string start, string reward, string end)
    {
        TournamentTimeInfo block = new TournamentTimeInfo();
        block.start = start;
        block.end = end;
        block.reward = reward;
        return block;
    }
    /// <summary>
    /// Slots follow back to back. With startTime 10:00:00 and playDur 20, rewardDur 5 and waitDur
    /// 5, slot 0 is 10:00:00 / 10:20:00 / 10:25:00 and slot 1 is 10:30:00 / 10:50:00 / 10:55:00.
    /// Only the time of day is kept in the strings.
    /// </summary>
    public static TournamentTimeInfo[] ParseList(TournamentConfig tc)
    {
        if (tc.numTour > 0)
        {
            TournamentTimeInfo[] tournamentTimes = new TournamentTimeInfo[tc.numTour];
            DateTime start = DateTimeUtils.ConvertToFullDateTime(tc.date, tc.startTime);
            for (int i = 0; i < tournamentTimes.Length; i++)
            {
                tournamentTimes[i] = new TournamentTimeInfo();
                tournamentTimes[i].start = DateTimeUtils.ConvertOnlyTimeToString(start);
                start += new TimeSpan(0, tc.playDur, 0);
                tournamentTimes[i].reward = DateTimeUtils.ConvertOnlyTimeToString(start);
                start += new TimeSpan(0, tc.rewardDur, 0);
                tournamentTimes[i].end = DateTimeUtils.ConvertOnlyTimeToString(start);
                start += new TimeSpan(0, tc.waitDur, 0);
            }
            return tournamentTimes;
        }
        // numTour of 0 or less returns null, not an empty array.
        return null;
    }
    public static string ConvertTimeToString(long totalSecs)
    {
        // 3725 gives "01:02:05"; only the span's hours component is used, so whole days from 86400
        // seconds up are dropped.
        TimeSpan time = TimeSpan.FromSeconds(totalSecs);
        return CountDownClock.FormatTime(time.Hours, time.Minutes, time.Seconds);
    }

    public static long ConvertStringTimeToLong(string time)
    {
        string[] nums = time.Split(':');
        // Inverse of ConvertTimeToString: "01:02:05" gives 3725. Fewer than three parts throw.
        return int.Parse(nums[0]) * 3600 + int.Parse(nums[1]) * 60 + int.Parse(nums[2]);
    }
}
