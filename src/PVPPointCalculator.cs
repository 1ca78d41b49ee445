using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// PvP points: the level a point total is worth, and the points a match moves. A match stakes more
/// points in a higher league and against a stronger opponent; a match with a room code moves none,
/// and a random 1v1 against an opponent already met today moves fewer (the opponents met today are
/// kept in the save).
/// </summary>
public class PVPPointCalculator
{
    /// <summary>
    /// Points where each level starts: level n needs PointDatas[n - 1]; the last entry is the top
    /// season tier.
    /// </summary>
    public static readonly int[] PointDatas = { 0, 100, 200, 350, 500, 700, 900, 1150, 1400, 1700, 2000, 2400, 2800, 3300, 3800, 4500 };

    public const int MAX_LEVEL = 15;
    public const int MIN_POINT = 5;
    public const int MAX_POINT = 60;
    /// <summary>Points difference that moves the stake by one point.</summary>
    public const int POINT_DIFF_STEP = 25;

    private const string KEY_OPPONENTS = "pvpOpponentsToday";

    class OpponentLog
    {
        public string day;
        public Dictionary<string, int> counts = new Dictionary<string, int>();
    }

    /// <summary>
    /// The level of a point total, 1 to MAX_LEVEL.
    /// </summary>
    public static int GetLevelPvP(int pvpPoint)
    {
        int level = 1;
        while (level < MAX_LEVEL && pvpPoint >= PointDatas[level])
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// Records one more match against the opponent today.
    /// </summary>
    public void AddOpponents(string opponentId)
    {
        if (string.IsNullOrEmpty(opponentId))
        {
            return;
        }
        OpponentLog log = LoadLog();
        int count;
        log.counts.TryGetValue(opponentId, out count);
        log.counts[opponentId] = count + 1;
        PlayerPrefs.SetString(KEY_OPPONENTS, JsonConvert.SerializeObject(log));
    }

    /// <summary>
    /// Matches played against the opponent today, the current one included once it started.
    /// </summary>
    public int GetPlayCountThisOpponent(string opponentId)
    {
        int count;
        if (string.IsNullOrEmpty(opponentId) || !LoadLog().counts.TryGetValue(opponentId, out count))
        {
            return 0;
        }
        return count;
    }

    public int GetPVP2WinPoint(bool hasPassword, CPRange cpRange, int ownPoint, string opponentId, int optPoint)
    {
        if (hasPassword)
        {
            return 0;
        }
        return Mathf.Max(MIN_POINT / 2, Stake(cpRange, optPoint - ownPoint) / (1 + GetPlayCountThisOpponent(opponentId)));
    }

    public int GetPVP2LosePoint(bool hasPassword, CPRange cpRange, int ownPoint, string opponentId, int optPoint)
    {
        if (hasPassword)
        {
            return 0;
        }
        return Stake(cpRange, ownPoint - optPoint);
    }

    /// <summary>
    /// Free for all: winning takes half the stake against each opponent, losing costs the stake
    /// against the average opponent.
    /// </summary>
    public int GetPVP4WinPoint(CPRange cpRange, int[] optPoints)
    {
        int ownPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
        int point = 0;
        for (int i = 0; i < optPoints.Length; i++)
        {
            point += Stake(cpRange, optPoints[i] - ownPoint) / 2;
        }
        return point;
    }

    public int GetPVP4LosePoint(CPRange cpRange, int[] optPoints)
    {
        int ownPoint = DecodeData.Get(GAMESTATE.PVP_POINT, 0);
        return Stake(cpRange, ownPoint - Average(optPoints));
    }

    /// <summary>
    /// Two teams: the stake of the team averages, fewer for opponents met today.
    /// </summary>
    public int GetPVP2Vs2WinPoint(CPRange cpRange, int[] ourPoints, string[] opponentIds, int[] optPoints)
    {
        int played = 0;
        for (int i = 0; i < opponentIds.Length; i++)
        {
            played = Mathf.Max(played, GetPlayCountThisOpponent(opponentIds[i]));
        }
        return Stake(cpRange, Average(optPoints) - Average(ourPoints)) / (1 + played);
    }

    public int GetPVP2Vs2LosePoint(CPRange cpRange, int[] ourPoints, string[] opponentIds, int[] optPoints)
    {
        return Stake(cpRange, Average(ourPoints) - Average(optPoints));
    }

    /// <summary>
    /// Points at stake: 15 in the first league, 5 more a league, one more a POINT_DIFF_STEP the
    /// other side is ahead (fewer when behind), within MIN_POINT and MAX_POINT.
    /// </summary>
    private static int Stake(CPRange cpRange, int pointDiff)
    {
        int league = Mathf.Clamp((int)cpRange, (int)CPRange.Range_1, (int)CPRange.Range_6);
        int stake = 15 + 5 * (league - 1) + pointDiff / POINT_DIFF_STEP;
        return Mathf.Clamp(stake, MIN_POINT, MAX_POINT);
    }

    private static int Average(int[] points)
    {
        if (points == null || points.Length == 0)
        {
            return 0;
        }
        long sum = 0;
        for (int i = 0; i < points.Length; i++)
        {
            sum += points[i];
        }
        return (int)(sum / points.Length);
    }

    private static OpponentLog LoadLog()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        OpponentLog log = null;
        string json = PlayerPrefs.GetString(KEY_OPPONENTS, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            log = JsonConvert.DeserializeObject<OpponentLog>(json);
        }
        if (log == null || log.day != today)
        {
            log = new OpponentLog();
            log.day = today;
        }
        return log;
    }
}
