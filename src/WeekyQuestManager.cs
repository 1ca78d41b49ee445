/*
 * Loads quest rows from a JSON resource into a list reachable through the static instance. Awake
 * sets the instance, but the list is filled only in Start, so callers such as UIQuestProgress must
 * read it after that has run.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class WeekyQuestManager : MonoBehaviour
{
    public static WeekyQuestManager instance;
    public List<WeekyQuest> listWeekyQuest;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        LoadDataWeekyQuest();
    }

    /// <summary>
    /// Returns null when nothing is found at the Resources path. Otherwise it parses the whole text
    /// as JSON.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(fileName);
        if (textAsset != null)
        {
            return JsonMapper.ToObject(textAsset.text);
        }
        return null;
    }

    /// <summary>
    /// Any failure, such as a missing resource (null jsonData), a missing key or a non-numeric
    /// field, is only logged. The list then keeps the rows parsed before the failure.
    /// </summary>
    private void LoadDataWeekyQuest()
    {
        listWeekyQuest = new List<WeekyQuest>();
        try
        {
            JsonData jsonData = loadData("01 EvvaVik/WeekyQuest");
            for (int i = 0; i < jsonData.Count; i++)
            {
                WeekyQuest weekyQuest = new WeekyQuest();
                // Numeric fields are read through ToString and int.Parse, so each must hold an
                // integer value.
                weekyQuest.questID = int.Parse(jsonData[i]["questID"].ToString());
                weekyQuest.questName = jsonData[i]["questName"].ToString();
                weekyQuest.target = int.Parse(jsonData[i]["target"].ToString());
                weekyQuest.reward1 = int.Parse(jsonData[i]["reward1"].ToString());
                weekyQuest.reward2 = int.Parse(jsonData[i]["reward2"].ToString());
                listWeekyQuest.Add(weekyQuest);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
}
