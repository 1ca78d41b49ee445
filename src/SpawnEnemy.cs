/*
 * Reads two parallel JSON arrays from Resources: one holds per-enemy combat settings, and the
 * other, under "Paths/", holds flight settings. When spawning starts, each index pair becomes one
 * pooled enemy that appears after its own delay. Start loads both tables and then deactivates the
 * object, so it must be active again before StartSpawn runs its coroutines. StartSpawn first
 * settles HP bonuses from the game mode, then parses every entry and starts one SPawn coroutine
 * per entry. The static count is set to the entry count, and Update destroys the spawner during
 * play once count is zero or below.
 */
using System.Collections;
using System;
using UnityEngine;
using LitJson;
using JsonFx.Json;

#pragma warning disable 649

public class SpawnEnemy : BaseSpawner
{

    /// <summary>
    /// Static, so every SpawnEnemy instance shares it; StartSpawn overwrites it with this spawner's
    /// entry count, and Update compares it with zero.
    /// </summary>
    public static int count = 0;

    public bool isWaveSwapp;
    public float delayStartSwapp;  // delaybudau ban cho enemy xuat hien fup eplayer
    public bool startCheckEnd;
    public string nameData;
    public bool checkMove;
    public bool nowEndMove; // endless k move ngay luc vua ban ra 

    /// <summary>
    /// Passed unchanged as the last argument of every enemy's SetInfo; the inspector limits it to
    /// 0..3.
    /// </summary>
    [Range(0, 3)]
    public float randomTimeShot;
    /// <summary>
    /// Handed to every EnemyFly.StartFly call as its final argument.
    /// </summary>
    public float timedelayMoveEndless = 5;
    private int levelEndless;
    /// <summary>
    /// Added to each spawned enemy's HP, whether that HP comes from the data or from forceHP; it
    /// stays 0 unless one of the mode methods sets it.
    /// </summary>
    private int hpBonus;
    /// <summary>
    /// Added to each enemy's bullet speed in SPawn, after the data value has been clamped.
    /// </summary>
    private float speedBullBonus;
    private Transform mTransform;
    /// <summary>
    /// When non-zero, replaces the data HP of every enemy this spawner creates; it is set only
    /// through ForceChangeHP.
    /// </summary>
    private int forceHP = 0;

    /// <summary>
    /// Entry i of eData is paired with entry i of ePathData when enemies are built.
    /// </summary>
    LitJson.JsonData eData;
    LitJson.JsonData ePathData;

    private int level;
    private int wave;

    /// <summary>
    /// Runs on every activation, not only the first, so the shared swap list is cleared and the
    /// delayed event is scheduled again each time.
    /// </summary>
    void OnEnable()
    {
        if (isWaveSwapp)
        {
            GAMESTATE.listSwappEne.Clear();
            StartCoroutine(StartSwapp());
        }
    }
    /// <summary>
    /// Waits delayStartSwapp seconds of scaled time, then raises the event; disabling the object
    /// before then stops the coroutine, so the event is not raised.
    /// </summary>
    private IEnumerator StartSwapp()
    {
        yield return new WaitForSeconds(delayStartSwapp);
        EventManager.TriggerEvent("SwappedEnemy");
    }
    void Awake()
    {
        // Cached so the spawn coroutines can parent enemies and read rotation from this transform.
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        // A mismatch between the two tables is only logged here, but StartSpawn still reads
        // ePathData[i] for every enemy index.
        eData = loadData(nameData);
        ePathData = loadData("Paths/" + nameData);
        if (eData.Count != ePathData.Count)
        {
            BPDebug.LogMessage("================ Cần xem lại Data, Level này bị lỗi: " + nameData, false);
        }
        // The spawner stays hidden until it is re-enabled, which StartSpawn needs because
        // coroutines cannot start on an inactive object.
        gameObject.SetActive(false);
    }

