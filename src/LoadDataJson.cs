/*
 * Loads the daily quest table from a JSON resource at Start and exposes it through a static
 * instance that survives scene loads. DailyQuestManager reads listDailyQuest at quest id minus
 * one, so the JSON rows must be in id order starting at 1.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoadDataJson : MonoBehaviour
{
    #region Variables
    public static LoadDataJson instance;
    #endregion
    //Daily Quest
    public List<DailyQuest> listDailyQuest;

    #region MonoBehaviours
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        LoadDataDailyQuest();
    }
    #endregion
    #region Methods

    public static JsonData loadData(string fileName)
    {
        // Returns null when no resource has that name.
        TextAsset text_asset = (TextAsset)Resources.Load(fileName);

        if (text_asset != null)
        {
            JsonData data = JsonMapper.ToObject(text_asset.text);
            return data;
        }
        return null;
    }

    void LoadDataDailyQuest()
    {
        // The list is created before parsing, so a bad row leaves only the rows read before it. A
        // missing file makes jd1 null, and the caught exception leaves the list empty.
        listDailyQuest = new List<DailyQuest>();
        try
        {

            JsonData jd1 = loadData("01 QuarelixJson/DailyQuest");
            for (int i = 0; i < jd1.Count; i++)
            {
                DailyQuest quest = new DailyQuest();
                quest.id = int.Parse(jd1[i]["id"].ToString());
                quest.name = jd1[i]["name"].ToString();
                quest.reward = int.Parse(jd1[i]["reward"].ToString());
                quest.require = int.Parse(jd1[i]["require"].ToString());
                quest.go = int.Parse(jd1[i]["go"].ToString());
                listDailyQuest.Add(quest);
            }
        }
        catch (Exception e)
        {

            Debug.Log(e.ToString());
        }

    }

    #endregion
}
