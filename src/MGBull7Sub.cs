using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sub-object of ship 7's bullets that shows the visual of the ship's skin. It reads the skin
/// once when it wakes; RefreshAll makes every one read it again after the skin changes.
/// </summary>
public class MGBull7Sub : MonoBehaviour
{
    static readonly List<MGBull7Sub> all = new List<MGBull7Sub>();

    [Tooltip("One visual per skin index.")]
    public GameObject[] skins = new GameObject[0];

    void Awake()
    {
        all.Add(this);
        Refresh();
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    public void Refresh()
    {
        int skinIndex = ItemManager.indexSkinSpaceship7;

        for (int i = 0; i < skins.Length; i++)
        {
            if (skins[i] != null)
            {
                skins[i].SetActive(i == skinIndex);
            }
        }
    }

    public static void RefreshAll()
    {
        foreach (MGBull7Sub sub in all.ToArray())
        {
            sub.Refresh();
        }
    }
}
