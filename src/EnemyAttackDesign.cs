/*
 * Decides which enemies leave formation to fly an attack path, and configures them. Start picks
 * timing and limits from the game mode: campaign values come from the loaded level data and the
 * difficulty, while event and versus values are computed from the level or the wave.
 * SetInfoNextWave picks a path type and whether fliers go as a group, and SetPosGroup builds the
 * shared formation arrays. CheckActiveFly, given an enemy transform, rolls whether that enemy
 * flies and hands it waypoints and a delay. countEnemy, reset each wave, caps how many enemies
 * fly.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAttackDesign : MonoBehaviour
{
    public static EnemyAttackDesign instance;

    [Header("FlyAttack"), Range(0, 11)]
    public int countEnemy;
    public int maxEnemyFly; 
    [Range(0, 101)]
    public int maxFlyAttack;
    public float timeDelayFly;
    public float timeFly;
    public float timeWaitNextFly;
    public float speedFlyBullet;
    public float delayFlyBullet;
    public int typeFlyPath;
    /// <summary>
    /// Five waypoints for the group leader; listPosPath1 to listPosPath4 hold the same points
    /// shifted sideways for the other members.
    /// </summary>
    public Vector3[] listPosPath;
    public List<EnemyFlyPath> path;
    public Vector3[] listPosPath1;
    public Vector3[] listPosPath2;
    public Vector3[] listPosPath3;
    public Vector3[] listPosPath4;

    private Enemy enemy;
    private int randomFlyAttack;
    private Vector3 posRandom;
    private Vector3 posNextInGroup;
    public int goGroup;
    private int percentRandom;
    private LevelDesign levelDesign;
    /// <summary>
    /// Indexed by ItemManager.activeTourCP minus one, so that value must be 1 to 6.
    /// </summary>
    private float[] percentSpecialPVP = { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f };
    private float[] percentSpecialTour = { 0.2f, 0.25f, 0.3f, 0.35f, 0.4f };

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Each path array holds five points; SetPosGroup and CheckActiveFly write indexes 0 to 4.
        listPosPath = new Vector3[5];
        listPosPath1 = new Vector3[5];
        listPosPath2 = new Vector3[5];
        listPosPath3 = new Vector3[5];
        listPosPath4 = new Vector3[5];

        if (GameManager.Instance.isCampaign)
        {
            levelDesign = new LevelDesign();
            // Relies on listLevel already being filled; if no entry matches levelScene,
            // levelDesign stays a fresh record whose fields are zero.
            for (int i = 0; i < LoadLevelDesign.instance.listLevel.Count; i++)
            {
                if (GameManager.levelScene == LoadLevelDesign.instance.listLevel[i].level)
                {
                    levelDesign = LoadLevelDesign.instance.listLevel[i];
                    timeFly = levelDesign.timeFly;
                    speedFlyBullet = levelDesign.speedFlyBullet;
                    delayFlyBullet = levelDesign.delayFlyBullet;
                    timeWaitNextFly = Random.Range(2f, 4f);
                    break;
                }
            }

            // Difficulties 1 and 2 shorten flight time and shot delay and speed up bullets; e.g.
            // timeFly 10 and speed 5 at difficulty 2 become about 8.33 and 6. Other difficulties
            // keep the level values.
            if (GameManager.difficultLevelCampaign == 1)
            {
                timeFly = levelDesign.timeFly / 1.1f;
                speedFlyBullet = levelDesign.speedFlyBullet * 1.1f;
                delayFlyBullet = levelDesign.delayFlyBullet / 1.1f;
            }
            else if (GameManager.difficultLevelCampaign == 2)
            {
                timeFly = levelDesign.timeFly / 1.2f;
                speedFlyBullet = levelDesign.speedFlyBullet * 1.2f;
                delayFlyBullet = levelDesign.delayFlyBullet / 1.2f;
            }
        }
        else if (GameManager.Instance.isEvent)
        {
            // Integer division: levelScene 12 gives 1 + 2 = 3 fliers and maxFlyAttack 4 + 6 = 10,
            // with timeFly 8.5, bullet speed 4.2 and bullet delay 2.4.
            maxEnemyFly = 1 + GameManager.levelScene / 5;
            if (maxEnemyFly > 3)
            {
                maxEnemyFly = 3;
            }
            maxFlyAttack = 4 + GameManager.levelScene / 2;

            timeFly = 10f - GameManager.levelScene / 8f;
            timeWaitNextFly = Random.Range(2f, 5f);
            speedFlyBullet = 3 + GameManager.levelScene / 10f;
            delayFlyBullet = 3 - GameManager.levelScene / 20f;
            timeDelayFly = Random.Range(1f, 3.5f);

            SetInfoNextWave();
        }
        else if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP || GameManager.Instance.pvpTeam)
        {
            // With wave 7 and activeTourCP 3 (factor 0.7): 1 + 7/3 = 3 fliers, maxFlyAttack 10 +
            // (int)9.8 = 19, timeFly about 7.14 and bullet speed 5.6.
            maxEnemyFly = 1 + SingletonGame<LevelManager>.Instance.GetWave() / 3;
            if (maxEnemyFly > 5)
            {
                maxEnemyFly = 5;
            }
            maxFlyAttack = 10 + (int)(percentSpecialPVP[(int)ItemManager.activeTourCP - 1] * SingletonGame<LevelManager>.Instance.GetWave() * 2f);

            timeFly = 5f / percentSpecialPVP[(int)ItemManager.activeTourCP - 1];
            timeWaitNextFly = Random.Range(2f, 4f);
            speedFlyBullet = 8f * percentSpecialPVP[(int)ItemManager.activeTourCP - 1];
            delayFlyBullet = 1.5f;
            timeDelayFly = Random.Range(0.5f, 3f);

            SetInfoNextWave();
        }
    }

    public void SetInfoNextWave()
    {
        // Resetting the counter reopens the fly quota for the new wave.
        countEnemy = 0;
        if (GameManager.Instance.isCampaign)
        {
            // Non-matching entries before the match set maxEnemyFly to 0, but a match overwrites
            // it. If no entry matches this wave, maxEnemyFly stays 0 and no enemy flies, while
            // typeFlyPath and goGroup keep their previous values.
            for (int i = 0; i < levelDesign.listWave.Count; i++)
            {
                if (SingletonGame<LevelManager>.Instance.GetWave() == levelDesign.listWave[i].wave)
                {
                    typeFlyPath = levelDesign.listWave[i].typeFlyPath;
                    maxEnemyFly = levelDesign.listWave[i].maxEnemyFly;
                    maxFlyAttack = levelDesign.listWave[i].maxFlyAttack;
                    goGroup = levelDesign.listWave[i].goGroup;
                    break;
                }
                else
                {
                    maxEnemyFly = 0;
                }
            }
        }
        else
        {
            // Values 30 to 100 (71 of 101) pick a prefab path by index; 0 to 29 give -1, meaning
            // random waypoints.
            percentRandom = Random.Range(0, 101);
            if (percentRandom >= 30)
            {
                typeFlyPath = Random.Range(0, path.Count);
            }
            else
            {
                typeFlyPath = -1;
            }

            // Integer Range excludes the top value, so this is 0 or 1, and 1 means the fliers go
            // as a group.
            goGroup = Random.Range(0, 2);
        }

        if (typeFlyPath >= 0)
        {
            if (goGroup == 1)
            {
                SetPosGroup(false);
            }
        }
        else
        {
            if (goGroup == 1)
            {
                SetPosGroup(true);
            }
        }
    }

    private void SetPosGroup(bool isRandomPath)
    {
        for (int i = 0; i < path.Count; i++)
        {
            path[i].gameObject.SetActive(false);
        }

        posNextInGroup.Set(1f, 0f, 0f);

        if (isRandomPath)
        {
            // Points stay within x -4 to 4 and may drop further down with each step: up to 3, 5,
            // then 8 units below zero.
            posRandom.Set(Random.Range(-4f, 4f), Random.Range(0f, -3f), 0f);
            listPosPath[0] = posRandom;

            posRandom.Set(Random.Range(-4f, 4f), Random.Range(0f, -5f), 0f);
            listPosPath[1] = posRandom;

            posRandom.Set(Random.Range(-4f, 4f), Random.Range(0f, -8f), 0f);
            listPosPath[2] = posRandom;

            posRandom.Set(Random.Range(-4f, 4f), Random.Range(0f, -8f), 0f);
            listPosPath[3] = posRandom;

            posRandom.Set(Random.Range(-4f, 4f), Random.Range(0f, -8f), 0f);
            listPosPath[4] = posRandom;
        }
        else
        {
            // Copies world positions; a path may have at most five transforms, and with fewer, the
            // later slots keep their earlier values.
            for (int i = 0; i < path[typeFlyPath].listTrans.Count; i++)
            {
                listPosPath[i] = path[typeFlyPath].listTrans[i].position;
            }
        }

        // Example: leader point (0, -2) gives (-1, -2), (-2, -2), (1, -2) and (2, -2) in arrays 1
        // to 4.
        for (int i = 0; i < listPosPath.Length; i++)
        {
            listPosPath1[i] = listPosPath[i] - posNextInGroup;
            listPosPath2[i] = listPosPath[i] - posNextInGroup - posNextInGroup;
            listPosPath3[i] = listPosPath[i] + posNextInGroup;
            listPosPath4[i] = listPosPath[i] + posNextInGroup + posNextInGroup;
        }
    }

    public void CheckActiveFly(Transform enemyTrans, bool isMiniEnemy = false)
    {
        // Mini enemies override the timing, set maxFlyAttack to 100 so every roll succeeds, and
        // rebuild the group formation for the current path type.
        if (isMiniEnemy)
        {
            timeFly = 7f;
            timeDelayFly = 0.5f;
            timeWaitNextFly = 4f;
            maxFlyAttack = 100;

            if (typeFlyPath >= 0)
            {
                if (goGroup == 1)
                {
                    SetPosGroup(false);
                }
            }
            else
            {
                if (goGroup == 1)
                {
                    SetPosGroup(true);
                }
            }
        }

        // Stops once the wave's quota is used; with maxEnemyFly 0 nothing flies.
        if (countEnemy >= maxEnemyFly)
        {
            return;
        }

        enemy = enemyTrans.GetComponent<Enemy>();

        // The roll is 0 to 100 inclusive and passes when it is at most maxFlyAttack; e.g. 19
        // passes 20 of 101 values.
        randomFlyAttack = Random.Range(0, 101);
        if (randomFlyAttack > maxFlyAttack)
        {
            enemy.isFlyAttack = false;
            return;
        }

        Debug.Log("Fly");
        countEnemy++;
        Debug.Log("countEnemy:" + countEnemy);

        enemy.isFlyAttack = true;
        enemy.hp *= 2f;

        // Only enemies with a fly shot get the mode's bullet speed and delay, and flyWeapon must
        // have at least one shot entry.
        if (enemy.ubhShotFly != null)
        {
            enemy.ubhShotFly._BulletSpeed = speedFlyBullet;
            enemy.flyWeapon._ShotList[0]._AfterDelay = delayFlyBullet;
        }

        if (goGroup == 1)
        {
            // Order 1 to 5 places the leader, then alternates left and right at -1, +1, -2 and +2
            // units; counts above five leave posRandomFly unchanged. Enemies receive the arrays
            // themselves, so members of a group share them.
            switch (countEnemy)
            {
                case 1:
                    enemy.posRandomFly = listPosPath;
                    Debug.Log("listPosPath:" + listPosPath[0]);
                    break;
                case 2:
                    enemy.posRandomFly = listPosPath1;
                    break;
                case 3:
                    enemy.posRandomFly = listPosPath3;
                    break;
                case 4:
                    enemy.posRandomFly = listPosPath2;
                    break;
                case 5:
                    enemy.posRandomFly = listPosPath4;
                    break;
                default:
                    break;
            }
            Debug.Log("Fly1");
        }
        else
        {
            // Each solo flier waits 0.2 s longer than the one before, e.g. 1.0 becomes 1.2, then
            // 1.4, which staggers the launches.
            timeDelayFly += 0.2f;
            Debug.Log("Fly2");
            if (typeFlyPath < 0)
            {
                // These points are relative to the enemy's current height, and posRandomFly must
                // already hold five entries.
                posRandom.Set(Random.Range(-4f, 4f), enemyTrans.position.y + Random.Range(0f, -3f), 0f);
                enemy.posRandomFly[0] = posRandom;

                posRandom.Set(Random.Range(-4f, 4f), enemyTrans.position.y + Random.Range(0f, -5f), 0f);
                enemy.posRandomFly[1] = posRandom;

                posRandom.Set(Random.Range(-4f, 4f), enemyTrans.position.y + Random.Range(0f, -9f), 0f);
                enemy.posRandomFly[2] = posRandom;

                posRandom.Set(Random.Range(-4f, 4f), enemyTrans.position.y + Random.Range(0f, -9f), 0f);
                enemy.posRandomFly[3] = posRandom;

                posRandom.Set(Random.Range(-4f, 4f), enemyTrans.position.y + Random.Range(0f, -9f), 0f);
                enemy.posRandomFly[4] = posRandom;
                Debug.Log("enemy.posRandomFly[4]:" + enemy.posRandomFly[4]);
            }
            else
            {
                for (int i = 0; i < path[typeFlyPath].listTrans.Count; i++)
                {
                    enemy.posRandomFly[i] = path[typeFlyPath].listTrans[i].position;
                }
            }
        }

        enemy.delayFly = timeDelayFly;
    }
}
