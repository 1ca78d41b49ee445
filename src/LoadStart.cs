using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's start. It converts a save from the old keys once, creates the game's
/// persistent objects (each keeps itself across scenes), starts remote config and loads Home, or the
/// tutorial for a new player.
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

        Keep<Localization.LocalizationManager>();
        Keep<SoundManager>();
        Keep<TimeFromToGoogle>();
        Keep<AchivermentManager>();
        // WaitScene's prefab holds its loading screen and its purchase overlay, both hidden.
        WaitScene waitScene = Keep<WaitScene>();
        if (waitScene.contentLoading == null)
        {
            waitScene.contentLoading = HiddenChild(waitScene, "ContentLoading");
            waitScene.objLoadInapp = HiddenChild(waitScene, "LoadInapp");
        }
        Keep<LoadDataJson>();
        Keep<LoadLevelDesign>();
        Keep<WeekyQuestManager>();
        Keep<DailyQuestManager>();
        Keep<Rentmanager>();
        Keep<ItemManager>();
        Keep<DungRequestBehaviour>();
        // Reads the losses saved in earlier sessions before a level asks for its easing.
        Keep<LevelDifficultController>();

        // A player who has not passed the first tutorial plays it first, as a campaign level
        // before level 1.
        if (PlayerPrefs.GetInt("firstTutorialPass", 0) == 0)
        {
            TSingleton<GameContext>.Instance.isTutorial = true;
            GameManager.levelScene = 0;
            waitScene.LoadScene("Loading");
            return;
        }
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// The persistent object of type T: the one already alive (after a second start, as the
    /// tester's return to "LoadStart"), else a new one.
    /// </summary>
    static T Keep<T>() where T : MonoBehaviour
    {
        T kept = FindObjectOfType<T>();
        if (kept != null)
        {
            return kept;
        }
        GameObject go = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    static GameObject HiddenChild(Component owner, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform);
        child.SetActive(false);
        return child;
    }
}
