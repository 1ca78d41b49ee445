/*
 * Result screen after losing a world boss fight. Start counts the attempt for achievements, shows
 * this turn's damage and time, and adds the turn's damage to the running total. When the turn's
 * damage is at most 300000, it also awards clan points, uploads the score and saves the total
 * locally. It writes a cooldown timestamp when the turn count reaches the VIP-dependent limit,
 * then clears the per-turn damage. Home picks the next scene from connectivity and the server
 * reply, and an interstitial may come first.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class UiLoseBossWorld : MonoBehaviour
{
    public MGBossController mgBossController;
    public Text txtTime;
    public Text txtTotalDame;
    public GameObject Ui;
    public Button Home;
    public TimeController time;

    private void Awake()
    {
        Home.onClick.AddListener(() => HomeBossWorld());
    }

    // Use this for initialization
    private void Start()
    {
        AchivermentManager.playWorldBoss++;
        Singleton<AchivermentManager>.Instance.UpdateData();
        // Display runs before the reset at the end of Start, so it reads this turn's damage while
        // it is still set.
        ShowTotalDame();
        ShowTotalTime();
        StartCoroutine(WaitShowUi());
        // Waiting bosses sum the controller's damage array into one value; other types already
        // hold it in totalDameInTurn.
        if (GAMESTATE.bossWorld.bossType == (int) BossWorldType.Waiting)
        {
            ItemManager.totalDameBossWorld += DungRequestBehaviour.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken());
            ItemManager.totalDameInTurn = DungRequestBehaviour.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken());
        }
        else
        {
            ItemManager.totalDameBossWorld += ItemManager.totalDameInTurn;
        }
        GAMESTATE.isMaxTurnInBossWorld = false;
        Debug.Log("=====" + (long)ItemManager.totalDameInTurn);
        
        
        
        // Turn damage above 300000 skips the clan points, the upload and the local save, but it
        // has still been added to the running total above.
        if (ItemManager.totalDameInTurn <= 300000)
        {
            // Clan points are the turn damage divided by 100 and truncated, e.g. 12345 gives 123.
            var total = (int)(ItemManager.totalDameInTurn / 100);
            DungRequestBehaviour.Instance.ContributeClanPoint(ClanPointSupply.BossWorld, total);
            var indexTime = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
            // The upload needs a user id, and its reply callback is empty.
            if (!String.IsNullOrEmpty(GAMESTATE.user_id))
            {
                Debug.Log("=====" + (long)ItemManager.totalDameInTurn + "===" + GAMESTATE.bossWorld.id + "===" + GAMESTATE.bossWorld.id);
                WorldBossUser _worldBossUser = new WorldBossUser(GAMESTATE.user_id, GAMESTATE.name, GAMESTATE.bossWorld.id, (long)ItemManager.totalDameInTurn, (long)ItemManager.totalDameBossWorld);
                DungRequestBehaviour.mPushDameUser.RequestDataBoss(_worldBossUser, (bool callback) =>
                {
                   
                });
                
            }
            PlayerPrefs.SetFloat("DamgeInBosWolrd", (float)ItemManager.totalDameBossWorld);
        }
        int totalTurn = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);
        int maxTurn = 0;
        // VIP 11 and up gives 4 turns and a 15 minute wait; others get 2 turns and 30 minutes. The
        // timestamp is written only when the saved turn count equals that limit exactly.
        if (ItemManager.vip >= 11)
        {
            maxTurn = 4;
            if (totalTurn == maxTurn)
            {
                 
                    var time = Singleton<TimeFromToGoogle>.Instance.Now();
                    var calcTime = time.AddMinutes(15);
                    WriteTimestamp("IntervalTime", calcTime);
                    Debug.Log("time" + calcTime);


               

            }
        }
        else
        {
            maxTurn = 2;
            if (totalTurn == maxTurn)
            {
                
                    var time  = Singleton<TimeFromToGoogle>.Instance.Now();
                    var calcTime = time.AddMinutes(30);
                    WriteTimestamp("IntervalTime", calcTime);
                    Debug.Log("time" + calcTime);
               
            }
        }

        // Cleared last so the next turn starts from 0.
        ItemManager.totalDameInTurn = 0;
    }

    /// <summary>
    /// The network check picks the scene, and the interstitial check loads it, after the ad closes
    /// when one is shown.
    /// </summary>
    public void HomeBossWorld()
    {
        // Offline skips the server call and goes Home with the boss world flag cleared.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GAMESTATE.isBossWorld = false;
            CheckShowAdClickHome("Home");
        }
        else
        {
            DungRequestBehaviour.mReadDataBossWorld.RequestDataBoss((bool callback) =>
            {
                if (callback)
                {
                    Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                    CheckShowAdClickHome("BossWorldLoopy");
                }
                else
                {
                    GAMESTATE.isBossWorld = false;
                    Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                    CheckShowAdClickHome("Home");
                }
            }, Error);
        }
    }

    private void Error(string x)
    {
       
    }

    /// <summary>
    /// Every branch ends by loading nameScene, after the ad closes when one is shown.
    /// </summary>
    public void CheckShowAdClickHome(string nameScene)
    {
        // An interstitial is tried only when the spam check passes and the remote config value is
        // 1. LoadInter logs 1 when an ad is ready and 0 when it is not.
        if (Singleton<ItemManager>.Instance.CheckSpamInter() && FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
        {
            if (AdmobManager.Instance.IsInterAvailable)
            {
                Singleton<AnalysticManager>.Instance.LoadInter(1);
                AdmobManager.Instance.ShowInterstitial(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene(nameScene);
                });
            }
            else
            {
                Singleton<AnalysticManager>.Instance.LoadInter(0);
                Singleton<WaitScene>.Instance.LoadScene(nameScene);
            }
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene(nameScene);
        }
    }

    void CallBackShowInter()
    {
        Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
    }

    void ShowTotalDame()
    {
        if (GAMESTATE.bossWorld.bossType == (int)BossWorldType.Waiting)
        {
            txtTotalDame.text = ((int)DungRequestBehaviour.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken())).ToString("N0");
        }
        else
        {
            txtTotalDame.text = ((int)ItemManager.totalDameInTurn).ToString("N0");
        }
    }

    void ShowTotalTime()
    {
        txtTime.text = time.timebonus.ToString();
    }

    IEnumerator WaitShowUi()
    {
        yield return new WaitForSeconds(0.4f);
        Ui.SetActive(true);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        // Saved as DateTime.ToBinary text so DateTime.FromBinary can restore the exact value.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
