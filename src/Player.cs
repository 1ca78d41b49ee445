using System.Collections;
using UnityEngine;

/// <summary>
/// The player's ship in play: its look, its power at the start of a match, the super star, the
/// extra life (safeZone), its drones, and what happens when an enemy, a rock or an enemy bullet
/// hits it. A death takes an endless or PvP life and comes back while lives are left; otherwise the
/// game goes to GameOver, where Save Me offers a revive (GameManager.Relife).
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance;

    /// <summary>
    /// Off in the tester tools' no-hitbox mode: nothing kills the ship.
    /// </summary>
    public bool canDie = true;
    public bool isDie;
    /// <summary>
    /// The tutorial ship does not die: it blows up and the tutorial brings it back.
    /// </summary>
    public bool isDieOnTutorial;
    /// <summary>
    /// The extra-life shield, shown while ItemManager.life is on.
    /// </summary>
    public GameObject safeZone;
    /// <summary>
    /// The ship looks, by ship type.
    /// </summary>
    public GameObject[] ships;
    public GameObject fxTakeBonus;
    /// <summary>
    /// The player's drones, by drone type minus 1.
    /// </summary>
    public MiniShipController[] miniShips;
    public int currentPlayerType;
    /// <summary>
    /// The drone power of a drone mission; 0 keeps each drone's upgraded power.
    /// </summary>
    public int savePowerDrone;
    public float timeInvincible = 3f;
    public float timeSuper = 10f;

    private PlayerController controller;
    private float invincibleUntil;
    private Coroutine superRoutine;

    public bool IsDeath
    {
        get { return isDie; }
    }

    private void Awake()
    {
        Instance = this;
        controller = GetComponent<PlayerController>();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Sets the ship up with the boosters taken before the match: the chosen start ship (the drawn
    /// ship in a random-ship PvP match), the power-up (the top level in a full-skill PvP match), the
    /// super star and the extra life.
    /// </summary>
    private void Start()
    {
        isDie = false;
        bool pvp = GameManager.Instance != null && (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP);
        int ship = pvp && ItemManager.IsPVPRandomShip() ? ItemManager.pvpRandomShip : ItemManager.startShip;
        SetShip(ship, pvp && ItemManager.isPvpFullSkill ? 13 : ItemManager.powerUp ? 3 : 0);
        if (ItemManager.superPower)
        {
            SuperPower();
        }
        if (safeZone != null)
        {
            safeZone.SetActive(ItemManager.life);
        }
        if (ItemManager.isSpecialDrone)
        {
            savePowerDrone = 4 + 3 * ItemManager.droneSpecialMode;
            ActiveMiniShip(ItemManager.levelDroneSpecial);
        }
    }

    public void SetShip(int type, int power)
    {
        controller.UpdateLevelBull(type);
        controller.levelBull = Mathf.Clamp(power, 0, controller.GetMaxLevel());
        controller.levelBulletSave = controller.levelBull;
        ChangePlayer(type);
    }

    /// <summary>
    /// Shows the look of the given ship type.
    /// </summary>
    public void ChangePlayer(int type)
    {
        currentPlayerType = type;
        if (ships == null)
        {
            return;
        }
        for (int i = 0; i < ships.Length; i++)
        {
            if (ships[i] != null)
            {
                ships[i].SetActive(i == type);
            }
        }
    }

    /// <summary>
    /// The bullet level, without the super star's lift.
    /// </summary>
    public int GetPower()
    {
        return controller.super ? controller.levelBulletSave : controller.levelBull;
    }

    public int GetTypeShip()
    {
        return controller.typeBull;
    }

    /// <summary>
    /// The super star: top bullet level for 10 seconds, 2 more a super-time card level; a new star
    /// starts the time again.
    /// </summary>
    public void SuperPower()
    {
        if (superRoutine != null)
        {
            StopCoroutine(superRoutine);
        }
        controller.SetSuper(true);
        superRoutine = StartCoroutine(EndSuper(timeSuper + 2f * DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0)));
    }

    private IEnumerator EndSuper(float time)
    {
        yield return new WaitForSeconds(time);
        controller.SetSuper(false);
        superRoutine = null;
        PowerController power = FindObjectOfType<PowerController>();
        if (power != null)
        {
            power.UpdateText();
        }
    }

    public void SpawEffectTakeBonus()
    {
        if (fxTakeBonus != null && gameObject.activeInHierarchy)
        {
            fxTakeBonus.SetActive(false);
            fxTakeBonus.SetActive(true);
            StartCoroutine(HideTakeBonus());
        }
    }

    private IEnumerator HideTakeBonus()
    {
        yield return new WaitForSeconds(0.5f);
        fxTakeBonus.SetActive(false);
    }

    /// <summary>
    /// A drone joins on a free side: the given type, or a random owned drone not yet flying.
    /// </summary>
    public void ActiveMiniShip(int type = 0)
    {
        GameManager game = GameManager.Instance;
        if (miniShips == null || (game.miniLeft != 0 && game.miniRight != 0))
        {
            return;
        }
        if (type <= 0)
        {
            System.Collections.Generic.List<int> free = new System.Collections.Generic.List<int>();
            for (int i = 1; i <= miniShips.Length; i++)
            {
                if (miniShips[i - 1] != null && !miniShips[i - 1].gameObject.activeSelf && Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
                {
                    free.Add(i);
                }
            }
            if (free.Count == 0)
            {
                return;
            }
            type = free[Random.Range(0, free.Count)];
        }
        if (type > miniShips.Length || miniShips[type - 1] == null || miniShips[type - 1].gameObject.activeSelf)
        {
            return;
        }
        MiniShipController mini = miniShips[type - 1];
        if (game.miniLeft == 0)
        {
            game.miniLeft = type;
            mini.posOrder = 1;
        }
        else
        {
            game.miniRight = type;
            mini.posOrder = 2;
        }
        mini.gameObject.SetActive(true);
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_MINI_FLY);
    }

    /// <summary>
    /// Enemies and rocks ram the ship; enemy bullets are the bullets of the bullet pool.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        Stone stone = col.GetComponent<Stone>();
        if (enemy != null || stone != null)
        {
            if (TakeHit() && enemy != null && !enemy.boss)
            {
                enemy.TakeDame(Mathf.CeilToInt(enemy.health));
            }
            else if (stone != null && !isDie)
            {
                stone.TakeDame(int.MaxValue);
            }
        }
        else if (col.GetComponentInParent<UbhObjectPool>() != null)
        {
            if (TakeHit())
            {
                col.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// One hit on the ship; false when it does not count (shield, invincible, not playing).
    /// </summary>
    public bool TakeHit()
    {
        if (!canDie || isDie || isDieOnTutorial || ItemManager.isInvi || Time.time < invincibleUntil
            || GameManager.state != GameManager.State.Playing)
        {
            return false;
        }
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            isDieOnTutorial = true;
            BulletController.SpawnImpact("Explosion", transform.position, Quaternion.identity, ImpactType.BulletImpact);
            ChangePlayer(-1);
            StartCoroutine(WaitRealiveOnTutorial());
            return true;
        }
        if (ItemManager.life)
        {
            // The extra life takes the hit.
            ItemManager.life = false;
            if (safeZone != null)
            {
                safeZone.SetActive(false);
            }
            invincibleUntil = Time.time + timeInvincible;
            return true;
        }
        Die();
        return true;
    }

    private void Die()
    {
        isDie = true;
        controller.SetSuper(false);
        BulletController.SpawnImpact("Explosion", transform.position, Quaternion.identity, ImpactType.BulletImpact);
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        GameManager game = GameManager.Instance;
        if (game.fourPvP || game.multiPlayer)
        {
            PvPGameManager.playerData.life--;
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            if (PvPGameManager.playerData.life > 0)
            {
                game.StartCoroutine(Respawn(1.5f));
            }
        }
        else if (game.endless && !game.isTournament)
        {
            game.LoseLife();
            game.SaveLife();
            if (game.endlessLife > 0)
            {
                game.StartCoroutine(Respawn(1.5f));
            }
            else
            {
                game.StartCoroutine(GameOver(1f));
            }
        }
        else
        {
            game.StartCoroutine(GameOver(1f));
        }
        gameObject.SetActive(false);
    }

    private IEnumerator GameOver(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameManager.state = GameManager.State.GameOver;
    }

    private IEnumerator Respawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(true);
        Relife();
    }

    /// <summary>
    /// Back in play after a revive: alive, in the start place, invincible for a while.
    /// </summary>
    public void Relife()
    {
        isDie = false;
        isDieOnTutorial = false;
        transform.position = new Vector3(0f, -4f, 0f);
        ChangePlayer(controller.typeBull);
        invincibleUntil = Time.time + timeInvincible;
        if (safeZone != null)
        {
            safeZone.SetActive(ItemManager.life);
        }
    }

    private IEnumerator WaitRealiveOnTutorial()
    {
        yield return new WaitForSeconds(2f);
        if (isDieOnTutorial)
        {
            RealiveOnTutorial();
        }
    }

    public void RealiveOnTutorial()
    {
        isDieOnTutorial = false;
        ChangePlayer(controller.typeBull);
        invincibleUntil = Time.time + timeInvincible;
    }

    /// <summary>
    /// The first tutorial is done: it is not played again and the campaign starts at level 1.
    /// </summary>
    public static void PassFirstToutorial()
    {
        PlayerPrefs.SetInt("firstTutorialPass", 1);
        TSingleton<GameContext>.Instance.isTutorial = false;
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) < 1)
        {
            DecodeData.Set(GAMESTATE.LEVEL, 1);
        }
    }
}
