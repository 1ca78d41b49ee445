using UnityEngine;

/// <summary>
/// A rock of a rock wave (SpawnRock): it falls along its spawner's down axis at its speed, takes
/// the player's bullets, lasers and bombs, and may leave a power item when it breaks. A rock that
/// leaves the screen goes back to the pool.
/// </summary>
public class Stone : MonoBehaviour
{
    public float hp = 1f;
    public float speed = 2f;
    public bool dropBonus;
    public int percentBonus;
    public int pointForDie;
    /// <summary>
    /// The rock's size class; bigger rocks spin slower.
    /// </summary>
    public int type;
    public Transform body;

    private float health;
    private bool isDead;
    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    private void OnEnable()
    {
        isDead = false;
        health = hp;
    }

    public void SetInfo(int type, float hp, float speed, bool isDrop, int percentDrop, int point)
    {
        this.type = type;
        this.hp = hp;
        this.speed = speed;
        this.dropBonus = isDrop;
        this.percentBonus = percentDrop;
        this.pointForDie = point;
        health = hp;
        isDead = false;
    }

    private void Update()
    {
        if (GameManager.state != GameManager.State.Playing && GameManager.state != GameManager.State.WaitWin)
        {
            return;
        }
        mTransform.position -= mTransform.up * speed * Time.deltaTime;
        if (body != null)
        {
            body.Rotate(0f, 0f, 90f / (type + 1) * Time.deltaTime);
        }
        Vector3 pos = mTransform.position;
        if (pos.y < -10f || pos.y > 14f || pos.x < -8f || pos.x > 8f)
        {
            PoolUtils.Despawn(mTransform, true);
        }
    }

    /// <summary>
    /// A player's bullet (tag "bull") hits: it deals its damage and is used up.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!col.CompareTag("bull") || isDead)
        {
            return;
        }
        BulletController bullet = col.GetComponent<BulletController>();
        if (bullet == null || !bullet.gameObject.activeInHierarchy)
        {
            return;
        }
        BulletController.SpawnImpact("EffHitBull7", bullet.transform.position, Quaternion.identity, ImpactType.BulletImpact);
        TakeDamage(bullet.damage);
        bullet.Destroy();
    }

    public void TakeDame(int dame)
    {
        TakeDamage(dame);
    }

    public void TakeDamageByLaser(float damage)
    {
        TakeDamage(damage);
    }

    private void TakeDamage(float damage)
    {
        if (isDead || !gameObject.activeInHierarchy || damage <= 0f)
        {
            return;
        }
        health -= damage;
        if (health <= 0f)
        {
            Die();
        }
    }

    private void Die()
    {
        isDead = true;
        health = 0f;
        if (UIGameplay.instance != null && UIGameplay.instance.scoreController != null)
        {
            UIGameplay.instance.scoreController.AddScore(pointForDie);
        }
        PoolUtils.Spawn("Explosion", mTransform.position, Quaternion.identity);
        if (dropBonus && Random.Range(0, 100) < percentBonus)
        {
            BonusController.Spawn(mTransform.position, BonusController.GetDropType());
        }
        PoolUtils.Despawn(mTransform, true);
    }
}
