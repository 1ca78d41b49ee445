/*
 * A pooled lucky-bonus pickup. Each time it is enabled, it rolls one of eleven rewards, shows the
 * matching sprite and scale, and is kicked upward by an impulse; it despawns if it falls below y
 * -10. Once the player's trigger overlaps it, Update homes it onto the player every frame and
 * starts WaitCollect once. WaitCollect grants the reward, shows a talk line with the type and
 * amount, and returns the item to the pool.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class ItemLuckyController : MonoBehaviour
{
    public SpriteRenderer sprBonus;
    public List<Sprite> listSprLucky;
    public List<float> scaleItem;
    public int typeLucky; //0: gold|1: gunLeft|2: super|3: life|4: invi|5: boom|6: crystal|7: chest|8: epic|9: ticket|10: piece

    /// <summary>
    /// Impulse multiplier: posJump's y of 0.7 gives an upward impulse of 3.5.
    /// </summary>
    private float speed = 5f;
    private Transform mTrans;
    private Rigidbody2D rBody;
    private GameObject playerObj;
    private Vector3 posJump;
    private bool isMoveToPlayer;
    private bool isDone;
    private WaitForSeconds waitCollect;
    private int randomLucky;
    private Transform sprTrans;

    private void Awake()
    {
        sprTrans = sprBonus.GetComponent<Transform>();
        waitCollect = new WaitForSeconds(0.5f);
        rBody = GetComponent<Rigidbody2D>();
        mTrans = gameObject.transform;
    }

    void Start ()
    {
        // Read once in Start; Update checks it for null before homing.
        playerObj = GameManager.Instance.player;
    }

    private void OnEnable()
    {
        // Roll 0 to 99: gold 35%, gun level 13%, super, life, invincibility and bomb 10% each,
        // crystal 7%, normal chest 2%, and epic chest, ticket and piece 1% each.
        randomLucky = Random.Range(0, 100);
        if (randomLucky < 35)
        {
            typeLucky = 0;
        }
        else if (randomLucky >= 35 && randomLucky < 48)
        {
            typeLucky = 1;
        }
        else if (randomLucky >= 48 && randomLucky < 58)
        {
            typeLucky = 2;
        }
        else if (randomLucky >= 58 && randomLucky < 68)
        {
            typeLucky = 3;
        }
        else if (randomLucky >= 68 && randomLucky < 78)
        {
            typeLucky = 4;
        }
        else if (randomLucky >= 78 && randomLucky < 88)
        {
            typeLucky = 5;
        }
        else if (randomLucky >= 88 && randomLucky < 95)
        {
            typeLucky = 6;
        }
        else if (randomLucky >= 95 && randomLucky < 97)
        {
            typeLucky = 7;
        }
        else if (randomLucky == 97)
        {
            typeLucky = 8;
        }
        else if (randomLucky == 98)
        {
            typeLucky = 9;
        }
        else
        {
            typeLucky = 10;
        }

        // Both lists are indexed by typeLucky, so each needs eleven entries in type order.
        sprBonus.sprite = listSprLucky[typeLucky];
        sprTrans.localScale = new Vector3(scaleItem[typeLucky], scaleItem[typeLucky], 1f);

        // Near either side edge the sideways kick points inward only; e.g. at x 3 it is between -1
        // and 0 after the speed factor. The z of 1 is dropped when the vector becomes a 2D force.
        if (mTrans.position.x >= 2.7f)
        {
            posJump.Set(Random.Range(-0.2f, 0f), 0.7f, 1f);
        }
        else if (mTrans.position.x <= -2.7f)
        {
            posJump.Set(Random.Range(0f, 0.2f), 0.7f, 1f);
        }
        else
        {
            posJump.Set(Random.Range(-0.2f, 0.2f), 0.7f, 1f);
        }

        // Reset here because pooled items are reused; the body's kept velocity is cleared so the
        // impulse starts from rest.
        rBody.velocity = Vector2.zero;
        // The flags are reset so a reused item falls again instead of still homing.
        isDone = false;
        isMoveToPlayer = false;
        rBody.AddForce(posJump * speed, ForceMode2D.Impulse);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !isMoveToPlayer)
        {
            // isDone is cleared so Update starts one collection for this pickup.
            isDone = false;
            isMoveToPlayer = true;
        }
    }

    void Update ()
    {
        if (!isMoveToPlayer)
        {
            if (mTrans.position.y <= -10f)
            {
                PoolUtils.Despawn(mTrans, 0f);
            }
        }
        else
        {
            if(playerObj != null)
            {
                // Re-targeted every frame so the item follows a moving player.
                mTrans.DOMove(playerObj.transform.position, 0.5f).SetEase(Ease.OutQuint);
                // isDone lets WaitCollect start only once, though the tween restarts each frame.
                if (!isDone)
                {
                    StartCoroutine(WaitCollect());
                    isDone = true;
                }
            }
        }
    }

    private IEnumerator WaitCollect()
    {
        // Collection happens 0.5 s after homing begins, whether or not the item has reached the
        // player.
        yield return waitCollect;
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
        playerObj.GetComponent<Player>().SpawEffectTakeBonus();
        UIRewardAll.instance.Vibrate(1);

        int valueLucky = 0;
        switch (typeLucky)
        {
            case 0:
                // Integer division rounds down to hundreds: 1234 gives 1200, so gold is 500 to
                // 2000 in steps of 100.
                int randomGold = (Random.Range(500, 2001) / 100) * 100;
                Debug.Log("randomGold:" + randomGold);
                Singleton<GoldInapp>.Instance.UpdateGold(randomGold, CollectGold.LuckyBonus);
                valueLucky = randomGold;
                break;
            case 1:
                playerObj.GetComponent<PlayerController>().LevelBullUp(1);
                if (SingletonGame<PowerController>.Instance != null)
                {
                    SingletonGame<PowerController>.Instance.UpdateText();
                }
                // Non-gold rewards report an amount of 1 to the talk line.
                valueLucky = 1;
                break;
            case 2:
                playerObj.GetComponent<Player>().SuperPower();
                if (SingletonGame<PowerController>.Instance != null)
                {
                    SingletonGame<PowerController>.Instance.UpdateText();
                }
                valueLucky = 1;
                break;
            case 3:
                ItemManager.life = true;
                playerObj.GetComponent<Player>().safeZone.SetActive(true);
                valueLucky = 1;
                break;
            case 4:
                ItemManager.activeInvi = true;
                valueLucky = 1;
                break;
            case 5:
                ItemManager.activeBoom = true;
                valueLucky = 1;
                break;
            case 6:
                Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.LuckyBonus);
                valueLucky = 1;
                break;
            case 7:
                Singleton<ItemManager>.Instance.AddNormalChest(1);
                valueLucky = 1;
                break;
            case 8:
                Singleton<ItemManager>.Instance.AddEpicChest(1);
                valueLucky = 1;
                break;
            case 9:
                Singleton<ItemManager>.Instance.SetTicketMiniship(1);
                valueLucky = 1;
                break;
            case 10:
                Singleton<ItemManager>.Instance.AddPiece(1);
                valueLucky = 1;
                break;
            default:
                break;
        }

        UIShipTalk.instance.ShowTalk(typeLucky, valueLucky);
        // Kills the homing tweens so they cannot move the item after it is back in the pool.
        mTrans.DOKill();
        PoolUtils.Despawn(mTrans, 0f);
    }
}
