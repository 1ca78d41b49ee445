using ABIPlugins;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class WaitScene : Singleton<WaitScene> {

    private bool close = false;
    private Vector3 savePosition;
    private AsyncOperation checkLoad;
    string nameSceneNext;
    public GameObject contentLoading;

    [Header("Load Inapp")]
    public GameObject objLoadInapp;
    WaitForSeconds waitHideProgress;

    bool isForceShowLoading = false;

    public void Awake()
    {
        // Kept across scene loads so the loading overlay covers the transition and can hide itself
        // afterward.
        DontDestroyOnLoad(gameObject);
        waitHideProgress = new WaitForSeconds(30);
        // Made here when no prefab gave them: the loading cover and the purchase progress overlay.
        if (contentLoading == null)
        {
            contentLoading = new GameObject("Loading");
            contentLoading.transform.SetParent(transform);
            contentLoading.SetActive(false);
        }
        if (objLoadInapp == null)
        {
            objLoadInapp = new GameObject("LoadInapp");
            objLoadInapp.transform.SetParent(transform);
            objLoadInapp.SetActive(false);
        }
    }

    public void ShowLoading()
    {
        isForceShowLoading = true;
        contentLoading.SetActive(true);
    }

    public void HideLoading()
    {
        isForceShowLoading = false;
        contentLoading.SetActive(false);
    }

    public void LoadScene(string nameScene)
    {
        // Play mode is set from the scene name before loading; other names leave the previous mode
        // unchanged.
        switch (nameScene)
        {
            case "LoadingEndLess":
                ItemManager.PlayMode = GamePlayMode.Endless;
                break;
            case "LoadingGameTournament":
                ItemManager.PlayMode = GamePlayMode.Tournament;
                break;
            case "LoadingEndLessMulti":
                ItemManager.PlayMode = GamePlayMode.PVP;
                break;
            case "LoadingEvent":
                ItemManager.PlayMode = GamePlayMode.Event;
                break;
            case "Loading":
                ItemManager.PlayMode = GamePlayMode.Campaign;
                break;
            case "LoadingBoss":
                ItemManager.PlayMode = GamePlayMode.BossCampaign;
                break;
        }

        contentLoading.SetActive(true);
        nameSceneNext = nameScene;
        Load();

        CrossAdsManager.Instance.HideFloatAds();
    }

    public void Load()
    {
        checkLoad = SceneManager.LoadSceneAsync(nameSceneNext, LoadSceneMode.Single);
    }

    public void ShowProcessInapp()
    {
        StartCoroutine(WaitHideProgress());
    }
    
    public void HideProcessInapp()
    {
        // Stops every coroutine on this object, not only the purchase progress timeout.
        StopAllCoroutines();
        objLoadInapp.SetActive(false);
    }

    IEnumerator WaitHideProgress()
    {
        objLoadInapp.SetActive(true);
        // The purchase overlay hides itself after 30 s if HideProcessInapp is never called.
        yield return waitHideProgress;
        objLoadInapp.SetActive(false);
    }

    private void Update()
    {
        // A forced overlay stays up even after the load finishes, until HideLoading.
        if (isForceShowLoading) return;

        if (checkLoad != null)
        {
            if (checkLoad.isDone)
            {
                contentLoading.SetActive(false);
            }
        }
    }
}
