/*
 * Adds optional behaviors to a pooled enemy. With isShield, a coroutine switches the shield object
 * off and on in a loop. With isDestroyAtt, Update steps the enemy through rising to posYStart and
 * then diving toward a random height while the bomb animation plays. WaitDestroy then explodes the
 * enemy, fires gunAttack, zeroes its health and removes it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class EnemySpecial : MonoBehaviour
{
    public Enemy enemy;
    public GameObject body;

    [Header("ENEMY SHIELD")]
    public bool isShield;
    public float timeDelayShield;

    [Header("ENEMY DESTROY")]
    public Animator animBomb;
    public float posYStart;
    private float posYEnd;
    public bool isDestroyAtt;
    public float timeDelayDestroy;
    public float timeDelayStartMove;
    public float timeStartMove;

    [Header("OBJECT")]
    public GameObject objShield;
    public UbhShotCtrl gunAttack;

    private WaitForSeconds waitDelayShield;
    private WaitForSeconds waitDelayDestroy;
    private WaitForSeconds waitHide;
    private Transform mTrans;
    private float time;
    private int moveStep;

    private void Awake()
    {
        mTrans = gameObject.transform;
        // The delays are fixed from inspector values at Awake, so changing the timing fields
        // afterwards does not affect these waits.
        waitDelayShield = new WaitForSeconds(timeDelayShield);
        waitDelayDestroy = new WaitForSeconds(timeDelayDestroy);
        waitHide = new WaitForSeconds(0.1f);
    }

    private void OnEnable()
    {
        if (body != null)
        {
            body.SetActive(true);
        }

        if (animBomb != null)
        {
            animBomb.enabled = false;
        }
        if (isShield)
        {
            StartCoroutine(WaitDelayShield());
        }

        // OnEnable resets the sequence so a reused instance replays it; the dive target is random
        // between -2.5 and 1.5.
        posYEnd = Random.Range(-2.5f, 1.5f);
        time = 0f;
        moveStep = 0;
    }

    private void Update()
    {
        if(isDestroyAtt)
        {
            time += Time.deltaTime;

            // moveStep lets each phase start once; e.g. timeDelayStartMove 1, timeStartMove 2 and
            // timeDelayDestroy 1.5 rise at 1 s, dive at 3 s and explode at 4.5 s.
            if (time >= timeDelayStartMove && moveStep == 0)
            {
                mTrans.DOMoveY(posYStart, 1f);
                time = 0f;
                moveStep++;
            }

            if(time >= timeStartMove && moveStep == 1)
            {
                animBomb.enabled = true;
                mTrans.DOMoveY(posYEnd, timeDelayDestroy);
                StartCoroutine(WaitDestroy());
                moveStep++;
            }
        }
    }

    private IEnumerator WaitDelayShield()
    {
        yield return waitDelayShield;
        objShield.SetActive(true);
        // The shield is off for timeDelayShield, then on for the same time, then the cycle
        // restarts while the object stays active.
        yield return waitDelayShield;
        objShield.SetActive(false);
        StartCoroutine(WaitDelayShield());
    }

    private IEnumerator WaitDestroy()
    {
        yield return waitDelayDestroy;
        body.SetActive(false);
        PoolUtils.Spawn("EffHitBull8", mTrans.position, Quaternion.identity);
        gunAttack.StartShotRoutine();
        yield return waitHide;
        enemy.health = 0f;
        if (!enemy.enemyOld)
        {
            PoolUtils.Despawn(mTrans, true);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
