/*
 * Loads the level design table from a JSON text asset in Resources into listLevel at Start, and
 * keeps itself across scene loads as a static instance. Each array element must hold level,
 * timeFly, speedFlyBullet, delayFlyBullet and a listWave array whose entries hold wave,
 * maxEnemyFly, maxFlyAttack, goGroup and typeFlyPath.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class LoadLevelDesign : MonoBehaviour
{
    public static LoadLevelDesign instance;

    public List<LevelDesign> listLevel;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        LoadDataLevelDesign();
    }

    void LoadDataLevelDesign()
    {
        // A new list is made on each load; after a failure it keeps the levels parsed before the
        // error.
        listLevel = new List<LevelDesign>();

        try
        {
            JsonData dataLoad = loadData("01 QuarelixJson/LevelDesign");
            for (int i = 0; i < dataLoad.Count; i++)
            {
                LevelDesign level = new LevelDesign();
                // Values are read through ToString and then parsed, so they may be JSON numbers or
                // numeric strings.
                level.level = int.Parse(dataLoad[i]["level"].ToString());
                level.timeFly = float.Parse(dataLoad[i]["timeFly"].ToString());
                level.speedFlyBullet = float.Parse(dataLoad[i]["speedFlyBullet"].ToString());
                level.delayFlyBullet = float.Parse(dataLoad[i]["delayFlyBullet"].ToString());
                level.listWave = new List<WaveLevel>();

                for (int j = 0; j < dataLoad[i]["listWave"].Count; j++)
                {
                    WaveLevel wave = new WaveLevel();
                    wave.wave = int.Parse(dataLoad[i]["listWave"][j]["wave"].ToString());
                    wave.maxEnemyFly = int.Parse(dataLoad[i]["listWave"][j]["maxEnemyFly"].ToString());
                    wave.maxFlyAttack = int.Parse(dataLoad[i]["listWave"][j]["maxFlyAttack"].ToString());
                    wave.goGroup = int.Parse(dataLoad[i]["listWave"][j]["goGroup"].ToString());
                    wave.typeFlyPath = int.Parse(dataLoad[i]["listWave"][j]["typeFlyPath"].ToString());
                    level.listWave.Add(wave);
                }

                listLevel.Add(level);
            }

            Debug.Log("listLevel.Count:" + listLevel.Count);
        }
        catch (Exception e)
        {
            // A missing asset (null data), a missing key or a bad number all end here and are only
            // logged.
            Debug.Log(e.ToString());
        }
    }

    public static JsonData loadData(string fileName)
    {
        // Returns null when no text asset exists at that Resources path.
        TextAsset dataFile = (TextAsset)Resources.Load(fileName);
        if (dataFile != null)
        {
            return JsonMapper.ToObject(dataFile.text);
        }
        else
        {
            return null;
        }
    }
}
