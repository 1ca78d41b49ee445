using System;
using BraroTo;
using BraroTo.Data;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Keeps the player's progress in the cloud save of the signed-in account. On a login it links
/// the device to the account and loads the account's save: a newer save than this device's is
/// offered to the player to restore; otherwise this device's progress is saved. While signed in,
/// SaveBatchData saves the progress (SyncDataUtil) at the version last loaded or saved.
/// </summary>
public class SyncGameManager : Singleton<SyncGameManager>
{
    /// <summary>
    /// The cloud save version this device's progress was last loaded or saved at.
    /// </summary>
    private const string SAVE_VERSION = "SyncSaveVersion";

    public SignInTask facebook;
    public SignInTask gameCenter;

    private LinkDeviceToSocialBehaviour mLinkDeviceToSocialBehaviour;
    private LoadGameVersionedBehaviour mLoadGameVersionedBehaviour;
    private SaveGameVersionedBehaviour mSaveGameVersionedBehaviour;
    private string accountId;
    private bool isSaving;

    private BraroTo.Data.DeviceType DeviceType
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? BraroTo.Data.DeviceType.IOS : BraroTo.Data.DeviceType.Android; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        mLinkDeviceToSocialBehaviour = gameObject.AddComponent<LinkDeviceToSocialBehaviour>();
        mLoadGameVersionedBehaviour = gameObject.AddComponent<LoadGameVersionedBehaviour>();
        mSaveGameVersionedBehaviour = gameObject.AddComponent<SaveGameVersionedBehaviour>();
        facebook = gameObject.AddComponent<FacebookSinginTask>();
        Listen(facebook);
        // Game Center is the platform's own sign-in on iOS.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameCenter = gameObject.AddComponent<GameCenterSinginTask>();
            Listen(gameCenter);
        }
    }

    void Start()
    {
        if (gameCenter != null)
        {
            gameCenter.LogIn();
        }
    }

    private void Listen(SignInTask task)
    {
        task.LoggedIn += OnLoggedIn;
        task.LoggedOut += OnLoggedOut;
    }

    private void OnLoggedIn(SignInTask task, string id, string name)
    {
        string email = task.accountType == AccountType.Facebook ? GAMESTATE.user_email : string.Empty;
        mLinkDeviceToSocialBehaviour.LinkDevice(SyncUtils.GetDeviceId(), task.accountType, id, name, email ?? string.Empty, (status, linkedId) =>
        {
            if (status != 0 || string.IsNullOrEmpty(linkedId))
            {
                return;
            }
            accountId = linkedId;
            LoadGame();
        });
    }

    private void OnLoggedOut(SignInTask task, bool forceResync)
    {
        accountId = null;
        if (forceResync)
        {
            PlayerPrefs.DeleteKey(SAVE_VERSION);
        }
    }

    private void LoadGame()
    {
        mLoadGameVersionedBehaviour.LoadGame(DeviceType, accountId, PlayerPrefs.GetInt(SAVE_VERSION, 0), (success, data, version) =>
        {
            if (!success)
            {
                return;
            }
            if (string.IsNullOrEmpty(data))
            {
                // The cloud holds nothing newer than this device's progress.
                SaveBatchData();
            }
            else
            {
                OfferRestore(data, version);
            }
        });
    }

    /// <summary>
    /// Asks the player whether to take the newer cloud save. Declining keeps this device's
    /// progress, which then replaces the cloud save.
    /// </summary>
    private void OfferRestore(string data, int version)
    {
        SyncData cloud = JsonReader.Deserialize<SyncData>(data);
        SingletonGame<FBManager>.Instance.OnCheckSyncCallback(cloud, true, (restore) =>
        {
            PlayerPrefs.SetInt(SAVE_VERSION, version);
            if (restore)
            {
                SyncDataUtil.SetAllPlayerPrefData(cloud);
            }
            else
            {
                SaveBatchData();
            }
        });
    }

    /// <summary>
    /// Saves the progress to the signed-in account's cloud save; nothing while signed out, while a
    /// login or a save is under way, or sooner than GameContext.syncGameProgessDuration seconds
    /// after the last one.
    /// </summary>
    public void SaveBatchData()
    {
        GameContext context = TSingleton<GameContext>.Instance;
        if (!context.usingAbiServerForSaveGame || string.IsNullOrEmpty(accountId) || isSaving)
        {
            return;
        }
        if (facebook.IsLoggingIn || (gameCenter != null && gameCenter.IsLoggingIn))
        {
            return;
        }
        if (Time.time - context.lastSendSyncData < context.syncGameProgessDuration)
        {
            return;
        }
        context.lastSendSyncData = Time.time;
        isSaving = true;
        SavedDataVersioned saved = new SavedDataVersioned();
        saved.id = accountId;
        saved.data = JsonWriter.Serialize(SyncDataUtil.GetAllPlayerPrefData());
        saved.version = PlayerPrefs.GetInt(SAVE_VERSION, 0);
        mSaveGameVersionedBehaviour.SaveData(DeviceType, saved, OnSaveComplete);
    }

    private void OnSaveComplete(bool success, bool accepted, string data, int newVersion)
    {
        isSaving = false;
        if (!success)
        {
            return;
        }
        if (accepted)
        {
            PlayerPrefs.SetInt(SAVE_VERSION, newVersion);
        }
        else
        {
            // Another device saved newer progress to this account.
            OfferRestore(data, newVersion);
        }
    }

    /// <summary>
    /// Starts over: the local progress is wiped and, while signed in, the cloud save is replaced
    /// by the fresh progress so the old one is not offered back. The callback runs when done.
    /// </summary>
    public void CreateNewGame(Action callback)
    {
        string id = accountId;
        int version = PlayerPrefs.GetInt(SAVE_VERSION, 0);
        PlayerPrefs.DeleteAll();
        if (string.IsNullOrEmpty(id))
        {
            callback();
            return;
        }
        SavedDataVersioned fresh = new SavedDataVersioned();
        fresh.id = id;
        fresh.data = JsonWriter.Serialize(SyncDataUtil.GetAllPlayerPrefData());
        fresh.version = version;
        mSaveGameVersionedBehaviour.SaveData(DeviceType, fresh, (success, accepted, data, newVersion) =>
        {
            if (success && accepted)
            {
                PlayerPrefs.SetInt(SAVE_VERSION, newVersion);
            }
            callback();
        });
    }
}
