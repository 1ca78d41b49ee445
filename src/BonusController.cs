using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item dropped in play (pool "Bonus"): it falls down the screen and the ship picks it up on
/// contact. Types 0 to 9 change the ship to that type (or power it up when it already is that
/// ship), 10 powers the bullets up, 11 is the super star, 12 and 13 the bomb and thunder bomb
/// boosters and 14 a drone.
/// </summary>
public class BonusController : MonoBehaviour
{
    public const int TYPE_POWER = 10;
    public const int TYPE_SUPER = 11;
    public const int TYPE_BOMB = 12;
    public const int TYPE_MINI = 14;
    /// <summary>
    /// Seconds between two ship drops, and between two super stars.
    /// </summary>
    private const float SHIP_DROP_INTERVAL = 30f;
    private const float SUPER_DROP_INTERVAL = 60f;

    public int type;
    public float fallSpeed = 1.5f;
    /// <summary>
    /// The look of each type, by type.
    /// </summary>
    public GameObject[] icons;

    private bool isTaken;
    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    private void OnEnable()
    {
        isTaken = false;
    }

    /// <summary>
    /// Drops an item of the given type from the pool.
    /// </summary>
    public static BonusController Spawn(Vector3 position, int type)
    {
        Transform item = PoolUtils.Spawn("Bonus", position, Quaternion.identity);
        if (item == null)
        {
            return null;
        }
        BonusController bonus = item.GetComponent<BonusController>();
        bonus.SetType(type);
        return bonus;
    }

    /// <summary>
    /// The type a plain drop has: a new ship when the ship drop is due and the roll gives one, a
    /// super star now and then, otherwise a power-up.
    /// </summary>
    public static int GetDropType()
    {
        GameContext context = TSingleton<GameContext>.Instance;
        float now = Time.realtimeSinceStartup;
        if (!context.isTutorial && PlayerController.Instance != null && now - context.lastSpawShipTime >= SHIP_DROP_INTERVAL)
        {
            context.lastSpawShipTime = now;
            ShipType ship = new RandomBonusManager(GetUnlockedShips()).GetRandomShip(PlayerController.Instance.typeBull + 1);
            if (ship != ShipType.NoThing)
            {
                return (int)ship - 1;
            }
        }
        if (now - context.lastSpawSuperTime >= SUPER_DROP_INTERVAL && Random.Range(0, 100) < 10)
        {
            context.lastSpawSuperTime = now;
            return TYPE_SUPER;
        }
        context.lastSpawBonusTime = now;
        return TYPE_POWER;
    }

    /// <summary>
    /// One entry a ship (1 to 10): 1 when the player owns it. The first three ships come with the
    /// game.
    /// </summary>
    public static List<int> GetUnlockedShips()
    {
        List<int> ships = new List<int>();
        for (int i = 1; i <= 10; i++)
        {
            ships.Add(i <= 3 || DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) > 0 ? 1 : 0);
        }
        return ships;
    }

    public void SetType(int type)
    {
        this.type = type;
        if (icons != null)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if (icons[i] != null)
                {
                    icons[i].SetActive(i == type);
                }
            }
        }
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            TutorialManager tutorial = FindObjectOfType<TutorialManager>();
            if (tutorial != null)
            {
                tutorial.CheckShowTutorialWithItem(this);
            }
        }
    }

    private void Update()
    {
        if (isTaken)
        {
            return;
        }
        mTransform.position += Vector3.down * fallSpeed * Time.deltaTime;
        if (mTransform.position.y < -10f)
        {
            PoolUtils.Despawn(mTransform, true);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            Collect();
        }
    }

    /// <summary>
    /// The ship takes the item.
    /// </summary>
    public void Collect()
    {
        if (isTaken || Player.Instance == null || Player.Instance.isDie)
        {
            return;
        }
        isTaken = true;
        PlayerController controller = PlayerController.Instance;
        if (type == TYPE_MINI)
        {
            Player.Instance.ActiveMiniShip();
            GameManager.Instance.ReCheckDropMini();
        }
        else if (type == TYPE_BOMB || type == TYPE_BOMB + 1)
        {
            ItemManager.activeBoom = true;
            ItemManager.typeActiveBomb = type - TYPE_BOMB;
            ItemInGamePlay item = FindObjectOfType<ItemInGamePlay>();
            if (item != null)
            {
                item.ShowItem();
            }
        }
        else if (type == TYPE_SUPER)
        {
            Player.Instance.SuperPower();
        }
        else if (type == TYPE_POWER || type == controller.typeBull)
        {
            controller.LevelBullUp(1);
        }
        else
        {
            controller.UpdateLevelBull(type);
            Player.Instance.ChangePlayer(type);
            if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
            {
                PvPGameManager.playerData.ownedShip = controller.typeBull + 1;
                PvPGameManager.playerData.shipSkill = RoomManager.GetSkillSpaceShip(controller.typeBull);
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            }
        }
        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
        Player.Instance.SpawEffectTakeBonus();
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            TutorialManager tutorial = FindObjectOfType<TutorialManager>();
            if (tutorial != null)
            {
                tutorial.HideTutorial();
            }
        }
        PoolUtils.Despawn(mTransform, true);
    }
}
