using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's start. It converts a save from the old keys once, creates the game's
/// persistent objects (each keeps itself across scenes), starts remote config and loads Home.
/// </summary>
public class LoadStart : MonoBehaviour
{
    public string firebaseUrl = string.Empty;
    public int remoteConfigReloadCycleInDay = 1;

    void Start()
    {
        if (DecodeData.Get("FirsTimeConvertData", 0) == 0)
        {
            SyncDataUtil.CovertData();
            DecodeData.Set("FirsTimeConvertData", 1);
        }
        new SwipPrefShip().CheckSwipShip();
        TSingleton<FBRemoteConfigManager>.Instance.Init(firebaseUrl, remoteConfigReloadCycleInDay, null);
        FiBAnalytic.Instance.Init(true);

        // The texts of the saved language are loaded before Home shows its labels.
        Keep<Localization.LocalizationManager>();
        Keep<SoundManager>();
        Keep<TimeFromToGoogle>();
        Keep<AchivermentManager>();
        // The loading prefab: its loading cover and its purchase progress cover start hidden.
        WaitScene waitScene = Keep<WaitScene>();
        waitScene.contentLoading = Cover(waitScene, "ContentLoading");
        waitScene.objLoadInapp = Cover(waitScene, "LoadInapp");
        Keep<LoadDataJson>();
        Keep<LoadLevelDesign>();
        Keep<WeekyQuestManager>();
        Keep<DailyQuestManager>();
        Keep<Rentmanager>();
        Keep<ItemManager>();

        SceneManager.LoadScene("Home");
    }

    static T Keep<T>() where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    static GameObject Cover(Component owner, string name)
    {
        GameObject cover = new GameObject(name);
        cover.transform.SetParent(owner.transform, false);
        cover.SetActive(false);
        return cover;
    }
}
