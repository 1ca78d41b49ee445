/*
 * Wraps Firebase Remote Config for the game. Init checks Firebase dependencies once,
 * InitializeFirebase sets the database URL, and InitRemoteConfig registers local defaults and
 * decides whether to fetch. A fetch runs when no successful fetch is recorded or the last one is
 * older than the reload cycle in days. Otherwise the cached values are activated and the callback
 * fires at once. After a fetch, successful results are activated and the stored OnFetchCompleted
 * callback runs either way. The typed getters read values by RemoteConfigKey name and fall back to
 * empty, false or zero when the read throws, and a few helpers classify the player as a spender or
 * not.
 */
using Firebase;
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Unity.Editor;

public class FBRemoteConfigManager : TSingleton<FBRemoteConfigManager>
{
    /// <summary>
    /// Both ads-handler keys default to this value. IsSpendUserGroup treats any other value of
    /// spend_users_show_ads_handler as marking a spend-user group.
    /// </summary>
    public const string DEFAUT_SHOW_ADS_HANDLER = "ninnin";

    /// <summary>
    /// Guards Init so the dependency check and Firebase setup start at most once per instance.
    /// </summary>
    private bool isInited = false;

    /// <summary>
    /// InitRemoteConfig saves this callback and FetchAsync's continuation invokes it. A later
    /// direct call to FetchAsync reuses whatever callback was stored last.
    /// </summary>
    private Action OnFetchCompleted;

    /// <summary>
    /// Holds the result of the most recent dependency check. It stays unavailable until Init's
    /// continuation sets it.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    /// <summary>
    /// Builds the fallback table keyed by each RemoteConfigKey's enum name and registers it. The
    /// typed getters then return these values for any key the server has not supplied.
    /// </summary>
    public void InitDefault() {
        // Dictionary.Add throws if the same key is added twice, so each RemoteConfigKey may appear
        // only once in this table.
        Dictionary<string, object> defaults = new Dictionary<string, object>();

        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        defaults.Add(RemoteConfigKey.spend_users_show_ads_handler.ToString(), DEFAUT_SHOW_ADS_HANDLER);
        defaults.Add(RemoteConfigKey.show_ads_handler.ToString(), DEFAUT_SHOW_ADS_HANDLER);

        defaults.Add(RemoteConfigKey.spend_users_get_crystal_percent.ToString(), 0.1f);
        defaults.Add(RemoteConfigKey.not_spend_users_get_crystal_percent.ToString(), 0.1f);
        defaults.Add(RemoteConfigKey.spend_users_get_crystal_downrate.ToString(), 2);
        defaults.Add(RemoteConfigKey.not_spend_users_get_crystal_downrate.ToString(), 2);

        defaults.Add(RemoteConfigKey.not_spend_users_gold_index.ToString(), 2);
        defaults.Add(RemoteConfigKey.spend_users_gold_index.ToString(), 2);

        defaults.Add(RemoteConfigKey.admob_mediation_show_percentage.ToString(), 50);
        defaults.Add(RemoteConfigKey.inter_video_delay_cycle.ToString(), 1800);

        defaults.Add(RemoteConfigKey.not_spend_show_inter_duration.ToString(), 1000);

        defaults.Add(RemoteConfigKey.type_best_sale_crystal.ToString(), 1); 
        defaults.Add(RemoteConfigKey.first_crystal_price.ToString(), 2);
        defaults.Add(RemoteConfigKey.first_starter_pack_price.ToString(), 3);

        defaults.Add(RemoteConfigKey.active_one_time_offer.ToString(), false);

        defaults.Add(RemoteConfigKey.rate_recommend_popup.ToString(), 100);

        defaults.Add(RemoteConfigKey.starter_pack_group.ToString(), 2);
        defaults.Add(RemoteConfigKey.starter_pack1_type.ToString(), 4);

        defaults.Add(RemoteConfigKey.slow_motion_ratio.ToString(), 0.1f);

        defaults.Add(RemoteConfigKey.difficult_affect.ToString(), true);
        defaults.Add(RemoteConfigKey.pvp_difficult_affect.ToString(), true);

        defaults.Add(RemoteConfigKey.rate_inapp_endgame_show.ToString(), 100);

        defaults.Add(RemoteConfigKey.show_logic_button_gold_revive.ToString(), 0);
        defaults.Add(RemoteConfigKey.show_video_turn2_revive.ToString(), 0);

        defaults.Add(RemoteConfigKey.subscription_controller.ToString(), 0);

        defaults.Add(RemoteConfigKey.show_video_x2reward.ToString(), 1);

        defaults.Add(RemoteConfigKey.win_point_pvp_difficult_config.ToString(), 0);

        defaults.Add(RemoteConfigKey.unlock_endless_level.ToString(), 10);

        defaults.Add(RemoteConfigKey.tutorial_boss_config.ToString(), 0);

        defaults.Add(RemoteConfigKey.show_best_sale_crystal_low.ToString(), 1);

        defaults.Add(RemoteConfigKey.spend_user.ToString(), 0);

        defaults.Add(RemoteConfigKey.not_spend_user.ToString(), 0);

        defaults.Add(RemoteConfigKey.max_crystal_bonus_video.ToString(), 1);

        defaults.Add(RemoteConfigKey.offset_percent_gold_revive.ToString(), 5);

        defaults.Add(RemoteConfigKey.rate_DailyTask_X2Reward.ToString(), 50);
        defaults.Add(RemoteConfigKey.rate_Spin_X2Reward.ToString(), 50);
        defaults.Add(RemoteConfigKey.rate_Weeky_X2Reward.ToString(), 50);
        defaults.Add(RemoteConfigKey.rate_DailyGift_X2Reward.ToString(), 50);

        defaults.Add(RemoteConfigKey.pvp_play_fee.ToString(), 0);

        defaults.Add(RemoteConfigKey.on_off_DailyGift_X2Reward_HotItem.ToString(), 0);
        defaults.Add(RemoteConfigKey.on_off_DailyTask_X2Reward_Task3.ToString(), 0);
        defaults.Add(RemoteConfigKey.on_off_DailyTask_X2Reward_Task5.ToString(), 0);

        defaults.Add(RemoteConfigKey.cooldown_Popup_Inapp.ToString(), 600);

        defaults.Add(RemoteConfigKey.on_off_Vip1_LastUpgrade.ToString(), 1);

        defaults.Add(RemoteConfigKey.cooldown_First_VideoBonus.ToString(), 300);

        defaults.Add(RemoteConfigKey.cooldown_FreeGold_Video.ToString(), 1800);

        defaults.Add(RemoteConfigKey.start_spam_level_inter.ToString(), 5);
        defaults.Add(RemoteConfigKey.cycle_check_spam_inter.ToString(), 1800);
        defaults.Add(RemoteConfigKey.spam_inter_rate.ToString(), 100);
        defaults.Add(RemoteConfigKey.is_accept_spam_show_inter.ToString(), 0);

        defaults.Add(RemoteConfigKey.day_starterpack.ToString(), 2);

        defaults.Add(RemoteConfigKey.position_subscription_shop.ToString(), 0);

        defaults.Add(RemoteConfigKey.min_sync_game_progress_durarion_in_seconds.ToString(), 300);

        defaults.Add(RemoteConfigKey.time_delay_start_show_inter.ToString(), 0);

        defaults.Add(RemoteConfigKey.offset_time_spam_inter.ToString(), 100);

        defaults.Add(RemoteConfigKey.check_vip_for_starterpack.ToString(), 1);


        defaults.Add(RemoteConfigKey.time_grateful.ToString(),24);
        defaults.Add(RemoteConfigKey.on_off_grateful.ToString(), 1);

        defaults.Add(RemoteConfigKey.on_off_pvp_season.ToString(), 0);

        defaults.Add(RemoteConfigKey.rate_sale_or_normal.ToString(), 100);

        // This comma-separated list is stored as a single string, so GetStringValue returns the
        // whole text unsplit.
        defaults.Add(RemoteConfigKey.daily_video_reward.ToString(), "1000,2000,1");
        defaults.Add(RemoteConfigKey.daily_video_number_stage.ToString(), "1,5,10");

        // Store default values 
        FirebaseRemoteConfig.SetDefaults(defaults);
        
    }

