using UnityEngine;

/// <summary>
/// The boss as a paddle in the pong fight: while playing it follows the ball along X, within
/// limitX, at speed; its usual moves are held until Stop.
/// </summary>
public class MGBossMovePong : MonoBehaviour
{
    public MGBossController owner;
    public float speed = 4f;
    public float limitX = 2.5f;
    public bool isPlaying;

    bool moveWasEnabled;

    void Awake()
    {
        if (owner == null)
        {
            owner = GetComponentInParent<MGBossController>();
        }
    }

    public void Play()
    {
        isPlaying = true;

        if (owner != null && owner.mgBossMove != null)
        {
            moveWasEnabled = owner.mgBossMove.enabled;
            owner.mgBossMove.enabled = false;
        }
    }

    public void Stop()
    {
        isPlaying = false;

        if (owner != null && owner.mgBossMove != null && moveWasEnabled)
        {
            owner.mgBossMove.enabled = true;
        }
    }

    void Update()
    {
        if (!isPlaying || MGPongBall.instance == null || !MGPongBall.instance.isMoving)
        {
            return;
        }

        Transform paddle = owner != null ? owner.transform : transform;
        Vector3 pos = paddle.position;
        pos.x = Mathf.Clamp(Mathf.MoveTowards(pos.x, MGPongBall.instance.transform.position.x, speed * Time.deltaTime), -limitX, limitX);
        paddle.position = pos;
    }
}
