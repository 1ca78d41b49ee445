/*
 * A pooled weekly-quest pickup. It shows the event sprite or the current week's sprite, jumps up
 * with an impulse, and despawns below y -10. Once touched by the player, it homes in and, when a
 * move finishes, credits one quest item to achievements, the weekly quest and the quest UI before
 * returning to the pool.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class ItemQuestController : MonoBehaviour
{
    public SpriteRenderer sprQuest;
    public List<Sprite> listSprQuest;
    public Sprite sprHalloween;

    private float speed = 5f;
    private Transform mTrans;
    private Rigidbody2D rBody;
    private GameObject playerObj;
    private Vector3 posJump;
    private bool isMoveToPlayer;
    private bool isDone;
    private WaitForSeconds waitCollect;

    /// <summary>
    /// Setup runs in Start on first spawn and again from OnEnable when reused from the pool, so
    /// the sprite and jump impulse are applied each time.
    /// </summary>
    void Start ()
    {
        waitCollect = new WaitForSeconds(0.01f);
        rBody = GetComponent<Rigidbody2D>();
        mTrans = gameObject.transform;
        playerObj = GameManager.Instance.player;
        SetupItem();
    }

    private void SetupItem()
    {
        if (ItemManager.isCurrentEvent)
        {
            sprQuest.sprite = sprHalloween;
        }
        else
        {
            // Weeks count from 1, so week 1 uses element 0 of listSprQuest.
            sprQuest.sprite = listSprQuest[Singleton<ItemManager>.Instance.GetCurrentWeek() - 1];
        }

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

        // Same edge-biased jump as the lucky item: the sideways kick is between -1 and 1 after the
        // speed factor, and inward only beyond x 2.7.
        rBody.velocity = Vector2.zero;
        rBody.AddForce(posJump * speed, ForceMode2D.Impulse);
    }

    private void OnEnable()
    {
        isDone = false;
        isMoveToPlayer = false;
        // On first activation OnEnable runs before Start, so rBody is still null and Start does
        // the setup instead.
        if (rBody != null)
        {
            SetupItem();
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !isMoveToPlayer)
        {
            isDone = false;
            isMoveToPlayer = true;
        }
    }

    private void Update()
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
            // A new tween toward the player starts every frame; collection waits for a tween to
            // complete, and isDone keeps WaitCollect to a single run.
            mTrans.DOMove(playerObj.transform.position, 0.5f).SetEase(Ease.OutQuint).OnComplete(() =>
            {
                if (!isDone)
                {
                    StartCoroutine(WaitCollect());
                    isDone = true;
                }
            });
        }
    }

    private IEnumerator WaitCollect()
    {
        yield return waitCollect;
        UIRewardAll.instance.Vibrate(1);
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
        playerObj.GetComponent<Player>().SpawEffectTakeBonus();
        // Adds one to the static counter before UpdateData runs.
        AchivermentManager.collectQuestItem++;
        Singleton<AchivermentManager>.Instance.UpdateData();
        Singleton<ItemManager>.Instance.SetItemWeekyQuest(1);
        UIGameplay.instance.uiQuest.UpdateText();
        mTrans.DOKill();
        PoolUtils.Despawn(mTrans, 0f);
    }
}
