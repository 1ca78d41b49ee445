/*
 * Result screen after winning a world boss fight. Start clears the boss world flag and adds the
 * turn's damage to the running total. It uploads and saves the total when the turn's damage is
 * below 300000, and zeroes the total otherwise. It then writes a cooldown timestamp for early
 * turns and clears the per-turn damage. Home asks the server for boss data and loads the boss
 * world scene either way.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class UiWinBossWorld : MonoBehaviour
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
        ShowTotalDame();
        ShowTotalTime();
        GAMESTATE.isBossWorld = false;
        // Waiting bosses sum the controller's damage array; other types use totalDameInTurn as
        // already set.
        if (GAMESTATE.bossWorld.bossType == (int)BossWorldType.Waiting)
        {
            ItemManager.totalDameBossWorld += DungRequestBehaviour.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken());
            ItemManager.totalDameInTurn = DungRequestBehaviour.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken());
        }
        else
        {
            ItemManager.totalDameBossWorld += ItemManager.totalDameInTurn;

        }

        
        var indexTime = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
        string keyTime = GAMESTATE.user_id + indexTime;
        // At 300000 or more the running total is reset to 0 and nothing is uploaded, so the save
        // below stores 0.
        if (ItemManager.totalDameInTurn >= 300000)
        {
            ItemManager.totalDameBossWorld = 0;
          

        }
        else
        {
            if (!String.IsNullOrEmpty(GAMESTATE.user_id))
            {
                WorldBossUser _worldBossUser = new WorldBossUser(GAMESTATE.user_id, GAMESTATE.name, GAMESTATE.bossWorld.id, (long)ItemManager.totalDameInTurn, (long)ItemManager.totalDameBossWorld);
                DungRequestBehaviour.mPushDameUser.RequestDataBoss(_worldBossUser, (bool callback) =>
                {
                  
                });
                
            }
            PlayerPrefs.SetFloat("DamgeInBosWolrd", (float)ItemManager.totalDameBossWorld);

        }
        PlayerPrefs.SetFloat("DamgeInBosWolrd", (float)ItemManager.totalDameBossWorld);

        int totalTurn = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);
        // Fewer than 3 recorded turns sets the next allowed time to now plus timeWaitForOneTurn
        // minutes.
        if (totalTurn < 3)
        {
            var time = Singleton<TimeFromToGoogle>.Instance.Now();
            var calcTime = time.AddMinutes(GAMESTATE.timeWaitForOneTurn);
            WriteTimestamp("IntervalTime", calcTime);
            Debug.Log("time" + calcTime);
        }
        

        ItemManager.totalDameInTurn = 0;
    }

    public void HomeBossWorld()
    {
       
        DungRequestBehaviour.mReadDataBossWorld.RequestDataBoss((bool callback) =>
        {
            if (callback)
            {
                Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
            }
            else
            {
                // On failure the flag is also cleared, but the loaded scene is the same.
                GAMESTATE.isBossWorld = false;
                Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
            }
        }, Error);
    }

    private void Error(string x)
    {
       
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

    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // A missing key reads "0" and returns defaultValue; any other value is decoded from the
        // binary form WriteTimestamp stores. Convert.ToInt64 throws on non-numeric text.
        var timestampString = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (timestampString == 0)
        {
            return defaultValue;
        }
        return (DateTime.FromBinary(timestampString));
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
