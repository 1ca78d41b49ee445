using UnityEngine;

/// <summary>
/// Moves a boss around its start position: it glides to a random point within rangeX and rangeY,
/// waits, and moves again. moveDurMult scales the time of each move and wait (a faster boss has a
/// smaller one). Disabling the component holds the boss where it is.
/// </summary>
public class BossMove : MonoBehaviour
{
    [Tooltip("Horizontal reach either side of the start position.")]
    public float rangeX = 2f;
    [Tooltip("Vertical reach either side of the start position.")]
    public float rangeY = 1f;
    public float moveDuration = 2f;
    public float waitDuration = 1f;
    public float moveDurMult = 1f;
    public bool isMoving;

    protected Vector3 startPos;
    protected Vector3 fromPos;
    protected Vector3 toPos;
    protected float curMoveDuration;
    protected float moveTime;
    protected float waitTime;

    protected virtual void Awake()
    {
        startPos = transform.localPosition;
    }

    protected virtual void Update()
    {
        if (isMoving)
        {
            moveTime += Time.deltaTime;
            float t = curMoveDuration > 0f ? Mathf.Clamp01(moveTime / curMoveDuration) : 1f;
            transform.localPosition = Vector3.Lerp(fromPos, toPos, Mathf.SmoothStep(0f, 1f, t));

            if (t >= 1f)
            {
                OnCompleteMove();
            }
        }
        else if (waitTime > 0f)
        {
            waitTime -= Time.deltaTime;
        }
        else
        {
            MoveNext();
        }
    }

    /// <summary>
    /// Starts the next move, to a random point around the start position.
    /// </summary>
    protected virtual void MoveNext()
    {
        MoveTo(GetRandomTarget(), moveDuration * moveDurMult);
    }

    protected Vector3 GetRandomTarget()
    {
        return startPos + new Vector3(Random.Range(-rangeX, rangeX), Random.Range(-rangeY, rangeY));
    }

    public void MoveTo(Vector3 localPos, float duration)
    {
        fromPos = transform.localPosition;
        toPos = localPos;
        curMoveDuration = duration;
        moveTime = 0f;
        isMoving = true;
    }

    /// <summary>
    /// Ends the current move where the boss is and waits before the next one.
    /// </summary>
    public virtual void OnCompleteMove()
    {
        isMoving = false;
        waitTime = waitDuration * moveDurMult;
    }
}
