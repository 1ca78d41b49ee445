/*
 * Runs the pong mini-game around a boss fight. Awake registers the static instance and creates the
 * ball if none exists. StartGame centers the ball and launches it at a random angle. It moves the
 * boss and the player into their pong positions, engages both shields, limits the player to
 * horizontal movement, and times the collider re-enabling. StopGame reverses these steps, stops
 * and hides the ball, and plays the score effect. Bot behaviour checks isGameStarted to know when
 * pong is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGPongGame : MonoBehaviour
{
    #region Static
    public static MGPongGame instance;
    #endregion

    public MGBossController mgbc;
    public bool isGameStarted;
    public float playerOffsetY = 5;
    float startAngleOffset = 30;
    public ParticleSystem psStartGame, psScore;
    public Animator gameFieldAnim;
    public float startDelay = 2f;
    public GameObject prefabBall;

    Tween twnScaleEnemy, twnStartPosEnemy, twnStartPosPlayer;

    void Awake()
    {
        instance = this;
        if (MGPongBall.instance == null)
        {
            GameObject go = Instantiate(prefabBall);
            // The ball's existence is attached to this game object through MGAttachExistance.
            MGAttachExistance aex = gameObject.AddComponent<MGAttachExistance>();
            aex.target = go;
            // The ball stays inactive until StartGame turns it on.
            if(gameObject.activeInHierarchy)
            {
                go.SetActive(false);
            }
        }
    }

    public void StartGame()
    {
        isGameStarted = true;
        mgbc.anim.SetBool("isPlayingPong", true);
        MGPongBall.instance.transform.position = Vector3.zero;
        bool leftGoal = false;
        // The launch angle is a random offset within ±startAngleOffset (30°), passed through
        // MGUtils.FullAngleTo360.
        float randomAngle = !leftGoal ? MGUtils.FullAngleTo360(Random.Range(-startAngleOffset, startAngleOffset)) : 180 + Random.Range(-startAngleOffset, startAngleOffset);
        MGPongBall.instance.gameObject.SetActive(true);
        MGPongBall.instance.StartMoving(randomAngle, startDelay);
        if (mgbc != null && mgbc.mgBossMovePong != null)
        {
            MGUtils.KillTween(twnStartPosEnemy);
            // The boss reaches its pong position in half the start delay, which is 1 s with the
            // default of 2.
            twnStartPosEnemy = mgbc.transform.DOMove(new Vector3(0, mgbc.pongOffsetY), startDelay * 0.5f);
            if (mgbc.pongScaleT != null)
            {
                if (twnScaleEnemy is object && twnScaleEnemy.IsActive())
                {
                    twnScaleEnemy.Kill();
                }
                twnScaleEnemy = mgbc.pongScaleT.DOScale(mgbc.pongScale, 0.5f);
            }
            mgbc.mgBossMovePong.Play();
            mgbc.EngageShield(true);
        }

        // Disable the player collider while the player moves into position
        PlayerController.Instance.GetComponent<Collider2D>().enabled = false;

        PlayerController.Instance.canMove = false;
        MGUtils.KillTween(twnStartPosPlayer);
        // With startDelay 2, the player arrives at (0, -5) after 1 s and its collider returns 1 s
        // later. The ball's collider also returns at 2 s, before the ball launches at 2.2 s.
        twnStartPosPlayer = PlayerController.Instance.transform.DOMove(new Vector3(0, -playerOffsetY), startDelay * 0.5f).OnComplete(() =>
        {
            PlayerController.Instance.canMove = true;
                // Re-enable the player collider after 50% of startDelay
            StartCoroutine(DelayEnablePlayerCol());
        });

        // Limit player movement to X axis
        PlayerController.Instance.canMoveY = false;

        if (PlayerController.Instance.frontShield != null)
        {
            PlayerController.Instance.frontShield.Engage(true);
        }
        if (psStartGame != null)
        {
            psStartGame.Play(true);
        }
        if (gameFieldAnim != null)
        {
            gameFieldAnim.Play("Show");
        }

        // Keep the ball collider disabled until startDelay has passed.
        MGPongBall.instance.col.enabled = false;
        StartCoroutine(DelayEnableBallCol());
    }

    IEnumerator DelayEnablePlayerCol()
    {
        yield return new WaitForSeconds(startDelay * 0.5f);
        PlayerController.Instance.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator DelayEnableBallCol()
    {
        yield return new WaitForSeconds(startDelay);
        MGPongBall.instance.col.enabled = true;
    }

    public void StopGame()
    {
        isGameStarted = false;
        if (mgbc != null && mgbc.mgBossMovePong != null)
        {
            mgbc.mgBossMovePong.Stop();
            mgbc.EngageShield(false);
            if (mgbc.pongScaleT != null)
            {
                if (twnScaleEnemy is object && twnScaleEnemy.IsActive())
                {
                    twnScaleEnemy.Kill();
                }
                // The boss's pong scale relaxes back to 1 with an elastic ease.
                twnScaleEnemy = mgbc.pongScaleT.DOScale(1f, 0.5f).SetEase(Ease.OutElastic);
            }
        }
        // The ball is stopped before it is hidden, so it does not keep its old velocity when it is
        // shown again.
        MGPongBall.instance.StopMoving();
        MGPongBall.instance.gameObject.SetActive(false);

        PlayerController.Instance.canMoveY = true;
        if (PlayerController.Instance.frontShield != null)
        {
            PlayerController.Instance.frontShield.Engage(false);
        }
        mgbc.anim.SetBool("isPlayingPong", false);
        if (psScore != null)
        {
            psScore.Play(true);
        }
        if (gameFieldAnim != null)
        {
            gameFieldAnim.Play("Hide");
        }
    }
}
