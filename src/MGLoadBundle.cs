using System;
using UnityEngine;

/// <summary>
/// The asset bundle loader: campaign levels past 80 and the later boss packs come in bundles that
/// the game downloads from its server ("levelboss1plus" ships with the game, "levelboss84plus" and
/// "pack" + n are downloaded). No bundle can be had here: nothing is downloaded, a prefab asked for
/// answers null, and the callers' own fallbacks run.
/// </summary>
public class MGLoadBundle : MonoBehaviour
{
    /// <summary>
    /// The boss page (boss level / 4 - 1) each downloadable boss pack starts at.
    /// </summary>
    public static int[] bundleStartBoss = new int[] { 20 };

    private const string KEY_DOWNLOADED = "MGBundleDownloaded_";
    private static MGLoadBundle mInstance;

    public static MGLoadBundle instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<MGLoadBundle>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("[MGLoadBundle]");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<MGLoadBundle>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// The pack the given boss page is in, or -1 for the bosses that come with the game.
    /// </summary>
    public static int GetBundleIndexByBoss(int bossIndex)
    {
        int index = -1;
        for (int i = 0; i < bundleStartBoss.Length; i++)
        {
            if (bossIndex >= bundleStartBoss[i])
            {
                index = i;
            }
        }
        return index;
    }

    public static bool IsDownloaded(string bundleName)
    {
        return PlayerPrefs.GetInt(KEY_DOWNLOADED + bundleName, 0) == 1;
    }

    /// <summary>
    /// True when the level needs a bundle that is not downloaded; the level then waits for
    /// onDone. Levels up to 80 come with the game. No download can be made here, so onDone answers
    /// false.
    /// </summary>
    public static bool DownloadByLevel(int level, Action<bool> onDone)
    {
        if (level <= 80 || IsDownloaded("levelboss84plus"))
        {
            return false;
        }
        Debug.Log("MGLoadBundle: levelboss84plus is not downloaded and cannot be");
        if (onDone != null)
        {
            onDone(false);
        }
        return true;
    }

    /// <summary>
    /// Loads a prefab of a bundle and hands it to onLoaded; a bundle that is not here gives null.
    /// fromGame marks the bundle that ships with the game.
    /// </summary>
    public void GetPrefab(string bundleName, string assetName, Action<GameObject> onLoaded, bool fromGame = false)
    {
        Debug.Log("MGLoadBundle: no bundle " + bundleName + " for " + assetName);
        if (onLoaded != null)
        {
            onLoaded(null);
        }
    }

    /// <summary>
    /// Asks whether to download a pack; false when no question is shown. Nothing can be downloaded
    /// here, so none is asked.
    /// </summary>
    public bool ShowPopUpQuestion(Action<bool> onAnswer, string bundleName)
    {
        return false;
    }

    /// <summary>
    /// Forgets the downloaded bundles.
    /// </summary>
    public static void ClearCache()
    {
        PlayerPrefs.DeleteKey(KEY_DOWNLOADED + "levelboss84plus");
        for (int i = 0; i < bundleStartBoss.Length; i++)
        {
            PlayerPrefs.DeleteKey(KEY_DOWNLOADED + "pack" + i);
        }
    }
}
