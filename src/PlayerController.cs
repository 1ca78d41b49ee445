using UnityEngine;

/// <summary>
/// Flies and fires the player's ship: the finger drags the ship, and while the game is playing it
/// fires volleys of its ship type's bullets, more and stronger as the bullet level rises. The super
/// star lifts the level to the top for a while and puts it back after.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    /// <summary>
    /// The ship type, 0 to 9; it picks the bullet look and strength.
    /// </summary>
    public int typeBull;
    /// <summary>
    /// The bullet level, 0 up to GetMaxLevel.
    /// </summary>
    public int levelBull;
    /// <summary>
    /// The level to go back to when the super star ends.
    /// </summary>
    public int levelBulletSave;
    public bool super;
    /// <summary>
    /// The ship shows its E-bomb (psEBomb) while a bomb booster is ready.
    /// </summary>
    public bool hasEBomb = true;
    public ParticleSystem psEBomb;
    public bool canMove = true;
    public bool canMoveY = true;
    public MGShield frontShield;
    public float fireDelay = 0.2f;
    public float bulletSpeed = 12f;
    /// <summary>
    /// Damage of one bullet at level 0, by ship type.
    /// </summary>
    public float[] baseDamage = new float[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 2f };

    private float sec;
    private bool dragging;
    private Vector3 dragOffset;
    private Transform mTransform;

    private void Awake()
    {
        Instance = this;
        mTransform = transform;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The top bullet level: 9 plus the ship's upgraded limit, or 13 in a full-skill PvP match.
    /// </summary>
    public int GetMaxLevel()
    {
        if (ItemManager.isPvpFullSkill)
        {
            return 13;
        }
        return 9 + DecodeData.Get(GAMESTATE.LIMIT_POWER + (typeBull + 1).ToString(), 0);
    }

    public bool IsMaxLevel()
    {
        return (super ? levelBulletSave : levelBull) >= GetMaxLevel();
    }

    public void LevelBullUp(int value)
    {
        if (super)
        {
            levelBulletSave = Mathf.Min(levelBulletSave + value, GetMaxLevel());
        }
        else
        {
            levelBull = Mathf.Min(levelBull + value, GetMaxLevel());
            levelBulletSave = levelBull;
        }
    }

    /// <summary>
    /// Changes the ship type; the bullet level stays.
    /// </summary>
    public void UpdateLevelBull(int type)
    {
        typeBull = type;
        if (!super)
        {
            levelBull = Mathf.Min(levelBull, GetMaxLevel());
        }
    }

    /// <summary>
    /// Turns the super star on (the top level) or off (back to the saved level).
    /// </summary>
    public void SetSuper(bool on)
    {
        if (on == super)
        {
            return;
        }
        super = on;
        if (on)
        {
            levelBulletSave = levelBull;
            levelBull = GetMaxLevel();
        }
        else
        {
            levelBull = Mathf.Min(levelBulletSave, GetMaxLevel());
        }
    }

    private void Update()
    {
        if (psEBomb != null)
        {
            bool show = hasEBomb && ItemManager.activeBoom;
            if (show && !psEBomb.isPlaying)
            {
                psEBomb.Play(true);
            }
            else if (!show && psEBomb.isPlaying)
            {
                psEBomb.Stop(true);
            }
        }
        Move();
        if (GameManager.state != GameManager.State.Playing || Player.Instance == null || Player.Instance.isDie)
        {
            return;
        }
        sec += Time.deltaTime;
        if (sec >= fireDelay)
        {
            sec = 0f;
            Fire();
        }
    }

    /// <summary>
    /// The ship follows the finger's moves, kept on the screen.
    /// </summary>
    private void Move()
    {
        if (!canMove || Camera.main == null || ItemManager.isPause)
        {
            dragging = false;
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            dragging = false;
            return;
        }
        Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        touch.z = 0f;
        if (!dragging)
        {
            dragging = true;
            dragOffset = mTransform.position - touch;
            return;
        }
        Vector3 pos = touch + dragOffset;
        pos.x = Mathf.Clamp(pos.x, -2.8f, 2.8f);
        pos.y = canMoveY ? Mathf.Clamp(pos.y, -5f, 4f) : mTransform.position.y;
        pos.z = mTransform.position.z;
        mTransform.position = pos;
    }

    /// <summary>
    /// One volley: one bullet more every three levels (up to five), fanned out, each stronger with
    /// the level, the ship's upgrades and the damage card.
    /// </summary>
    private void Fire()
    {
        int count = Mathf.Min(1 + levelBull / 3, 5);
        float damage = baseDamage[Mathf.Clamp(typeBull, 0, baseDamage.Length - 1)] * (1f + 0.15f * levelBull)
            * (1f + 0.1f * DecodeData.Get(GAMESTATE.POWER_UP_SHIP + (typeBull + 1).ToString(), 0))
            * (1f + 0.05f * DecodeData.Get(GAMESTATE.CARD_DAMAGE, 0));
        for (int i = 0; i < count; i++)
        {
            float side = i - (count - 1) / 2f;
            Vector3 pos = mTransform.position + new Vector3(side * 0.15f, 0.5f, 0f);
            Transform bullet = PoolUtils.Spawn("BullPlayer", pos, Quaternion.Euler(0f, 0f, -side * 4f));
            if (bullet != null)
            {
                bullet.GetComponent<BulletController>().SetBull(typeBull, damage, bulletSpeed);
            }
        }
    }
}
