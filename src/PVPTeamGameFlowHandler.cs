using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The rules of a two-against-two match: the first two players of the room against the last two.
/// The local team sits in seats 0 and 1, the other team in 2 and 3; a team's result is the sum of
/// its players' waves.
/// </summary>
public class PVPTeamGameFlowHandler : PVPGameFlowController
{
    /// <summary>
    /// Seats by team: the room's players in join order, two a team; the local player 0, their
    /// teammate 1, the opponents 2 and 3.
    /// </summary>
    public override void ArrangeSeats()
    {
        List<int> ordered = actors.OrderBy(a => a).ToList();
        int localTeam = ordered.IndexOf(LocalActor) / 2;
        seats.Clear();
        seats[LocalActor] = 0;
        int mate = 1;
        int opponent = 2;
        for (int i = 0; i < ordered.Count; i++)
        {
            if (ordered[i] == LocalActor)
            {
                continue;
            }
            if (i / 2 == localTeam)
            {
                seats[ordered[i]] = mate++;
            }
            else
            {
                seats[ordered[i]] = opponent++;
            }
        }
        UpdateSeatIndexes();
    }

    bool IsMyTeam(int actor)
    {
        int seat = SeatOf(actor);
        return seat == 0 || seat == 1;
    }

    public int GetMyTeamAWave()
    {
        return datas.Where(p => IsMyTeam(p.Key)).Sum(p => p.Value.wave);
    }

    public int GetTeamOptWave()
    {
        return datas.Where(p => !IsMyTeam(p.Key)).Sum(p => p.Value.wave);
    }

    PvPPlayerData TeamResult(List<int> team)
    {
        PvPPlayerData result = new PvPPlayerData();
        foreach (int actor in team)
        {
            result.wave += datas[actor].wave;
            result.waveTime += datas[actor].waveTime;
            result.life += IsOut(datas[actor]) ? 0 : datas[actor].life;
            if (datas[actor].matchTime > result.matchTime)
            {
                result.matchTime = datas[actor].matchTime;
            }
        }
        result.isDefeat = result.life <= 0;
        return result;
    }

    /// <summary>
    /// A team whose players are all out and that is behind, or far behind, loses; when both teams
    /// are out or the time is over the team ahead wins (the team of the first joiner on a tie).
    /// </summary>
    public override Result Settle(PvPGameMonoBehaviour rules, int targetActor, bool timeOver)
    {
        List<int> present = actors.Where(a => datas.ContainsKey(a)).ToList();
        List<int> teamA = present.Where(IsMyTeam).ToList();
        List<int> teamB = present.Where(a => !IsMyTeam(a)).ToList();
        if (present.Count == 0)
        {
            return null;
        }
        if (targetActor != 0 && present.Contains(targetActor))
        {
            return Final(IsMyTeam(targetActor) ? teamA : teamB, present);
        }
        if (teamA.Count == 0 || teamB.Count == 0)
        {
            return Final(teamA.Count == 0 ? teamB : teamA, present);
        }
        PvPPlayerData a = TeamResult(teamA);
        PvPPlayerData b = TeamResult(teamB);
        bool aHigher = rules.IsFirstHigherSecondResult(a, b);
        bool bHigher = rules.IsFirstHigherSecondResult(b, a);
        if ((a.isDefeat && bHigher) || rules.IsLoseSoFarCompareWithLeader(a, b))
        {
            return Final(teamB, present);
        }
        if ((b.isDefeat && aHigher) || rules.IsLoseSoFarCompareWithLeader(b, a))
        {
            return Final(teamA, present);
        }
        if (timeOver || (a.isDefeat && b.isDefeat))
        {
            if (aHigher)
            {
                return Final(teamA, present);
            }
            if (bHigher)
            {
                return Final(teamB, present);
            }
            return Final(teamA.Contains(present.Min()) ? teamA : teamB, present);
        }
        return null;
    }
}
