/*
 * Settings for one tournament day, read from a dictionary with TourUtil helpers. As
 * TournamentTimeInfo.ParseList uses them, date is "year/month/day", startTime is
 * "hour:minute:second", playDur, rewardDur and waitDur are minutes, and numTour is the number of
 * slots.
 */
using System.Collections.Generic;

public class TournamentConfig
{
    public byte[] level;
    public string date;
    public string bonusType;
    public int numTour;
    public string startTime;
    public int req;
    public int playDur;
    public int rewardDur;
    public int waitDur;

    public static TournamentConfig Parse(Dictionary<string, object> dict)
    {
        TournamentConfig tc = new TournamentConfig();
        tc.date = TourUtil.TryGetDictString(dict, "date");
        tc.bonusType = TourUtil.TryGetDictString(dict, "bonusType");
        tc.level = TourUtil.TryGetDictBytes(dict, "level");
        tc.numTour = TourUtil.TryGetDictInt(dict, "numTour");
        tc.playDur = TourUtil.TryGetDictInt(dict, "playDur");
		tc.req = TourUtil.TryGetDictInt(dict, "req");
        tc.rewardDur = TourUtil.TryGetDictInt(dict, "rewardDur");
        tc.startTime = TourUtil.TryGetDictString(dict, "startTime");
        tc.waitDur = TourUtil.TryGetDictInt(dict, "waitDur");
        return tc;
    }
}