    /// <summary>
    /// Only the first call starts setup; later calls do nothing and their arguments, including the
    /// callback, are ignored. isInited is set before the async check finishes, so a failed check is
    /// not retried by calling Init again, and the callback is not invoked on that path.
    /// </summary>
    public void Init(string firebaseUrl, int reloadCycleInDay, System.Action OnFetchCompleted) {

        try {

            if (isInited == false) {
                isInited = true;
                FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                    // Re-checks after the fix attempt and stores the result in the field, which
                    // decides whether setup proceeds.
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available) {
                        InitializeFirebase(firebaseUrl, reloadCycleInDay, OnFetchCompleted);
                    }
                    else {
                        Debug.LogError(
                          "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }

        }
        catch (Exception e) {

        }

    }

    /// <summary>
    /// Sets the editor database URL to the argument, then overwrites it with the URL from the app
    /// options when one is configured. The options value therefore wins whenever it is present.
    /// </summary>
    private void InitializeFirebase(string firebaseUrl, int reloadCycleInDay, Action OnFetchCompleted) {


        var firebaseApp = FirebaseApp.DefaultInstance;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(firebaseApp, firebaseUrl);
        if (firebaseApp.Options.DatabaseUrl != null) FirebaseEditorExtensions.SetEditorDatabaseUrl(firebaseApp, firebaseApp.Options.DatabaseUrl);

        InitRemoteConfig(reloadCycleInDay, OnFetchCompleted);
    }

    /// <summary>
    /// Stores the callback, registers defaults, then chooses between a fresh fetch and activating
    /// cached values. Example: with reloadCycleInDay 1 and a successful fetch 30 hours ago, now is
    /// past fetch time plus one day, so FetchAsync runs. At 10 hours it activates the cached fetch
    /// and invokes the callback synchronously.
    /// </summary>
    public void InitRemoteConfig(int reloadCycleInDay, System.Action OnFetchCompleted) {
        this.OnFetchCompleted = OnFetchCompleted;
        InitDefault();


        bool fetchFlag = false;

        // Any last status other than Success, such as a failure or no fetch yet, forces a fetch.
        if (FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success) {

            // Compares local now with the recorded fetch time plus the reload cycle; a result
            // above zero means the cycle has elapsed. With reloadCycleInDay at zero or below, any
            // earlier fetch counts as stale.
            if (DateTime.Compare(DateTime.Now, FirebaseRemoteConfig.Info.FetchTime + new TimeSpan(reloadCycleInDay, 0, 0, 0)) > 0) {
                fetchFlag = true;
            }
            else {
                // Applies the values fetched earlier, so the getters see them instead of only the
                // defaults.
                FirebaseRemoteConfig.ActivateFetched();
            }

        }
        else {
            fetchFlag = true;
        }

        if (fetchFlag) {
            FetchAsync();
        }
        else {
            if (OnFetchCompleted != null) {
                OnFetchCompleted.Invoke();
            }
        }

    }

    /// <summary>
    /// Fetches with the library's default cache expiration and activates the results only when the
    /// recorded last fetch status is Success. The stored callback is invoked whether the fetch
    /// succeeded or not. The outcome is read from FirebaseRemoteConfig.Info rather than from the
    /// task.
    /// </summary>
    public void FetchAsync() {

        try {

            FirebaseRemoteConfig.FetchAsync(FirebaseRemoteConfig.DefaultCacheExpiration).ContinueWith(task => {
                var info = FirebaseRemoteConfig.Info;
                switch (info.LastFetchStatus) {
                    case LastFetchStatus.Success:
                        bool status = FirebaseRemoteConfig.ActivateFetched();
                        break;
                }

                if (OnFetchCompleted != null) {
                    OnFetchCompleted.Invoke();
                }

            });

        }
        catch (Exception e) {

        }

    }


    /// <summary>
    /// Returns the active or default string for the key's enum name, or an empty string if the read
    /// throws.
    /// </summary>
    public string GetStringValue(RemoteConfigKey key) {

        try {
            ConfigValue v = FirebaseRemoteConfig.GetValue(key.ToString());
            return v.StringValue;
        }
        catch (Exception e) {
            return string.Empty;
        }

    }

    /// <summary>
    /// Reads the boolean for the key and logs an error whenever difficult_affect reads false. Any
    /// exception yields false.
    /// </summary>
    public bool GetBoolValue(RemoteConfigKey key) {
        try {
            bool v = FirebaseRemoteConfig.GetValue(key.ToString()).BooleanValue;

            if(key == RemoteConfigKey.difficult_affect && !v)
            {
                Debug.LogError("KEY difficult_affect = false");
            }
            return v;
        }
        catch (Exception e) {
            return false; 
        }
    }

    /// <summary>
    /// Reads the value as a 64-bit integer and narrows it with a cast to int; any exception yields
    /// 0.
    /// </summary>
    public int GetIntValue(RemoteConfigKey key) {

        try {

            ConfigValue v = FirebaseRemoteConfig.GetValue(key.ToString());
            return (int)v.LongValue;

        }
        catch (Exception e) {
            return 0;
        }

    }

    /// <summary>
    /// Reads the value as a double and narrows it to float; any exception yields 0.
    /// </summary>
    public float GetFloatValue(RemoteConfigKey key) {
        try {

            ConfigValue v = FirebaseRemoteConfig.GetValue(key.ToString());
            return (float)v.DoubleValue;

        }
        catch (Exception e) {
            return 0;
        }

    }

    /// <summary>
    /// Returns true when spend_users_show_ads_handler differs from the shared default. With only
    /// defaults loaded the value equals the constant, so this returns false. If the read throws,
    /// the empty string also differs, so it returns true.
    /// </summary>
    public bool IsSpendUserGroup() {
        return GetStringValue(RemoteConfigKey.spend_users_show_ads_handler).Equals(FBRemoteConfigManager.DEFAUT_SHOW_ADS_HANDLER) == false;
    }

    /// <summary>
    /// Only a remote value of exactly 1 marks a predicted spender; the default 0 and any other
    /// value give false.
    /// </summary>
    public bool IsPredictSpendUser() {
        return GetIntValue(RemoteConfigKey.spend_user) == 1;
    }

    /// <summary>
    /// Only a remote value of exactly 1 marks a predicted non-spender.
    /// </summary>
    public bool IsPredictNotSpendUser() {
        return GetIntValue(RemoteConfigKey.not_spend_user) == 1;
    }

    /// <summary>
    /// Checks locally by reading the VIP entry through DecodeData with 0 as the fallback; any
    /// nonzero value counts as spending.
    /// </summary>
    public bool IsLocalSpendUser() {
        return DecodeData.Get(GAMESTATE.VIP, 0) != 0;
    }
}
