/*
 * Loads a rock wave from a JSON array under Resources "DataRockWave" and, once spawning starts,
 * runs one coroutine per entry. Each coroutine waits out WaitStart and the entry's delay, then
 * places a pooled stone offset along the spawner's rotation. Start deactivates the object until it
 * is re-enabled for StartSpawn. A per-instance counter drops as stones are placed; after the last
 * one, CheckDestroy polls for remaining stones and Update also destroys the spawner after 6
 * seconds of play.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using JsonFx.Json;

#pragma warning disable 649

public class SpawnRock : BaseSpawner
{

    /// <summary>
    /// Set to the entry count in StartSpawn and decremented as each stone is placed.
    /// </summary>
    int count = 0;

    float sec = 0;

    public string nameData;

    public Vector3 posSpawn;
    private int hpBonus;
    private bool checkTime;
    /// <summary>
    /// Seconds since StartSpawn, added up in Update; each SPawn resets it to 0 when it begins.
    /// </summary>
    public float checkt;
    private bool startCheckEnd = false;
    private Transform mTransform;

    JsonData rockData;

    Stone stone;

    void Awake()
    {
        mTransform = transform;
    }

    void Start()
    {
        rockData = loadData(nameData);
        gameObject.SetActive(false);
    }

    public override void StartSpawn()
    {
        CheckCustomizeHP();
        checkTime = true;
        count = rockData.Count;

        for (int i = 0; i < rockData.Count; i++)
        {
            StoneObject ro = new StoneObject();
                ro.x = float.Parse(rockData[i]["x"].ToString());
                ro.isDrop = bool.Parse(rockData[i]["isDrop"].ToString());
                ro.point = int.Parse(rockData[i]["point"].ToString());
                ro.type = int.Parse(rockData[i]["type"].ToString());
                // Adds 3 points of drop chance per type level, so type 2 with percentDrop 10 gives
                // 16.
                ro.percentDrop = int.Parse(rockData[i]["percentDrop"].ToString()) + 3 * ro.type;
                ro.hp = float.Parse(rockData[i]["hp"].ToString());
                ro.speed = float.Parse(rockData[i]["speed"].ToString());
                ro.delayTime = float.Parse(rockData[i]["delayTime"].ToString());
            StartCoroutine(SPawn(ro));
        }
    }

    private void CheckCustomizeHP()
    {
        if (GameManager.Instance.endless || GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
        {
            int leagueIndex = (int)RoomManager.CalcCPRange() - 1;
            ChangeConfigHPAndSpeed(SingletonGame<LevelManager>.Instance.GetWave(), leagueIndex);
        }
    }

    /// <summary>
    /// Below wave 10 the bonus is lvl / 2 * (league + 1), so lvl 7 with league 1 gives 3 * 2 = 6.
    /// From wave 10, lvl 20 with league 0 gives 2 * 3 + 4 = 10.
    /// </summary>
    public void ChangeConfigHPAndSpeed(int lvl, int leagueIndex)
    {
        if (lvl < 10)
        {
            hpBonus = lvl / 2 * (leagueIndex + 1);
        }
        else
        {
            hpBonus = (lvl / 10) * (leagueIndex + 3) + (leagueIndex + 1) * 4;
        }
    }

    IEnumerator SPawn(StoneObject stoneObject)
    {
        bool checkRL = false;
        this.checkt = 0;
        while (GameManager.state == GameManager.State.WaitStart)
        {
            yield return null;
        }
        yield return new WaitForSeconds(stoneObject.delayTime);
        // A return to WaitStart after the delay sets checkRL, which adds an extra wait computed
        // from checkt and GameManager.timeGameOver.
        while (GameManager.state == GameManager.State.WaitStart)
        {
            checkRL = true;
            yield return null;
        }

        if (checkRL)
        {
            yield return new WaitForSeconds(stoneObject.delayTime - (checkt - GameManager.timeGameOver - 2));
        }
        Vector3 posStone = posSpawn;
        // Turns the spawner's z angle from degrees into radians and offsets along that direction,
        // so at 90 degrees an x of 2 moves the stone by (0, 2).
        posStone.x += stoneObject.x * Mathf.Cos(mTransform.rotation.eulerAngles.z / 180 * Mathf.PI);
        posStone.y += stoneObject.x * Mathf.Sin(mTransform.rotation.eulerAngles.z / 180 * Mathf.PI);

        if (ItemManager.isSpecialMode)
        {
            stone = PoolUtils.Spawn<Stone>("StoneSpecial", posStone, mTransform.rotation);
        }
        else
        {
            stone = PoolUtils.Spawn<Stone>("Rock", posStone, mTransform.rotation);
        }

        stone.SetInfo(stoneObject.type, stoneObject.hp + hpBonus, stoneObject.speed, stoneObject.isDrop, stoneObject.percentDrop, stoneObject.point);
        count--;
        // Once the last stone is placed, polling starts after 3 seconds and repeats every half
        // second, alongside Update's 6-second timer.
        if (count <= 0)
        {
            startCheckEnd = true;
            InvokeRepeating("CheckDestroy", 3, .5f);
        }
    }

    /// <summary>
    /// Destroys the spawner during play once FindObjectOfType finds no active Stone in the scene.
    /// </summary>
    void CheckDestroy()
    {
        if (GameManager.state == GameManager.State.Playing)
        {
            Stone stone = FindObjectOfType<Stone>();
            if (stone == null)
            {
                Destroy(gameObject);
            }
        }
    }
    void Update()
    {
        if (checkTime)
        {
            checkt += Time.deltaTime;
        }


        if (startCheckEnd && GameManager.state == GameManager.State.Playing)
        {
            sec += Time.deltaTime;
            if (sec >= 6)
            {
                startCheckEnd = false;
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Returns null when no asset named fileName exists under Resources/DataRockWave.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset dataelement = (TextAsset)Resources.Load("DataRockWave/" + fileName);
        if (dataelement != null)
        {
            return JsonMapper.ToObject(dataelement.text);
        }
        else
        {
            return null;
        }
    }
}
