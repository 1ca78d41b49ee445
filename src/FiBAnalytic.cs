/*
 * Holds one analytics component that, on Android or iOS, checks Firebase dependencies at Start. If
 * they are not ready it repairs them asynchronously, then applies the collection setting and the
 * user id. Instance returns an existing component or creates a persistent one. The static LogEvent
 * overloads send events by GameEvent name, and only on mobile platforms. Init affects the
 * collection flag only if it runs before setup, because InitializeFirebase reads enableLog at the
 * moment it runs.
 */
using UnityEngine;
using Firebase.Analytics;

public class FiBAnalytic : MonoBehaviour {

    /// <summary>
    /// User id sent to Firebase when setup runs.
    /// </summary>
    string mAnalyticUserId;

    /// <summary>
    /// Passed to SetAnalyticsCollectionEnabled, so false turns analytics collection off.
    /// </summary>
    bool enableLog = false;

    private static FiBAnalytic mInstance;
    /// <summary>
    /// Each Awake overwrites the static reference, so the most recently awoken component becomes
    /// Instance.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
    }
    /// <summary>
    /// Resolves the component lazily: the cached reference first, then one found in the scene, else
    /// a new object kept across scene loads.
    /// </summary>
    public static FiBAnalytic Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = GameObject.FindObjectOfType<FiBAnalytic>();
                if (mInstance == null)
                {
                    GameObject container = new GameObject("[FiBAnalytic]");
                    GameObject.DontDestroyOnLoad(container);

                    mInstance = container.AddComponent<FiBAnalytic>();
                }
            }
            return mInstance;
        }
    }
    public static bool IsMobilePlatform
    {
        get
        {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    void Start()
    {
        if (IsMobilePlatform)
        {
           
            Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
            dependencyStatus = Firebase.FirebaseApp.CheckDependencies();

            // The async fix and re-check run only when the synchronous check fails; otherwise
            // setup runs immediately inside Start.
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                    dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        Debug.LogError(
                          "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                InitializeFirebase();
            }
        }
    }


    public void Init(bool enableLog)
    {
        this.enableLog = enableLog;
    }

    private void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(enableLog);
        FirebaseAnalytics.SetUserId(mAnalyticUserId);
        
    }

    public static void LogEvent(GameEvent name)
    {
        if (IsMobilePlatform)
            FirebaseAnalytics.LogEvent(name.ToString());
    }
    /// <summary>
    /// Sends the value under an empty parameter name; the float overload below does the same.
    /// </summary>
    public static void LogEvent(GameEvent name, string value)
    {
        if (IsMobilePlatform)
            FirebaseAnalytics.LogEvent(name.ToString(), string.Empty, value);
    }

    public static void LogEvent(GameEvent name, float value)
    {
        if (IsMobilePlatform)
            FirebaseAnalytics.LogEvent(name.ToString(), string.Empty, value);
    }
}
