/*
 * End-of-event result dialog. When enabled, it marks the player as having joined the current event
 * once and fills the time, coin, bonus and total texts. It then adds the total to the saved
 * per-event coin count and sends the coin and level figures through the two DungRequestBehaviour
 * requests. Start then plays the victory or defeat music and logs the end of the game. Disabling
 * clears the texts and hides the shared dark background and bottom bar. isWin must be set before
 * the object is enabled, since OnEnable reads it and Unity runs OnEnable before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ABIPlugins;

public class DialogEventGAme : MonoBehaviour
{
    public Text time, eventCoin, bonus, total;

    public bool isWin;
    public GameObject ui;
    public TimeController timeC;

    bool checkRLC;

    /// <summary>
    /// Bonus coins per event level, read at index levelScene - 1, so levelScene must be 1 to 20;
    /// level 3 gives 200.
    /// </summary>
    int[] eventCoinAward = new int[20] { 100, 150, 200, 250, 300, 400, 500, 600, 750, 900, 1050, 1200, 1400, 1600, 1800, 2000, 2250, 2500, 2750, 3000 };
    private void Start()
    {
        Singleton<EventBackButton>.Instance.endGameSuccess = true;
        if (!isWin)
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT, false);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2, false);
            UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
        }
        Singleton<AnalysticManager>.Instance.EndGameEvent(isWin, GameManager.levelScene);
    }

    void OnEnable()
    {
        // The join counter rises only the first time per event name; the stored flag stops later
        // increments.
        if (PlayerPrefs.GetInt("JoinEvent" + GAMESTATE.nameEvent, 0) == 0)
        {
            AchivermentManager.timeJoinEvent += 1;
            Singleton<AchivermentManager>.Instance.UpdateData();
            PlayerPrefs.SetInt("JoinEvent" + GAMESTATE.nameEvent, 1);
        }
        UIGameplay.instance.bgDark.SetActive(true);
        ShowTime();
        ShowGold();
        ShowGoldBossKill();
        ShowGoldTotal();

        StartCoroutine(ShowUI());

        if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 3 && isWin)
        {
            ABIPlugins.Singleton<CrossAdsManager>.Instance.ShowFloatAds();
        }
    }

    void OnDisable()
    {
        DeactiveAll();

        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
    }
    void DeactiveAll()
    {
        UIGameplay.instance.bgDark.SetActive(false);
        time.text = string.Empty;
        eventCoin.text = string.Empty;
        bonus.text = string.Empty;
        total.text = string.Empty;

        UIGameplay.instance.BotContent.SetActive(false);
    }

    void ShowTime()
    {
        time.text = timeC.timebonus + string.Empty;
    }

    void ShowGold()
    {
        eventCoin.text = GameManager.goldMake.ToString("n0");
    }

    void ShowGoldBossKill()
    {
        if (isWin)
        {
            // Before the event's PassAll flag is set, every win shows the level bonus; after it,
            // only the first win shows it, tracked by the FirstTimeBonus key, and later wins leave
            // the bonus text unchanged.
            if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
                bonus.text = eventCoinAward[GameManager.levelScene - 1].ToString("n0");
            else if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 0) == 0)
            {
                bonus.text = eventCoinAward[GameManager.levelScene - 1].ToString("n0");
                if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 0) == 0)
                {
                    PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 1);
                }
            }
        }
        else
            bonus.text = "0";
    }
    void ShowGoldTotal()
    {
        int goldTotal = GameManager.goldMake;
        if (isWin)
        {
            // The total follows the same rule with its own FirstTime key; for example 480 coins
            // earned on level 5 before PassAll gives 480 + 300 = 780.
            if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
            {
                goldTotal = GameManager.goldMake
                    + eventCoinAward[GameManager.levelScene - 1];
            }
            else if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTime", 0) == 0)
            {
                goldTotal = GameManager.goldMake
                    + eventCoinAward[GameManager.levelScene - 1];
                PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent + "FirstTime", 1);
            }
        }
        total.text = goldTotal.ToString("n0");
        // The total is added to the stored event coins on every enable, then the new sum and the
        // event level are sent.
        DecodeData.Set("coin" + GAMESTATE.nameEvent, DecodeData.Get("coin" + GAMESTATE.nameEvent, 0) + goldTotal);
        int coin = DecodeData.Get("coin" + GAMESTATE.nameEvent, 0);
        int level = DecodeData.Get("Level" + GAMESTATE.nameEvent, 0);
        DungRequestBehaviour.mPushEvent.Requestt(coin, level);
        DungRequestBehaviour.mGetTopEvent.Request();
    }

    IEnumerator ShowUI()
    {
        // Sets the end-game flag again after one second of scaled game time.
        yield return new WaitForSeconds(1);
        Singleton<EventBackButton>.Instance.endGameSuccess = true;
    }
}
