using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The players of the PvP room the local player is in, their seats on this screen, and the rules
/// that settle a match where every player plays for themself (1v1, 1v3). PvPGameFlowHandler keeps
/// one for the room; PVPTeamGameFlowHandler is the two-team variant. Players are known by their
/// actor number in the realtime room.
/// </summary>
public class PVPGameFlowController
{
    /// <summary>
    /// What the room master settled: players who lost already, and when the match is over, the
    /// winners.
    /// </summary>
    public class Result
    {
        public List<int> winners = new List<int>();
        public List<int> losers = new List<int>();
        public bool final;
    }

    /// <summary>Actors in the room, in the order they joined.</summary>
    protected readonly List<int> actors = new List<int>();
    protected readonly Dictionary<int, PvPPlayerData> datas = new Dictionary<int, PvPPlayerData>();
    protected readonly Dictionary<int, int> seats = new Dictionary<int, int>();

    public PvPGameConfig Config { get; private set; }
    public int LocalActor { get; private set; }
    /// <summary>Id of the match, the same on every client of the room (set by the master's level data).</summary>
    public long privateKey;
    /// <summary>The local player came back to the room to play the same opponents again.</summary>
    public bool IsReplayWating;
    /// <summary>Players who left the room during the match.</summary>
    public ArrayList DisconnectedPlayer = new ArrayList();

    public void Init(PvPGameConfig config, int localActor)
    {
        Config = config;
        LocalActor = localActor;
        actors.Clear();
        datas.Clear();
        seats.Clear();
        DisconnectedPlayer.Clear();
        privateKey = 0;
        IsReplayWating = false;
        actors.Add(localActor);
        ArrangeSeats();
    }

    public List<int> Actors
    {
        get { return new List<int>(actors); }
    }

    public PvPPlayerData LocalPlayer
    {
        get { return GetData(LocalActor); }
    }

    /// <summary>
    /// One entry a seat of the room (Config.maxPlayer), the local player in seat 0; an empty seat is null.
    /// </summary>
    public PvPPlayerData[] CachedPlayerDatas
    {
        get
        {
            int size = Config != null ? Math.Max(Config.maxPlayer, seats.Count) : seats.Count;
            PvPPlayerData[] list = new PvPPlayerData[size];
            foreach (KeyValuePair<int, PvPPlayerData> pair in datas)
            {
                if (seats.ContainsKey(pair.Key))
                {
                    list[seats[pair.Key]] = pair.Value;
                }
            }
            return list;
        }
    }

    public PvPPlayerData GetData(int actor)
    {
        PvPPlayerData data;
        return datas.TryGetValue(actor, out data) ? data : null;
    }

    public bool HasData(int actor)
    {
        return datas.ContainsKey(actor);
    }

    public void AddActor(int actor)
    {
        if (!actors.Contains(actor))
        {
            actors.Add(actor);
        }
    }

    /// <summary>
    /// Takes the actor out of the room; answers their last data, or null.
    /// </summary>
    public PvPPlayerData RemoveActor(int actor)
    {
        actors.Remove(actor);
        PvPPlayerData data = GetData(actor);
        datas.Remove(actor);
        return data;
    }

    public void SetData(int actor, PvPPlayerData data)
    {
        AddActor(actor);
        if (!seats.ContainsKey(actor))
        {
            ArrangeSeats();
        }
        data.isLocalPlayer = actor == LocalActor;
        data.localPosIndex = seats[actor];
        datas[actor] = data;
    }

    /// <summary>
    /// Gives every actor a seat on this screen: the local player 0, the others from 1 in join order.
    /// </summary>
    public virtual void ArrangeSeats()
    {
        seats.Clear();
        seats[LocalActor] = 0;
        int seat = 1;
        foreach (int actor in actors.OrderBy(a => a))
        {
            if (actor != LocalActor)
            {
                seats[actor] = seat++;
            }
        }
        UpdateSeatIndexes();
    }

    protected void UpdateSeatIndexes()
    {
        foreach (KeyValuePair<int, PvPPlayerData> pair in datas)
        {
            if (seats.ContainsKey(pair.Key))
            {
                pair.Value.localPosIndex = seats[pair.Key];
            }
        }
    }

    public int SeatOf(int actor)
    {
        int seat;
        return seats.TryGetValue(actor, out seat) ? seat : -1;
    }

    public int AverageCP()
    {
        if (datas.Count == 0)
        {
            return 0;
        }
        return (int)datas.Values.Average(d => (long)d.cp);
    }

    /// <summary>
    /// The actor with the best result among those given; the earlier joiner wins a tie.
    /// </summary>
    public int Best(IEnumerable<int> candidates, PvPGameMonoBehaviour rules)
    {
        int best = 0;
        foreach (int actor in candidates.OrderBy(a => a))
        {
            if (best == 0 || rules.IsFirstHigherSecondResult(datas[actor], datas[best]))
            {
                best = actor;
            }
        }
        return best;
    }

    public static bool IsOut(PvPPlayerData data)
    {
        return data.isDefeat || data.life <= 0;
    }

    /// <summary>
    /// Settles the match as far as it can be: targetActor reached the last wave first (0: nobody),
    /// timeOver when the match time ran out. A player who is out and beaten by someone has lost;
    /// the last one standing, or the best one when everyone is out or the time is over, wins.
    /// </summary>
    public virtual Result Settle(PvPGameMonoBehaviour rules, int targetActor, bool timeOver)
    {
        List<int> present = actors.Where(a => datas.ContainsKey(a)).ToList();
        if (present.Count == 0)
        {
            return null;
        }
        if (targetActor != 0 && present.Contains(targetActor))
        {
            return Final(new List<int> { targetActor }, present);
        }
        if (present.Count == 1)
        {
            return Final(present, present);
        }
        int leader = Best(present, rules);
        Func<int, bool> isOut = a => IsOut(datas[a]) || (a != leader && rules.IsLoseSoFarCompareWithLeader(datas[a], datas[leader]));
        List<int> lost = present.Where(a => isOut(a) && present.Any(b => b != a && rules.IsFirstHigherSecondResult(datas[b], datas[a]))).ToList();
        List<int> remaining = present.Except(lost).ToList();
        if (timeOver)
        {
            return Final(new List<int> { leader }, present);
        }
        if (remaining.Count == 1 || remaining.All(isOut))
        {
            return Final(new List<int> { Best(remaining, rules) }, present);
        }
        Result result = new Result();
        result.losers = lost;
        return result;
    }

    protected static Result Final(List<int> winners, List<int> present)
    {
        Result result = new Result();
        result.final = true;
        result.winners = new List<int>(winners);
        result.losers = present.Except(winners).ToList();
        return result;
    }
}
