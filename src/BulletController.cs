using UnityEngine;

/// <summary>
/// A bullet of the player's ship or drones (pool "BullPlayer", tag "bull"; rockets use
/// "RocketMiniShip"): it flies along its up axis at its speed, turns toward its target when it has
/// one, and carries the damage that Enemy and Stone take when it hits them. It goes back to the
/// pool when it hits or leaves the screen.
/// </summary>
public class BulletController : MonoBehaviour
{
    public float damage = 1f;
    public float speed = 10f;
    /// <summary>
    /// The looks of the bullet; the setup picks one by index.
    /// </summary>
    public GameObject[] skins;

    private Transform target;
    private float speedRotation;
    private float maxAngle;
    private int homingDelayFrames;
    private int frames;
    private float frostTime;
    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    private void OnEnable()
    {
        frames = 0;
    }

    /// <summary>
    /// Spawns a hit effect from the pool; it goes back to the pool after a second.
    /// </summary>
    public static void SpawnImpact(string effectName, Vector3 position, Quaternion rotation, ImpactType impactType)
    {
        Transform effect = PoolUtils.Spawn(effectName, position, rotation);
        if (effect != null)
        {
            PoolUtils.Despawn(effect, 1f);
        }
    }

    /// <summary>
    /// The ship's own bullet: skin by ship type.
    /// </summary>
    public void SetBull(int skinIndex, float damage, float speed)
    {
        Setup(skinIndex, damage, speed, null);
        frostTime = 0f;
    }

    /// <summary>
    /// A drone bullet. Type 3 homes in on dir; type 4 is frost and holds the enemy it hits for
    /// cooldownFrost hundredths of a second.
    /// </summary>
    public void setBullMini(int typeMini, int skinIndex, float damage, float speed, Transform dir = null, int cooldownFrost = 0)
    {
        Setup(skinIndex, damage, speed, dir);
        speedRotation = 0.2f;
        maxAngle = 90f;
        homingDelayFrames = 0;
        frostTime = typeMini == 4 ? cooldownFrost / 100f : 0f;
    }

    /// <summary>
    /// A drone rocket: straight for homingDelayFrames frames, then it turns toward dir by
    /// speedRotation of the angle each frame, never more than maxAngle off straight up.
    /// </summary>
    public void setBulletRocketMini(float damage, float speed, Transform dir, float speedRotation, float maxAngle, int homingDelayFrames)
    {
        Setup(0, damage, speed, dir);
        this.speedRotation = speedRotation;
        this.maxAngle = maxAngle;
        this.homingDelayFrames = homingDelayFrames;
        frostTime = 0f;
    }

    private void Setup(int skinIndex, float damage, float speed, Transform dir)
    {
        this.damage = damage;
        this.speed = speed;
        target = dir;
        frames = 0;
        if (skins != null)
        {
            for (int i = 0; i < skins.Length; i++)
            {
                if (skins[i] != null)
                {
                    skins[i].SetActive(i == skinIndex);
                }
            }
        }
    }

    private void Update()
    {
        frames++;
        if (target != null && target.gameObject.activeInHierarchy && frames > homingDelayFrames)
        {
            Vector3 to = target.position - mTransform.position;
            float want = Mathf.Clamp(Mathf.Atan2(-to.x, to.y) * Mathf.Rad2Deg, -maxAngle, maxAngle);
            float now = Mathf.LerpAngle(mTransform.eulerAngles.z, want, speedRotation);
            mTransform.rotation = Quaternion.Euler(0f, 0f, now);
        }
        mTransform.position += mTransform.up * speed * Time.deltaTime;
        Vector3 pos = mTransform.position;
        if (pos.y > 8f || pos.y < -8f || pos.x > 5f || pos.x < -5f)
        {
            Destroy();
        }
    }

    /// <summary>
    /// Frost bullets hold the enemy they hit.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (frostTime > 0f)
        {
            EnemyFly enemyFly = col.GetComponent<EnemyFly>();
            if (enemyFly != null)
            {
                enemyFly.Freeze(frostTime);
            }
        }
    }

    /// <summary>
    /// The bullet is used up: back to the pool.
    /// </summary>
    public void Destroy()
    {
        if (gameObject.activeSelf)
        {
            PoolUtils.Despawn(mTransform, true);
        }
    }
}
