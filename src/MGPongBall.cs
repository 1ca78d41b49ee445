/*
 * Runs the pong ball as the single static instance. StartMoving plays an intro scale tween and
 * sound, then after a delay launches the ball at a given angle. Update then keeps the ball's speed
 * between minVelocity and maxVelocity and pushes it away from near-horizontal travel. Collisions
 * play impact feedback. Hitting an object named after a goal makes shot fire either the player or
 * the enemy bullet prefab. StopMoving halts the ball in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGPongBall : MonoBehaviour
{
    #region Static
    public static MGPongBall instance;
    #endregion

    public AudioClip acIntro, acBounce;
    public ParticleSystem psImpact, psIntro;
    public Collider2D col;
    public Rigidbody2D rig;
    public UbhBaseShot shot;
    public float curMoveSpeed;
    public float maxVelocity = 15;
    public float minVelocity = 10;
    public float moveSpeed = 1f;
    public string playerGoal = "PlayerGoal", enemyGoal = "EnemyGoal";
    public List<MGPongFragment> fragments = new List<MGPongFragment>();
    public GameObject prefabPlayerBullet, prefabEnemyBullet;

    public bool isMoving;
    Tween twnIntro;
    float velMag;
    public float minAngle = 20;

    void Awake()
    {
        instance = this;
        if (psIntro != null)
        {
            psIntro.gameObject.GetOrAddComponent<MGAttachExistance>().target = gameObject;
            // The intro particles are unparented so they can play at the ball's position
            // regardless of the ball's own transform.
            psIntro.transform.parent = null;
        }
    }

    void Update()
    {
        if (isMoving)
        {
            velMag = rig.velocity.magnitude;
            // A ball that has come to rest gets an upward push of 10 × moveSpeed.
            if (velMag == 0)
            {
                rig.AddForce(10f * moveSpeed * Vector2.up);
            }
            else if (velMag < minVelocity)
            {
                // Speeds below minVelocity are raised gradually toward it while the direction is
                // kept.
                rig.velocity = Vector2.Lerp(rig.velocity, rig.velocity.normalized * minVelocity, Time.deltaTime * 2f);
            }

            rig.velocity = Vector2.ClampMagnitude(rig.velocity, maxVelocity);
            

            // Travel within minAngle (20°) of the +X direction gets a push along its current
            // vertical direction, so the ball does not skim sideways.
            if (Vector2.Angle(rig.velocity, Vector2.right) < minAngle)
            {
                rig.AddForce(10f * moveSpeed * (rig.velocity.y < 0 ? Vector2.down : Vector2.up));
            }
        }
    }

    public void StartMoving(float angle, float delay = 2)
    {
        if (delay > 0)
        {
            if (psIntro != null)
            {
                psIntro.transform.position = transform.position;
                psIntro.Play(true);
            }
            if (twnIntro is object && twnIntro.IsActive())
            {
                twnIntro.Kill();
            }
            transform.localScale = Vector3.zero;
            // With delay 2, the ball stays at zero scale for 1.5 s, then grows to full size over
            // 0.5 s. Launch follows at 2.2 s, because DelayMoving waits 10% longer than the delay.
            twnIntro = transform.DOScale(1, delay * 0.25f).SetDelay(delay * 0.75f).SetEase(Ease.OutElastic);
            if (acIntro is object)
            {
                SoundManager.instance.PlaySoundFx(acIntro);
            }
        }
        StartCoroutine(DelayMoving(angle, delay));
    }

    IEnumerator DelayMoving(float angle, float delay)
    {
        yield return new WaitForSeconds(delay * 1.1f);
        isMoving = true;
        curMoveSpeed = moveSpeed;
        // Rotating to the angle makes transform.up the launch direction for the impulse of
        // moveSpeed × 0.25. A random spin is also added.
        transform.rotation = Quaternion.Euler(0, 0, angle);
        rig.AddForce(transform.up * moveSpeed * 0.25f, ForceMode2D.Impulse);
        rig.AddTorque(MGUtils.GetRandomPosOrNeg(3, 6), ForceMode2D.Impulse);
    }

    public void StopMoving()
    {
        isMoving = false;
        rig.velocity = Vector2.zero;
        rig.angularVelocity = 0;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Goals are told apart by object name, and the impact effect and sound play for goal hits
        // as well.
        if (collision.gameObject.name == enemyGoal)
        {
            OnGoal(true);
        }
        else if (collision.gameObject.name == playerGoal)
        {
            OnGoal(false);
        }
        if (collision.contacts.Length > 0)
        {
            if (psImpact != null)
            {
                psImpact.transform.position = collision.contacts[0].point;
                psImpact.Play(true);
            }
            if (acBounce != null)
            {
                SoundManager.instance.PlaySoundFx(acBounce);
            }
        }
    }

    /// <summary>
    /// The enemy's goal loads the player bullet prefab and the player's goal loads the enemy one.
    /// In both cases shot fires after the swap.
    /// </summary>
    public void OnGoal(bool isEnemyGoal)
    {
        if (isEnemyGoal)
        {
            MGDebug.Log(DevId.Syvaza, "Pong hits enemy's goal!");
            if (shot != null)
            {
                shot._BulletPrefab = prefabPlayerBullet;
            }
        }
        else
        {
            MGDebug.Log(DevId.Syvaza, "Pong hits player's goal!");
            if (shot != null)
            {
                shot._BulletPrefab = prefabEnemyBullet;
            }
        }
        if (shot != null)
        {
            shot.Shot();
        }
    }
}
