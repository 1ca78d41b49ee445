/*
 * StartFly stores one path entry's settings, stops any running moves and starts Fly, which walks
 * the enemy from wherever it stands through the path points, records the end point as home and
 * sets arrived. Fly then starts the after-arrival moves as coroutines; each clears arrived while
 * it moves the enemy and sets it again once back in place, and Update homes, sways or flinches
 * only while arrived is set. IsHeld (a dive's isHold or a frost freeze) pauses path steps, MoveTo,
 * circling and the endless dive without advancing their timers. Swaps reach other enemies through
 * the shared GAMESTATE.listSwappEne and the static swapPlaces table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves an enemy of a wave along the path of its data entry (EnemyFlyObject): in along the path
/// points, straight or curved, once or looping; then the moves the entry turns on once it has
/// arrived (jump or home in on the ship, squid bursts, circling, a second path, place swaps,
/// teleports, and the endless-mode dive).
/// </summary>
public class EnemyFly : MonoBehaviour
{
    /// <summary>
    /// Set while the enemy moves by itself (a dive attack); the path waits meanwhile.
    /// </summary>
    public bool isHold;

    private Transform mTrans;
    private Vector3[] paths;
    private bool loopPath;
    private bool isCuver;
    private float durationMove;
    private bool hitTofly;
    private float durationHit;
    private bool jumpToChar;
    private float delayJump;
    private bool moveToChar;
    private float durationMoveToChar;
    private bool newType;
    private bool isSquidMove;
    private float timeDelayMoveSquid;
    private float durationSquidMove;
    private float durationBetweentSquidMove;
    private bool isMoveRound;
    private bool isLoopMoveAroud;
    private float delayStartMoveAround;
    private float delayNextMoveAround;
    private float nextSwad;
    private bool isSwapped;
    private bool isMoveType2;
    private float durationNextPointV2;
    private float durationTransit;
    private float durationMove2;
    private float speedMove2;
    private Vector3[] pathsV2;
    private int isNewApear;
    private bool isSwappedEnemy;
    private float durationSwap;
    private int totalPointSwapp;
    private int[] pathsPointSwap;
    private int idSwapp;
    private bool isTeleEnemy;
    private float timeBetwenMove;
    private float durationMoveTele;
    private float flyEndless;
    private float timedelayMoveEndless;

    /// <summary>
    /// The Time.time until which a frost freeze holds the enemy; Freeze only ever moves it later.
    /// </summary>
    private float frozenUntil;
    /// <summary>
    /// The place the enemy returns to after each move: the end of its first path, later changed by
    /// swaps, swap events and teleports.
    /// </summary>
    private Vector3 home;
    /// <summary>
    /// True while the enemy rests at home: Update acts only then, OnHit flinches only then, and
    /// SwapLoop picks only arrived partners.
    /// </summary>
    private bool arrived;
    /// <summary>
    /// Seconds left of the current flinch, counted down in Update.
    /// </summary>
    private float hitTime;
    /// <summary>
    /// Static, so shared by every EnemyFly: maps each idSwapp to the place that enemy recorded at
    /// the last "SwappedEnemy" event; an entry stays until the same id records again.
    /// </summary>
    private static readonly Dictionary<int, Vector3> swapPlaces = new Dictionary<int, Vector3>();

    private void Awake()
    {
        mTrans = transform;
    }

    /// <summary>
    /// A pooled enemy must stop its coroutines and leave the swap list and the event here, or a
    /// despawned enemy could still be picked as a swap partner or answer the next event.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        GAMESTATE.listSwappEne.Remove(this);
        EventManager.StopListening("SwappedEnemy", OnSwappedEnemy);
        isHold = false;
        arrived = false;
    }

    /// <summary>
    /// Starts the moves of one path entry; see EnemyFlyObject for the meaning of each value.
    /// </summary>
    public void StartFly(Vector3[] paths, bool loopPath, bool isCuver, float durationMove, bool hitTofly, float durationHit,
        bool jumpToChar, float delayJump, bool moveToChar, float durationMoveToChar, bool newType, float delayTimeStart,
        bool isSquidMove, float timeDelayMoveSquid, float durationSquidMove, float durationBetweentSquidMove,
        bool isMoveRound, bool isLoopMoveAroud, float delayStartMoveAround, float delayNextMoveAround,
        float nextSwad, bool isSwapped, bool isMoveType2, float durationNextPointV2, float durationTransit,
        float durationMove2, float speedMove2, Vector3[] pathsV2, int isNewApear, bool isSwappedEnemy,
        float durationSwap, int totalPointSwapp, int[] pathsPointSwap, int idSwapp, bool isTeleEnemy,
        float timeBetwenMove, float durationMoveTele, float flyEndless, float timedelayMoveEndless)
    {
        // A null path becomes empty so the Length checks in Fly hold; the enemy then arrives at
        // once where it stands.
        this.paths = paths ?? new Vector3[0];
        this.loopPath = loopPath;
        this.isCuver = isCuver;
        this.durationMove = durationMove;
        this.hitTofly = hitTofly;
        this.durationHit = durationHit;
        this.jumpToChar = jumpToChar;
        this.delayJump = delayJump;
        this.moveToChar = moveToChar;
        this.durationMoveToChar = durationMoveToChar;
        this.newType = newType;
        this.isSquidMove = isSquidMove;
        this.timeDelayMoveSquid = timeDelayMoveSquid;
        this.durationSquidMove = durationSquidMove;
        this.durationBetweentSquidMove = durationBetweentSquidMove;
        this.isMoveRound = isMoveRound;
        this.isLoopMoveAroud = isLoopMoveAroud;
        this.delayStartMoveAround = delayStartMoveAround;
        this.delayNextMoveAround = delayNextMoveAround;
        this.nextSwad = nextSwad;
        this.isSwapped = isSwapped;
        this.isMoveType2 = isMoveType2;
        this.durationNextPointV2 = durationNextPointV2;
        this.durationTransit = durationTransit;
        this.durationMove2 = durationMove2;
        this.speedMove2 = speedMove2;
        this.pathsV2 = pathsV2;
        this.isNewApear = isNewApear;
        this.isSwappedEnemy = isSwappedEnemy;
        this.durationSwap = durationSwap;
        this.pathsPointSwap = pathsPointSwap;
        this.totalPointSwapp = totalPointSwapp;
        this.idSwapp = idSwapp;
        this.isTeleEnemy = isTeleEnemy;
        this.timeBetwenMove = timeBetwenMove;
        this.durationMoveTele = durationMoveTele;
        this.flyEndless = flyEndless;
        this.timedelayMoveEndless = timedelayMoveEndless;

        // StartFly can run again on a reused enemy; stopping first keeps the old moves from
        // running alongside the new ones.
        StopAllCoroutines();
        isHold = false;
        arrived = false;
        // The Contains check keeps repeated starts from listing the enemy twice.
        if (isSwapped && !GAMESTATE.listSwappEne.Contains(this))
        {
            GAMESTATE.listSwappEne.Add(this);
        }
        if (isSwappedEnemy)
        {
            EventManager.StartListening("SwappedEnemy", OnSwappedEnemy);
        }
        StartCoroutine(Fly());
    }

    private IEnumerator Fly()
    {
        if (paths.Length > 0)
        {
            // 1 appears right on the first point, 2 falls onto it from above the screen.
            if (isNewApear == 1)
            {
                mTrans.position = paths[0];
            }
            else if (isNewApear == 2)
            {
                mTrans.position = paths[0] + Vector3.up * 10f;
            }
        }
        // The path is walked again from the current position while loopPath is set and there are
        // at least two points. In that case Fly never leaves this loop, so the enemy never arrives
        // and no after-arrival move starts.
        do
        {
            yield return FollowPath(paths, durationMove, isCuver);
        }
        while (loopPath && paths.Length > 1);
        // FollowPath ends exactly on the last point, so home is that point.
        home = mTrans.position;
        arrived = true;

        // The second path is awaited, so the later moves start only when it ends; with
        // durationMove2 at 0 and more than one point it never ends.
        if (isMoveType2 && pathsV2 != null && pathsV2.Length > 0)
        {
            yield return MoveType2();
        }
        if (jumpToChar)
        {
            StartCoroutine(JumpToChar());
        }
        if (isSquidMove)
        {
            StartCoroutine(SquidMove());
        }
        if (isMoveRound)
        {
            StartCoroutine(MoveRound());
        }
        if (isSwapped && nextSwad > 0f)
        {
            StartCoroutine(SwapLoop());
        }
        if (isTeleEnemy)
        {
            StartCoroutine(TeleMove());
        }
        if (flyEndless > 0f && GameManager.Instance != null && GameManager.Instance.endless)
        {
            StartCoroutine(EndlessDive());
        }
    }

    private void Update()
    {
        if (!arrived || IsHeld || GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        // Homing takes the place of the sway; the flinch below adds on top of either.
        if (moveToChar && PlayerController.Instance != null && durationMoveToChar > 0f)
        {
            // Homes in on the ship, covering the distance in durationMoveToChar at its current speed.
            Vector3 target = PlayerController.Instance.transform.position;
            // The step is the remaining distance over durationMoveToChar, so the enemy slows as it
            // closes in, and the 0.01 floor lets it finish. Example: 4 units away,
            // durationMoveToChar 2, a frame of 0.0167 s gives 4 / 2 * 0.0167 + 0.01 ≈ 0.043 units.
            mTrans.position = Vector3.MoveTowards(mTrans.position, target, (target - mTrans.position).magnitude / durationMoveToChar * Time.deltaTime + 0.01f);
        }
        else if (newType)
        {
            // Sways around its place.
            mTrans.position = home + new Vector3(Mathf.Sin(Time.time * 2f) * 0.3f, 0f, 0f);
        }
        if (hitTofly && hitTime > 0f)
        {
            hitTime -= Time.deltaTime;
            // During the first half of durationHit the enemy rises, during the second it sinks,
            // each at 0.4 / durationHit units a second, so it goes up about 0.2 units and comes
            // back. The 0.01 floor avoids dividing by zero.
            mTrans.position += Vector3.up * (hitTime > durationHit / 2f ? 1f : -1f) * 0.4f * Time.deltaTime / Mathf.Max(durationHit, 0.01f);
        }
    }

    private bool IsHeld
    {
        get { return isHold || Time.time < frozenUntil; }
    }

    /// <summary>
    /// A frost bullet stops the enemy where it is for the given seconds.
    /// </summary>
    public void Freeze(float seconds)
    {
        // Max keeps a shorter, later freeze from cutting a longer one short: frozen until 10.0, a
        // 0.5 s freeze at 9.0 gives 9.5 and leaves 10.0.
        frozenUntil = Mathf.Max(frozenUntil, Time.time + seconds);
    }

    /// <summary>
    /// A hit makes an enemy with hitTofly flinch upward for durationHit.
    /// </summary>
    public void OnHit()
    {
        // A flinch starts only once the last one is over, so repeated hits do not stretch it.
        if (hitTofly && arrived && hitTime <= 0f)
        {
            hitTime = durationHit;
        }
    }

    /// <summary>
    /// The current position is put in front of the points, so the first leg starts where the enemy
    /// stands; the duration is split evenly over the legs whatever their length. Example: 3 points
    /// and duration 3 give 4 waypoints, 3 legs of 1 second each.
    /// </summary>
    private IEnumerator FollowPath(Vector3[] points, float duration, bool curve)
    {
        if (points == null || points.Length == 0)
        {
            yield break;
        }
        List<Vector3> way = new List<Vector3>();
        way.Add(mTrans.position);
        way.AddRange(points);
        float step = Mathf.Max(duration, 0.01f) / (way.Count - 1);
        for (int i = 0; i < way.Count - 1; i++)
        {
            // t only advances while the enemy is not held, so a freeze delays the path instead of
            // skipping part of it.
            for (float t = 0f; t < step; )
            {
                if (!IsHeld)
                {
                    t += Time.deltaTime;
                    float k = Mathf.Clamp01(t / step);
                    // For the first and last leg the missing neighbour is clamped to the leg's own
                    // end point; each curved leg still starts on way[i] and ends on way[i + 1].
                    mTrans.position = curve ? CatmullRom(way[Mathf.Max(i - 1, 0)], way[i], way[i + 1], way[Mathf.Min(i + 2, way.Count - 1)], k) : Vector3.Lerp(way[i], way[i + 1], k);
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Uniform Catmull-Rom spline: it gives p1 at t 0 and p2 at t 1, shaped by p0 and p3.
    /// </summary>
    private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
    }

    /// <summary>
    /// Held time does not count toward duration; a duration of 0 or less skips the loop and the
    /// last line puts the enemy straight on target.
    /// </summary>
    private IEnumerator MoveTo(Vector3 target, float duration)
    {
        Vector3 from = mTrans.position;
        for (float t = 0f; t < duration; )
        {
            if (!IsHeld)
            {
                t += Time.deltaTime;
                mTrans.position = Vector3.Lerp(from, target, Mathf.Clamp01(t / duration));
            }
            yield return null;
        }
        mTrans.position = target;
    }

    /// <summary>
    /// The second path: over durationTransit to its first point, then from point to point at
    /// speedMove2, resting durationNextPointV2 at each, for durationMove2 seconds (0: for good).
    /// </summary>
    private IEnumerator MoveType2()
    {
        // Clearing arrived keeps Update from homing or swaying and SwapLoop from picking the enemy
        // while it is on the second path.
        arrived = false;
        yield return MoveTo(pathsV2[0], Mathf.Max(durationTransit, 0.01f));
        // The end is set after the transit, so the transit does not count toward durationMove2.
        float end = Time.time + durationMove2;
        int index = 0;
        while (durationMove2 <= 0f || Time.time < end)
        {
            // The enemy already stands on point 0, so the visits start at point 1 and wrap: with 3
            // points they run 1, 2, 0, 1 and so on.
            index = (index + 1) % pathsV2.Length;
            float distance = (pathsV2[index] - mTrans.position).magnitude;
            // Speed becomes a duration: 3 units at speedMove2 1.5 take 2 seconds; a speed of 0 or
            // less makes each move almost instant.
            yield return MoveTo(pathsV2[index], speedMove2 > 0f ? distance / speedMove2 : 0.01f);
            yield return new WaitForSeconds(durationNextPointV2);
            // With one point every move would go to the same place, so one visit ends the loop.
            if (pathsV2.Length == 1)
            {
                break;
            }
        }
        yield return MoveTo(home, Mathf.Max(durationTransit, 0.01f));
        arrived = true;
    }

    private IEnumerator JumpToChar()
    {
        while (true)
        {
            // At least 0.1 s passes between jumps; without a player or outside play the enemy
            // waits another round.
            yield return new WaitForSeconds(Mathf.Max(delayJump, 0.1f));
            if (PlayerController.Instance == null || GameManager.state != GameManager.State.Playing)
            {
                continue;
            }
            arrived = false;
            // The player's position is read once, so the jump goes where the ship was, not where
            // it moves to.
            yield return MoveTo(PlayerController.Instance.transform.position, 0.6f);
            yield return MoveTo(home, 1f);
            arrived = true;
        }
    }

    private IEnumerator SquidMove()
    {
        yield return new WaitForSeconds(timeDelayMoveSquid);
        while (true)
        {
            // The offset is always measured from home, x within 1.5 units and y from 1.5 below to
            // 1 above, so the bursts do not drift.
            Vector3 target = home + new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1f), 0f);
            arrived = false;
            yield return MoveTo(target, Mathf.Max(durationSquidMove, 0.01f));
            arrived = true;
            yield return new WaitForSeconds(durationBetweentSquidMove);
        }
    }

    private IEnumerator MoveRound()
    {
        yield return new WaitForSeconds(delayStartMoveAround);
        do
        {
            arrived = false;
            // A circle of radius 1 centred one unit below home: the angle starts at a quarter
            // turn, which is home itself, and sweeps a full turn in 2 seconds of unheld time.
            Vector3 center = home + Vector3.down;
            for (float t = 0f; t < 2f; )
            {
                if (!IsHeld)
                {
                    t += Time.deltaTime;
                    float angle = Mathf.PI / 2f + t * Mathf.PI;
                    mTrans.position = center + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
                }
                yield return null;
            }
            // Setting home exactly removes the last frame's leftover offset.
            mTrans.position = home;
            arrived = true;
            yield return new WaitForSeconds(delayNextMoveAround);
        }
        while (isLoopMoveAroud);
    }

    /// <summary>
    /// Every nextSwad seconds the enemy trades places with another enemy of the swap list.
    /// </summary>
    private IEnumerator SwapLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(nextSwad);
            // Partners must be resting and not diving; if none is free, or this enemy is moving,
            // the round is skipped.
            List<EnemyFly> others = GAMESTATE.listSwappEne.FindAll(e => e != null && e != this && e.arrived && !e.isHold);
            if (others.Count == 0 || !arrived)
            {
                continue;
            }
            EnemyFly other = others[Random.Range(0, others.Count)];
            // The two homes are traded and each enemy glides to its new one in 0.5 s; the
            // partner's move runs as the partner's own coroutine.
            Vector3 mine = home;
            home = other.home;
            other.home = mine;
            StartCoroutine(MoveTo(home, 0.5f));
            other.StartCoroutine(other.MoveTo(other.home, 0.5f));
        }
    }

    /// <summary>
    /// The wave's "SwappedEnemy" event: the enemy visits the places of the enemies whose idSwapp
    /// are listed in pathsPointSwap, durationSwap for each move, and stays at the last.
    /// </summary>
    private void OnSwappedEnemy()
    {
        if (!gameObject.activeInHierarchy || pathsPointSwap == null)
        {
            return;
        }
        // A moving enemy records where it is now, a resting one its home.
        swapPlaces[idSwapp] = arrived ? home : mTrans.position;
        StartCoroutine(SwapToPoints());
    }

    private IEnumerator SwapToPoints()
    {
        // One frame lets every listener record its place first.
        yield return null;
        arrived = false;
        // Min keeps totalPointSwapp from reading past the array; ids no enemy recorded are
        // skipped, and home follows each place reached.
        for (int i = 0; i < Mathf.Min(totalPointSwapp, pathsPointSwap.Length); i++)
        {
            Vector3 place;
            if (swapPlaces.TryGetValue(pathsPointSwap[i], out place))
            {
                yield return MoveTo(place, Mathf.Max(durationSwap, 0.01f));
                home = place;
            }
        }
        arrived = true;
    }

    private IEnumerator TeleMove()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeBetwenMove);
            // The new place is random over the screen area, x between -2.5 and 2.5 and y between 1
            // and 5, not near home, and becomes the new home.
            Vector3 target = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(1f, 5f), 0f);
            arrived = false;
            yield return MoveTo(target, Mathf.Max(durationMoveTele, 0.01f));
            home = target;
            arrived = true;
        }
    }

    /// <summary>
    /// Endless mode: after timedelayMoveEndless at its place the enemy dives down at flyEndless
    /// units a second, comes back in from the top and takes its place again.
    /// </summary>
    private IEnumerator EndlessDive()
    {
        while (true)
        {
            yield return new WaitForSeconds(timedelayMoveEndless);
            arrived = false;
            // The enemy falls until it is below y -7, reappears at y 7 above its home and glides
            // back in over 1.5 s.
            while (mTrans.position.y > -7f)
            {
                if (!IsHeld)
                {
                    mTrans.position += Vector3.down * flyEndless * Time.deltaTime;
                }
                yield return null;
            }
            mTrans.position = new Vector3(home.x, 7f, 0f);
            yield return MoveTo(home, 1.5f);
            arrived = true;
        }
    }
}