    public override void StartSpawn()
    {
        // Must run before the coroutines start, because each SPawn reads forceHP and hpBonus when
        // its enemy appears.
        CheckCustomizeHP();
        count = eData.Count;
        ItemManager.enemyDeathCount = 0;

        // In the tutorial the first-wave bonus index is set and then overwritten with the
        // second-wave config when firstWave is false; in either case nextBonusIndex advances by
        // one.
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            ItemManager.spawBonusIndex = TSingleton<GameContext>.Instance.tutorialWave1BonusIndexConfig[0];

            if (!TSingleton<GameContext>.Instance.firstWave)
            {
                Singleton<AnalysticManager>.Instance.SetGameStateProperties((int)BATTLE_STATUS.TUTORIAL_2ND_WAVE);
                ItemManager.spawBonusIndex = TSingleton<GameContext>.Instance.tutorialWave2BonusIndexConfig[0];
            }
            else
            {
                Singleton<AnalysticManager>.Instance.SetGameStateProperties((int)BATTLE_STATUS.TUTORIAL_1ST_WAVE);
            }

            TSingleton<GameContext>.Instance.nextBonusIndex++;
        }

        int totalEne = eData.Count;
        for (int i = 0; i < totalEne; i++)
        {
            EnemyObject ene = new EnemyObject();
            EnemyFlyObject eneFly = new EnemyFlyObject();


            // Required keys are parsed from their string form, so a missing key or a malformed
            // value throws and ends the loop for the remaining entries.
            ene.hp = int.Parse(eData[i]["Hp"].ToString());
            ene.pointForDie = int.Parse(eData[i]["point"].ToString());
            ene.dropBonus = bool.Parse(eData[i]["isDrop"].ToString());
            ene.dropType = 0;// 0 la khong phai sao chi bomb, 1 star, // 2 bomn get full hp, // 3 bomb get full hp
            // Optional keys leave the field at its default (0 or false) when they are absent.
            if (eData[i].ContainsKey("dropType"))
            {
                ene.dropType = int.Parse(eData[i]["dropType"].ToString());
            }
            ene.percentBonus = int.Parse(eData[i]["percentDrop"].ToString());

            ene.isFire = bool.Parse(eData[i]["isFire"].ToString());
            ene.isLoop = bool.Parse(eData[i]["isLoop"].ToString());
            ene.timeLoop = float.Parse(eData[i]["timeLoop"].ToString());
            ene.delayStartFire = float.Parse(eData[i]["delayStartFire"].ToString());
            ene.speedBullet = float.Parse(eData[i]["speedBullet"].ToString());
         
            if (eData[i].Keys.Contains("isFrozenAttack")) {
                ene.isFrozenAttack = bool.Parse(eData[i]["isFrozenAttack"].ToString());
            }

            // If isShield is present, timeDelayShield must also be present.
            if (eData[i].Keys.Contains("isShield"))
            {
                ene.isShield = bool.Parse(eData[i]["isShield"].ToString());
                ene.timeDelayShield = float.Parse(eData[i]["timeDelayShield"].ToString());
            }

            if (eData[i].Keys.Contains("typeEnemy"))
            {
                ene.typeEnemy = int.Parse(eData[i]["typeEnemy"].ToString());
            }

            // Clamps the data speed into 2..13, so 20 becomes 13 and 1.5 becomes 2.
            if (ene.speedBullet > 13) {
                ene.speedBullet = 13;
            }

            if (ene.speedBullet < 2) {
                ene.speedBullet = 2;
            }


            if (eData[i].Keys.Contains("isFireBomb"))
            {
                ene.isFireBomb = bool.Parse(eData[i]["isFireBomb"].ToString());
            }

            eneFly.isCuver = bool.Parse(ePathData[i]["isCuver"].ToString());
            eneFly.loopPath = bool.Parse(ePathData[i]["loopPath"].ToString());
            eneFly.delayTimeStart = float.Parse(ePathData[i]["delayTimeStart"].ToString());
            eneFly.durationMove = float.Parse(ePathData[i]["durationMove"].ToString());
            eneFly.hitTofly = bool.Parse(ePathData[i]["hitToFly"].ToString());
            eneFly.durationHit = float.Parse(ePathData[i]["durationHit"].ToString());
            eneFly.jumpToChar = bool.Parse(ePathData[i]["jumpToChar"].ToString());
            eneFly.delayJump = float.Parse(ePathData[i]["delayJump"].ToString());
            eneFly.moveToChar = bool.Parse(ePathData[i]["moveToChar"].ToString());
            eneFly.durationMoveToChar = float.Parse(ePathData[i]["durationMoveToChar"].ToString());
            eneFly.newType = bool.Parse(ePathData[i]["newType"].ToString());

            if (ePathData[i].Keys.Contains("flyEndless"))
            {
                eneFly.flyEndless = float.Parse(ePathData[i]["flyEndless"].ToString());
            }


            // Path points are stored as flat keys; totalPaths 3 reads x0..x2 and y0..y2, and z is
            // always 0.
            Vector3[] paths = new Vector3[int.Parse(ePathData[i]["totalPaths"].ToString())];
            for (int k = 0; k < paths.Length; k++)
            {
                float x = float.Parse(ePathData[i]["x" + k].ToString());
                float y = float.Parse(ePathData[i]["y" + k].ToString());
                Vector3 point = new Vector3(x, y, 0f);
                paths[k] = point;
            }
            eneFly.paths = paths;


            if (ePathData[i].Keys.Contains("isSquidMove"))
            {
                eneFly.isSquidMove = bool.Parse(ePathData[i]["isSquidMove"].ToString());
                eneFly.timeDelayMoveSquid = float.Parse(ePathData[i]["timeDelayMoveSquid"].ToString());
                eneFly.durationSquidMove = float.Parse(ePathData[i]["durationSquidMove"].ToString());
                eneFly.durationBetweentSquidMove = float.Parse(ePathData[i]["durationBetweentSquidMove"].ToString());
            }

            if (ePathData[i].Keys.Contains("isMoveRound"))
            {
                eneFly.isMoveRound = bool.Parse(ePathData[i]["isMoveRound"].ToString());
                eneFly.isLoopMoveAroud = bool.Parse(ePathData[i]["isLoopMoveAroud"].ToString());
                eneFly.delayStartMoveAround = float.Parse(ePathData[i]["delayStartMoveAround"].ToString());
                eneFly.delayNextMoveAround = float.Parse(ePathData[i]["delayNextMoveAround"].ToString());
            }

            if (ePathData[i].Keys.Contains("isSwapped"))
            {
                eneFly.isSwapped = bool.Parse(ePathData[i]["isSwapped"].ToString());
                eneFly.nextSwad = float.Parse(ePathData[i]["nextSwad"].ToString());
            }

            if (ePathData[i].Keys.Contains("isMoveType2"))
            {
                eneFly.isMoveType2 = bool.Parse(ePathData[i]["isMoveType2"].ToString());
                eneFly.durationTransit = float.Parse(ePathData[i]["durationTransit"].ToString());
                eneFly.durationMove2 = float.Parse(ePathData[i]["durationMove2"].ToString());
                eneFly.speedMove2 = float.Parse(ePathData[i]["speedMove2"].ToString());
                eneFly.durationNextPointV2 = float.Parse(ePathData[i]["durationNextPointV2"].ToString());
            }

            if (ePathData[i].Keys.Contains("isNewApear"))
            {
                eneFly.isNewApear = int.Parse(ePathData[i]["isNewApear"].ToString());
            }

            if (ePathData[i].Keys.Contains("totalPathsV2"))
            {
                // The second path uses keys xV2k and yV2k in the same way as the first.
                Vector3[] pathsV2 = new Vector3[int.Parse(ePathData[i]["totalPathsV2"].ToString())];
                for (int k = 0; k < pathsV2.Length; k++)
                {
                    float x = float.Parse(ePathData[i]["xV2" + k].ToString());
                    float y = float.Parse(ePathData[i]["yV2" + k].ToString());
                    Vector3 point = new Vector3(x, y, 0f);
                    pathsV2[k] = point;
                }
                eneFly.pathsV2 = pathsV2;
            }

            if (ePathData[i].ContainsKey("isSwappedEnemy"))
            {
                eneFly.isSwappedEnemy = bool.Parse(ePathData[i]["isSwappedEnemy"].ToString());
                eneFly.durationSwap = float.Parse(ePathData[i]["durationSwap"].ToString());
                eneFly.totalPointSwapp = int.Parse(ePathData[i]["totalPointSwapp"].ToString());
                // The array length is read again from totalPointSwapp; keys ID0..ID(n-1) fill it.
                int[] pathPoinSwap = new int[int.Parse(ePathData[i]["totalPointSwapp"].ToString())];
                eneFly.idSwapp = int.Parse(ePathData[i]["idSwapp"].ToString());
                for (int k = 0; k < pathPoinSwap.Length; k++)
                {
                    pathPoinSwap[k] = int.Parse(ePathData[i]["ID" + k].ToString());
                }
                eneFly.pathsPointSwap = pathPoinSwap;
            }

            if (ePathData[i].ContainsKey("isTeleEnemy"))
            {
                eneFly.isTeleEnemy = bool.Parse(ePathData[i]["isTeleEnemy"].ToString());
                eneFly.timeBetwenMove = float.Parse(ePathData[i]["timeBetwenMove"].ToString());
                eneFly.durationMoveTele = float.Parse(ePathData[i]["durationMoveTele"].ToString());
            }



            // Zeroes the start delay, so SPawn places the enemy at once and StartFly also receives
            // a delay of 0.
            if (nowEndMove)
            {
                eneFly.delayTimeStart = 0;
            }
            // Each enemy gets its own coroutine, so the loop does not wait and enemies appear
            // independently after their delays.
            StartCoroutine(SPawn(ene, eneFly));
        }
        // Set as soon as the coroutines are started, so Update checks count even before any enemy
        // has appeared.
        startCheckEnd = true;
    }

    /// <summary>
    /// The mode checks run in order: tournament, then PvP, then endless. In a tournament, a
    /// non-zero bossHP wins over enemyHP and becomes forceHP, and nothing changes when
    /// TourLevelInfo is null. In the other modes, the league index is CalcCPRange minus one, so
    /// range 1 gives index 0.
    /// </summary>
    private void CheckCustomizeHP()
    {
        if (GameManager.Instance.isTournament)
        {
            TourLevelInfo tourLevelInfo = SingletonGame<LevelManager>.Instance.TourLevelInfo;
            if (tourLevelInfo != null)
            {
                if (tourLevelInfo.bossHP != 0)
                {
                    ForceChangeHP((int)tourLevelInfo.bossHP);
                }
                else
                {
                    ForceChangeHP((int)tourLevelInfo.enemyHP);
                }
            }
        }
        else if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
        {
            int leagueIndex = (int)RoomManager.CalcCPRange() - 1;
            ChangePVPConfigHPAndSpeed(SingletonGame<LevelManager>.Instance.GetWave(), leagueIndex);
        }
        else if (GameManager.Instance.endless)
        {
            int leagueIndex = (int)RoomManager.CalcCPRange() - 1;
            ChangeEndlessConfigHPAndSpeed(SingletonGame<LevelManager>.Instance.GetWave(), leagueIndex);
        }
    }

    /// <summary>
    /// lvl / 3 and lvl / 10 are integer divisions. For lvl 8 and league 1 the bonus is 2 * 2 = 4.
    /// For lvl 25 and league 1 it is 2 * 1 + 2 * 3 = 8.
    /// </summary>
    public void ChangeEndlessConfigHPAndSpeed(int lvl, int leagueIndex)
    {
        levelEndless = lvl;
        if (lvl < 10)
        {
            hpBonus = Mathf.CeilToInt(lvl / 3) * (leagueIndex + 1);
        }
        else
        {
            hpBonus = (lvl / 10) * leagueIndex + (leagueIndex + 1) * 3;
        }
    }

    /// <summary>
    /// Uses the same formula below wave 7. From wave 7 the bonus is 2 * (lvl / 3) * (league + 1),
    /// so lvl 7 with league 0 gives 2 * 2 * 1 = 4.
    /// </summary>
    public void ChangePVPConfigHPAndSpeed(int lvl, int leagueIndex)
    {
        levelEndless = lvl;
        if (lvl < 7)
        {
            hpBonus = Mathf.CeilToInt(lvl / 3) * (leagueIndex + 1);
        }
        else
        {
            hpBonus = 2 * (lvl / 3) * (leagueIndex + 1);
        }
    }

    public void ForceChangeHP(int enemyHP)
    {
        forceHP = enemyHP;
    }

    public void ReplaceHP(int hp)
    {

    }

    /// <summary>
    /// Waits the entry's start delay, then picks a pool key: the squid prefab wins over the
    /// teleport prefab, which wins over the default. Every enemy is requested at (8, 0, 0) with
    /// this spawner's rotation.
    /// </summary>
    IEnumerator SPawn(EnemyObject ene, EnemyFlyObject eneFly)
    {
        yield return new WaitForSeconds(eneFly.delayTimeStart);
        Vector3 posSpawn = new Vector3(8, 0f, 0f);
        Transform trans;
        if (eneFly.isSquidMove)
        {
            trans = PoolUtils.Spawn("EnemySquid", posSpawn, mTransform.rotation);
        }
        else
        {
            if (eneFly.isTeleEnemy)
            {
                trans = PoolUtils.Spawn("EnemyGun", posSpawn, mTransform.rotation);
            }
            else
            {
                trans = PoolUtils.Spawn("EnemyNew", posSpawn, mTransform.rotation);
            }
        }

        // Enemies are parented here, so destroying the spawner in Update also destroys any of them
        // still attached.
        trans.parent = mTransform;
        EnemyFly enemyFly = trans.GetComponent<EnemyFly>();
        Enemy enemy = trans.GetComponent<Enemy>();
        // HP is forceHP + hpBonus when forceHP is set, otherwise data hp + hpBonus; for example,
        // data hp 5 with bonus 4 gives 9, and forceHP 50 with bonus 4 gives 54.
        enemy.SetInfo(forceHP != 0 ? (forceHP + hpBonus) : (ene.hp + hpBonus), ene.percentBonus,
         ene.dropType, ene.pointForDie, ene.delayStartFire,ene.speedBullet + speedBullBonus, ene.isFire,
         ene.isFireBomb, ene.isLoop, ene.timeLoop, ene.isShield, ene.timeDelayShield,
         ene.isFrozenAttack, ene.typeEnemy, randomTimeShot);
        enemyFly.StartFly(eneFly.paths, eneFly.loopPath, eneFly.isCuver, eneFly.durationMove,
         eneFly.hitTofly, eneFly.durationHit, eneFly.jumpToChar, eneFly.delayJump, eneFly.moveToChar,
          eneFly.durationMoveToChar, eneFly.newType, eneFly.delayTimeStart, eneFly.isSquidMove, 
          eneFly.timeDelayMoveSquid, eneFly.durationSquidMove, eneFly.durationBetweentSquidMove, 
          eneFly.isMoveRound, eneFly.isLoopMoveAroud, eneFly.delayStartMoveAround, eneFly.delayNextMoveAround,
           eneFly.nextSwad, eneFly.isSwapped, eneFly.isMoveType2, eneFly.durationNextPointV2, 
           eneFly.durationTransit, eneFly.durationMove2, eneFly.speedMove2, eneFly.pathsV2, 
           eneFly.isNewApear, eneFly.isSwappedEnemy, eneFly.durationSwap, eneFly.totalPointSwapp, 
           eneFly.pathsPointSwap, eneFly.idSwapp, eneFly.isTeleEnemy, eneFly.timeBetwenMove, 
           eneFly.durationMoveTele, eneFly.flyEndless, timedelayMoveEndless);
        // With checkMove the enemy's start receives the path's move duration; otherwise it
        // receives 0.
        if (checkMove)
        {
            enemy.StartNew(eneFly.durationMove, 0);
        }
        else
        {
            enemy.StartNew(0f, 0);
        }

    }
    void Update()
    {
        if (startCheckEnd && GameManager.state == GameManager.State.Playing)
        {
            if (count <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Returns null when no asset named fileName exists under Resources/DataEnemy.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset dataelement = (TextAsset)Resources.Load("DataEnemy/" + fileName);
        if (dataelement != null)
        {
            return JsonMapper.ToObject(dataelement.text);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Reads from the same folder but deserializes straight into T with JsonFx instead of LitJson.
    /// </summary>
    public static T loadData<T>(string fileName)
    {
        TextAsset dataelement = (TextAsset)Resources.Load("DataEnemy/" + fileName);

        return JsonFx.Json.JsonReader.Deserialize<T>(dataelement.ToString());
    }

}
