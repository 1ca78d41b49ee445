/*
 * Holds the values of one path entry and no behaviour; each field goes to the StartFly parameter
 * of the same name.
 */
using UnityEngine;

/// <summary>
/// One path entry of a wave's path file (Resources/DataEnemy/Paths), read by SpawnEnemy and handed
/// to EnemyFly.StartFly.
/// </summary>
public class EnemyFlyObject
{
    public Vector3[] paths;
    public bool isCuver;
    public bool loopPath;
    public float delayTimeStart;
    public float durationMove;
    public bool hitTofly;
    public float durationHit;
    public bool jumpToChar;
    public float delayJump;
    public bool moveToChar;
    public float durationMoveToChar;
    public bool newType;
    /// <summary>
    /// Dive speed in units a second for endless mode; 0 turns the dive off.
    /// </summary>
    public float flyEndless;

    public bool isSquidMove;
    public float timeDelayMoveSquid;
    public float durationSquidMove;
    public float durationBetweentSquidMove;

    public bool isMoveRound;
    public bool isLoopMoveAroud;
    public float delayStartMoveAround;
    public float delayNextMoveAround;

    public bool isSwapped;
    public float nextSwad;

    public bool isMoveType2;
    public float durationTransit;
    public float durationMove2;
    public float speedMove2;
    public float durationNextPointV2;
    public Vector3[] pathsV2;

    /// <summary>
    /// 1 starts the enemy on the first path point, 2 drops it there from 10 units above; other
    /// values leave it where it stands.
    /// </summary>
    public int isNewApear;

    public bool isSwappedEnemy;
    public float durationSwap;
    public int totalPointSwapp;
    /// <summary>
    /// The idSwapp values whose recorded places the enemy visits, in order, at the "SwappedEnemy"
    /// event.
    /// </summary>
    public int[] pathsPointSwap;
    public int idSwapp;

    public bool isTeleEnemy;
    public float timeBetwenMove;
    public float durationMoveTele;
}
