using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy ship of a wave: its health, its shots, its shield and dive attack, the damage it takes
/// from the player's bullets, lasers and bombs, and the score and items it leaves when it dies.
/// Waves spawn it from the pool and set it up with SetInfo and StartNew; an enemy placed in a level
/// prefab (enemyOld) starts by itself when it is enabled.
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// The HP the enemy starts with; health counts down from it and maxHp keeps it.
    /// </summary>
    [Header("Health")]
    public float hp = 1f;
    /// <summary>
    /// The health left (a boss module's is its hp).
    /// </summary>
    [field: SerializeField]
    public virtual float health { get; set; }
    public float maxHp;
    /// <summary>
    /// A boss takes bombs and lasers as a percent of its maxHp, and its death rolls a crystal.
    /// </summary>
    public bool boss;
    /// <summary>
    /// Placed in a level prefab rather than spawned from the pool: it is destroyed, not despawned.
    /// </summary>
    public bool enemyOld;

    [Header("Reward")]
    public bool dropBonus;
    public int percentBonus;
    /// <summary>
    /// 0 drops a power-up, 1 a super star, 2 a bomb and 3 a thunder bomb.
    /// </summary>
    public int dropType;
    public int pointForDie;

    [Header("Fire")]
    public bool isFire;
    public bool isFireBomb;
    public bool isLoop;
    public float timeLoop;
    public float delayStartFire;
    public float speedBullet;
    public bool isFrozenAttack;
    public int typeEnemy;
    public UbhShotCtrl weapon;
    public UbhShotCtrl bombWeapon;
    public UbhShotCtrl frozenWeapon;

    [Header("Shield")]
    public bool isShield;
    public float delayTimeShield;
    public GameObject objShield;

    /// <summary>
    /// Set by EnemyAttackDesign: the enemy dives through posRandomFly after delayFly seconds and
    /// shoots with flyWeapon on the way.
    /// </summary>
    [Header("Fly attack")]
    public bool isFlyAttack;
    public float delayFly;
    public Vector3[] posRandomFly = new Vector3[5];
    public UbhBaseShot ubhShotFly;
    public UbhShotCtrl flyWeapon;

    private float randomTimeShot;
    private bool isDead;
    private bool isStarted;
    private bool isShieldOn;
    private Transform mTransform;
    private EnemyFly enemyFly;

    protected virtual void Awake()
    {
        mTransform = transform;
        enemyFly = GetComponent<EnemyFly>();
    }

    private void OnEnable()
    {
        isDead = false;
        isStarted = false;
        isShieldOn = false;
        if (objShield != null)
        {
            objShield.SetActive(false);
        }
        if (enemyOld)
        {
            StartNew(0f, 0);
        }
    }

    /// <summary>
    /// An enemy whose health was zeroed from outside (EnemySpecial's self-destruct) leaves
    /// without Die, and still counts as gone for its wave.
    /// </summary>
    private void OnDisable()
    {
        GameManager.aliveEnemies.Remove(this);
        if (isStarted && !isDead && health <= 0f)
        {
            isDead = true;
            SpawnEnemy.count--;
            ItemManager.enemyDeathCount++;
        }
        isStarted = false;
    }

    /// <summary>
    /// Takes the settings of one entry of the wave's data file.
    /// </summary>
    public void SetInfo(int hp, int percentBonus, int dropType, int pointForDie, float delayStartFire, float speedBullet,
        bool isFire, bool isFireBomb, bool isLoop, float timeLoop, bool isShield, float timeDelayShield,
        bool isFrozenAttack, int typeEnemy, float randomTimeShot)
    {
        this.hp = hp;
        this.percentBonus = percentBonus;
        this.dropBonus = percentBonus > 0;
        this.dropType = dropType;
        this.pointForDie = pointForDie;
        this.delayStartFire = delayStartFire;
        this.speedBullet = speedBullet;
        this.isFire = isFire;
        this.isFireBomb = isFireBomb;
        this.isLoop = isLoop;
        this.timeLoop = timeLoop;
        this.isShield = isShield;
        this.delayTimeShield = timeDelayShield;
        this.isFrozenAttack = isFrozenAttack;
        this.typeEnemy = typeEnemy;
        this.randomTimeShot = randomTimeShot;
    }

    /// <summary>
    /// Brings the enemy into play. timeArrive is how long it needs to reach its place: it shoots,
    /// raises its shield and dives only after that. extraHp is added to hp.
    /// </summary>
    public void StartNew(float timeArrive, int extraHp)
    {
        if (isStarted)
        {
            return;
        }
        isStarted = true;
        isDead = false;
        isFlyAttack = false;
        if (!boss && EnemyAttackDesign.instance != null)
        {
            // The dive roll may double hp, so it comes before health is filled.
            EnemyAttackDesign.instance.CheckActiveFly(mTransform);
        }
        hp += extraHp;
        health = hp;
        maxHp = hp;
        if (!GameManager.aliveEnemies.Contains(this))
        {
            GameManager.aliveEnemies.Add(this);
        }
        if (isFire)
        {
            StartCoroutine(FireLoop(timeArrive));
        }
        if (isShield && delayTimeShield > 0f)
        {
            StartCoroutine(ShieldLoop(timeArrive));
        }
        if (isFlyAttack)
        {
            StartCoroutine(FlyAttack(timeArrive));
        }
    }

    private IEnumerator FireLoop(float timeArrive)
    {
        yield return new WaitForSeconds(timeArrive + delayStartFire + Random.Range(0f, randomTimeShot));
        Shot();
        while (isLoop && timeLoop > 0f)
        {
            yield return new WaitForSeconds(timeLoop);
            Shot();
        }
    }

    private void Shot()
    {
        if (isDead || GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        UbhShotCtrl gun = weapon;
        if (isFireBomb && bombWeapon != null)
        {
            gun = bombWeapon;
        }
        else if (isFrozenAttack && frozenWeapon != null)
        {
            gun = frozenWeapon;
        }
        if (gun == null)
        {
            return;
        }
        foreach (UbhBaseShot shot in gun.GetComponentsInChildren<UbhBaseShot>(true))
        {
            shot._BulletSpeed = speedBullet;
        }
        gun.StartShotRoutine();
    }

    /// <summary>
    /// The shield goes up and down every delayTimeShield seconds; while it is up, hits are blocked.
    /// </summary>
    private IEnumerator ShieldLoop(float timeArrive)
    {
        yield return new WaitForSeconds(timeArrive);
        while (!isDead)
        {
            yield return new WaitForSeconds(delayTimeShield);
            SetShield(!isShieldOn);
        }
    }

    private void SetShield(bool on)
    {
        isShieldOn = on;
        if (objShield != null)
        {
            objShield.SetActive(on);
        }
    }

    /// <summary>
    /// The dive: the enemy leaves its path, flies through the five points of posRandomFly over the
    /// designed fly time, shooting at each, and goes back to its place; then it waits and dives
    /// again.
    /// </summary>
    private IEnumerator FlyAttack(float timeArrive)
    {
        yield return new WaitForSeconds(timeArrive + delayFly);
        while (!isDead && isFlyAttack)
        {
            float timeFly = 5f;
            float timeWait = 3f;
            if (EnemyAttackDesign.instance != null)
            {
                timeFly = EnemyAttackDesign.instance.timeFly;
                timeWait = EnemyAttackDesign.instance.timeWaitNextFly;
            }
            if (enemyFly != null)
            {
                enemyFly.isHold = true;
            }
            Vector3 home = mTransform.position;
            float leg = Mathf.Max(timeFly, 0.5f) / (posRandomFly.Length + 1);
            for (int i = 0; i <= posRandomFly.Length && !isDead; i++)
            {
                Vector3 from = mTransform.position;
                Vector3 to = i < posRandomFly.Length ? posRandomFly[i] : home;
                for (float t = 0f; t < leg && !isDead; t += Time.deltaTime)
                {
                    mTransform.position = Vector3.Lerp(from, to, t / leg);
                    yield return null;
                }
                mTransform.position = to;
                if (i < posRandomFly.Length && flyWeapon != null && GameManager.state == GameManager.State.Playing)
                {
                    flyWeapon.StartShotRoutine();
                }
            }
            if (enemyFly != null)
            {
                enemyFly.isHold = false;
            }
            yield return new WaitForSeconds(timeWait);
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
        BulletController.SpawnImpact(boss ? "EffBossHit" : "EffHitBull7", bullet.transform.position, Quaternion.identity, ImpactType.BulletImpact);
        TakeDamage(bullet.damage);
        bullet.Destroy();
    }

    public void TakeDame(int dame)
    {
        TakeDamage(dame);
    }

    /// <summary>
    /// Laser and bomb damage. A boss takes bossDamagePercent of its maxHp instead, when given.
    /// </summary>
    public void TakeDamageByLazer(float damage, float bossDamagePercent = 0f)
    {
        if (boss && bossDamagePercent > 0f)
        {
            damage = maxHp * bossDamagePercent / 100f;
        }
        TakeDamage(damage);
    }

    /// <summary>
    /// Every hit ends here: bullets, lasers, bombs and rams (a boss module takes it its own way).
    /// </summary>
    protected virtual void TakeDamage(float damage)
    {
        if (isDead || !gameObject.activeInHierarchy || damage <= 0f)
        {
            return;
        }
        if (isShieldOn)
        {
            PoolUtils.Spawn("EffHitShield", mTransform.position, Quaternion.identity);
            return;
        }
        health -= damage;
        if (enemyFly != null)
        {
            enemyFly.OnHit();
        }
        if (health <= 0f)
        {
            Die();
        }
    }

    private void Die()
    {
        health = 0f;
        StopAllCoroutines();
        CountDeath();
        if (enemyOld)
        {
            Destroy(gameObject);
        }
        else
        {
            PoolUtils.Despawn(mTransform, true);
        }
    }

    /// <summary>
    /// What a death counts, for an enemy and for a boss built of modules: the wave's count, the
    /// score, the explosion, the items and a boss's crystal.
    /// </summary>
    protected void CountDeath()
    {
        isDead = true;
        GameManager.aliveEnemies.Remove(this);
        SpawnEnemy.count--;
        ItemManager.enemyDeathCount++;
        if (UIGameplay.instance != null && UIGameplay.instance.scoreController != null)
        {
            UIGameplay.instance.scoreController.AddScore(pointForDie);
        }
        PoolUtils.Spawn(boss ? "Explosion" : "EffDie", mTransform.position, Quaternion.identity);
        Drop();
        if (boss)
        {
            GameManager.Instance.DropCrystal();
        }
        if (TSingleton<GameContext>.Instance.isTutorial && SpawnEnemy.count <= 0)
        {
            // The tutorial's second wave uses its own bonus table.
            TSingleton<GameContext>.Instance.firstWave = false;
            TSingleton<GameContext>.Instance.nextBonusIndex = 0;
        }
    }

    /// <summary>
    /// The item this death leaves: the wave's planned power item (ItemManager.spawBonusIndex, set
    /// by the difficulty easing and the tutorial), else the enemy's own drop roll, plus the weekly
    /// quest item and the drone.
    /// </summary>
    private void Drop()
    {
        Vector3 pos = mTransform.position;
        if (ItemManager.spawBonusIndex > 0 && ItemManager.enemyDeathCount == ItemManager.spawBonusIndex)
        {
            BonusController.Spawn(pos, PlayerController.Instance != null && PlayerController.Instance.IsMaxLevel() ? BonusController.TYPE_SUPER : BonusController.TYPE_POWER);
            NextTutorialBonus();
        }
        else if (dropBonus && Random.Range(0, 100) < percentBonus)
        {
            switch (dropType)
            {
                case 1:
                    BonusController.Spawn(pos, BonusController.TYPE_SUPER);
                    break;
                case 2:
                case 3:
                    BonusController.Spawn(pos, BonusController.TYPE_BOMB + dropType - 2);
                    break;
                default:
                    BonusController.Spawn(pos, BonusController.GetDropType());
                    break;
            }
        }
        if (ItemManager.isQuestAvaiable && DecodeData.Get(GAMESTATE.LEVEL, 0) > 10 && Random.Range(0, 100) < 2 + ItemManager.dropRateQuest)
        {
            PoolUtils.Spawn("BonusQuest", pos, Quaternion.identity);
        }
        if (ItemManager.countAvaiableMini > 0 && !GameManager.Instance.isDropMini && GameManager.Instance.miniLeft == 0
            && GameManager.Instance.miniRight == 0 && Random.Range(0, 100) < 2)
        {
            GameManager.Instance.isDropMini = true;
            BonusController.Spawn(pos, BonusController.TYPE_MINI);
        }
    }

    /// <summary>
    /// In the tutorial the next planned power item comes from GameContext's table of the wave.
    /// </summary>
    private void NextTutorialBonus()
    {
        GameContext context = TSingleton<GameContext>.Instance;
        if (!context.isTutorial)
        {
            return;
        }
        int[] config = context.firstWave ? context.tutorialWave1BonusIndexConfig : context.tutorialWave2BonusIndexConfig;
        if (context.nextBonusIndex < config.Length)
        {
            ItemManager.spawBonusIndex = config[context.nextBonusIndex];
            context.nextBonusIndex++;
        }
        else
        {
            ItemManager.spawBonusIndex = 0;
        }
    }
}
