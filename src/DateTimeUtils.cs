/*
 * Static helpers that convert between "H:M:S" or "Y/M/D" strings, second counts and DateTime
 * values, and do time arithmetic field by field. Parts are read with float.Parse or int.Parse, so
 * a malformed part throws. TournamentTimeInfo builds its schedule strings with
 * ConvertToFullDateTime and ConvertOnlyTimeToString.
 */
using System;

public class DateTimeUtils
{
    /// <summary>
    /// Three parts are hours, minutes and seconds, and two parts are hours and minutes. "1:30:15"
    /// gives 5415 and "2:30" gives 9000; any other part count, including a string with no colon,
    /// gives 0.
    /// </summary>
    public static float ConvertTimeDuration(string time)
    {
        string[] strParts = time.Split(':');
        if (strParts.Length == 3)
        {
            return float.Parse(strParts[0]) * 3600 + float.Parse(strParts[1]) * 60 + float.Parse(strParts[2]);
        }
        else if (strParts.Length == 2)
        {
            return float.Parse(strParts[0]) * 3600 + float.Parse(strParts[1]) * 60;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Only the time-of-day fields are compared, with borrowing. For now 10:50:40 and next
    /// 12:10:20: seconds -20 become 40 and borrow a minute, minutes -41 become 19 and borrow an
    /// hour, and hours end at 1, giving [1, 19, 40]. Negative hours are clamped to 0, while minutes
    /// and seconds keep their values.
    /// </summary>
    public static int[] CalculateRemainTime(DateTime now, DateTime nextTime)
    {
        int diffSeconds = nextTime.Second - now.Second;
        int diffMinutes = 0;
        int diffHours = 0;
        if (diffSeconds < 0)
        {
            diffSeconds = 60 + diffSeconds;
            diffMinutes--;
        }
        diffMinutes += nextTime.Minute - now.Minute;
        if (diffMinutes < 0)
        {
            diffMinutes = 60 + diffMinutes;
            diffHours--;
        }
        diffHours += nextTime.Hour - now.Hour;
        if (diffHours < 0)
        {
            diffHours = 0;
        }
        return new int[] { diffHours, diffMinutes, diffSeconds };
    }
    /// <summary>
    /// Expects "year/month/day" and "hour:minute:second", and marks the result as UTC. Too few
    /// parts throw on indexing, and out-of-range values throw from the DateTime constructor.
    /// </summary>
    public static DateTime ConvertToFullDateTime(string dateStr, string timeStr)
    {
        string[] strDateParts = dateStr.Split('/');
        string[] strTimeParts = timeStr.Split(':');
        return new DateTime(int.Parse(strDateParts[0]), int.Parse(strDateParts[1]), int.Parse(strDateParts[2]),
            int.Parse(strTimeParts[0]), int.Parse(strTimeParts[1]), int.Parse(strTimeParts[2]),0,DateTimeKind.Utc);
    }
    public static string ConvertOnlyDateString(DateTime dateTime)
    {
        return string.Format("{0}/{1}/{2}", dateTime.Year, CheckAddZero(dateTime.Month), CheckAddZero(dateTime.Day));
    }

    public static string ConvertOnlyTimeToString(DateTime dateTime)
    {
        return string.Format("{0}:{1}:{2}", CheckAddZero(dateTime.Hour), CheckAddZero(dateTime.Minute), CheckAddZero(dateTime.Second));
    }

    public static string CheckAddZero(int number)
    {
        // 7 gives "07" and 12 gives "12".
        return number >= 10 ? string.Format("{0}", number) : string.Format("0{0}", number);
    }
    /// <summary>
    /// Each field carries at most once and the hour is not wrapped at 24. Example: 10:50:40 plus
    /// (1, 15, 30) gives seconds 70 → 10 with a minute carried, then minutes 66 → 6 with an hour
    /// carried, producing "12:06:10".
    /// </summary>
    public static string ConvertOnlyTimeToStringAfter(DateTime dateTime, int afterHours, int afterMinutes, int afterSeconds)
    {
        int newHour = dateTime.Hour + afterHours;
        int newMinutes = dateTime.Minute + afterMinutes;
        int newSeconds = dateTime.Second + afterSeconds;
        if(newSeconds > 59)
        {
            newSeconds -= 60;
            newMinutes++;
        }
        if(newMinutes > 59)
        {
            newMinutes -= 60;
            newHour++;
        }
        return string.Format("{0}:{1}:{2}", CheckAddZero(newHour), CheckAddZero(newMinutes), CheckAddZero(newSeconds));
    }

    /// <summary>
    /// Returns now together with the midnight that starts the next day, rolling over the month and
    /// year when needed. The test passes whenever Hour is above 0; at hour 0 the second element is
    /// midnight of now's own date.
    /// </summary>
    public static DateTime[] Next24hHourDateTimeFromNow(DateTime now)
    {
        int day = now.Day;
        int month = now.Month;
        int year = now.Year;
        if ((now.Hour + 24) > 24)
        {
            day++;
            if (day > DateTime.DaysInMonth(now.Year, now.Month))
            {
                day = 1;
                month++;
                if (month > 12)
                {
                    month = 1;
                    year++;
                }
            }
        }
        return new DateTime[] { now, new DateTime(year, month, day)};
    }
    static public string FormatTime(int hours, int minutes, int seconds)
    {
        return (hours >= 10 ? string.Empty + hours : "0" + hours) +
                (minutes >= 10 ? ":" + minutes : ":0" + minutes) +
                (seconds >= 10 ? ":" + seconds : ":0" + seconds);
    }
}
