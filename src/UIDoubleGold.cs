/*
 * Decides, at the end of a round, which single video-reward offer to show, then pays it out when
 * the video finishes. Show sets the crystal cap from level and subscription and computes a base
 * gold amount. It then picks a double-gold, gold-bonus or crystal offer from the round's earnings,
 * a stored cooldown and a random roll. Each offer wires a click handler that starts a video and
 * passes a completion coroutine. That coroutine credits the reward and writes a fresh cooldown
 * timestamp. The field gold and the static ItemManager.checkWatchVideoBonus carry state from the
 * offer to the payout and to CheckTurnDontWatchVideo.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
public class UIDoubleGold : MonoBehaviour
{
    public Text txtDoubleGold;
    public Text txtBonusGold;
    public GameObject objCrystal;
    public GameObject objGold;
    public Button btnDouble;
    public Button btnBonus;
    /// <summary>
    /// Base gold for the current level. GetBaseGold recomputes it on every Show, and GetGoldBonus
    /// then grows it in place; the bonus payout credits whatever value it holds at that point.
    /// </summary>
    int gold = 0;
    System.DateTime timeResetVideo;
    System.TimeSpan timeRemain;
    /// <summary>
    /// Earnings at or above this amount go to the max bonus offer instead of double gold;
    /// GetGoldBonus(1) also clamps gold to it.
    /// </summary>
    private int maxBonus = 5000;
    /// <summary>
    /// Cooldown length in seconds, written by SetTime after a rewarded video.
    /// </summary>
    private int secondReset = 600;
    /// <summary>
    /// Upper bound, in percent, of the random roll that shows a gold bonus; it is lowered per
    /// skipped offer and floored at 10.
    /// </summary>
    private float percentShowGold = 100;
    /// <summary>
    /// Multiplier on the 10 percent crystal chance; subscribers get 2.
    /// </summary>
    private int valueBonusCrystal = 1;

    public void Show()
    {
        // Crystal cap by level band: levels up to 25 give 0, 26 to 50 give 1, above 50 give 2.
        // This runs before the tutorial check, so the cap is set even when no offer appears.
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) <= 25)
        {
            ItemManager.max_crystal_bonus_video = 0;
        }
        else if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 25 && DecodeData.Get(GAMESTATE.LEVEL, 0) <= 50)
        {
            ItemManager.max_crystal_bonus_video = 1;
        }
        else if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 50)
        {
            ItemManager.max_crystal_bonus_video = 2;
        }

        // Both the decoded flag and the PlayerPrefs flag must be 1. This replaces the level cap
        // with 5 and doubles the crystal chance.
        if (DecodeData.Get("NewCrystalSub",0) == 1 && PlayerPrefs.GetInt("Crystal_Subcription") == 1)
        {
            ItemManager.max_crystal_bonus_video = 5;
            valueBonusCrystal = 2;
        }

        if(TSingleton<GameContext>.Instance.isTutorial == true){
            return;
        }

        GetBaseGold();

        MGDebug.Log(DevId.Quarelix, "Time.realtimeSinceStartup:"+Time.realtimeSinceStartup);
        // While Time.realtimeSinceStartup, counted from app launch, is still below the cooldown,
        // earnings at or under the base gold get no offer.
        if (GameManager.goldMake <= gold && Time.realtimeSinceStartup < ItemManager.cooldown_First_VideoBonus)
        {
            return;
        }
                
        // Earnings between the base and the cap get only the double offer, which pays goldMake
        // again. The return keeps any other offer from showing.
        if (GameManager.goldMake > gold && GameManager.goldMake < maxBonus)
        {
            Singleton<AnalysticManager>.Instance.ShowDoubleGold();
            GetGoldDouble();
            btnDouble.gameObject.SetActive(true);
            Singleton<AnalysticManager>.Instance.VideoPopupShow("DoubleGold");
            btnDouble.onClick.AddListener(() => { ClickDoubleGold(); });
            return;
        }

        if (GameManager.goldMake >= maxBonus)
        {
            ShowBonusGoldMax();
            return;
        }

        // Reaching here means goldMake is at most the base gold and below the cap. Example: an
        // offset of 15 with 4 skipped turns gives 100 - 60 = 40, so rolls 10 to 39 show gold; at 7
        // skips the result -5 is raised to 10.
        percentShowGold = 100 - ItemManager.offset_percent_gold_revive * Singleton<ItemManager>.Instance.GetTurnDontWatchVideo();
        if (percentShowGold < 10)
        {
            percentShowGold = 10;
        }
        // The fallback argument is the current time, so getting it back leaves no remaining time
        // and lets an offer through.
        timeResetVideo = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownDoubleGold", Singleton<TimeFromToGoogle>.Instance.Now());
        timeRemain = timeResetVideo - Singleton<TimeFromToGoogle>.Instance.Now();
        if (timeRemain.TotalSeconds <= 0)
        {
            // Random.Range with int arguments excludes the upper bound, so rate is 0 to 99.
            int rate = Random.Range(0, 100);
            if (Singleton<ItemManager>.Instance.GetGroupNeedGoldCrystal() == GroupGoldCrystal.CRYSTAL)
            {
                // Rolls below 10, or below 20 for subscribers, go to the crystal offer. Once the
                // received-crystal count reaches the cap, they fall back to the x2 gold offer
                // instead. In the crystal group, a roll at or above percentShowGold shows nothing.
                if (rate < 10 * valueBonusCrystal)
                {
                    if (Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() < ItemManager.max_crystal_bonus_video)
                    {
                        ShowCrystal();
                    }
                    else
                    {
                        ShowBonusGoldX2Min();
                    }
                }
                else if (rate >= 10 && rate < percentShowGold)
                {
                    if(GameManager.goldMake <= gold)
                    {
                        ShowBonusGoldMin();                        
                    } else
                    {
                        ShowBonusGoldX2Min();
                    }
                }
            }
            else
            {
                // Outside the crystal group only percentShowGold limits the roll; a roll at or
                // above it shows nothing.
                if (rate < percentShowGold)
                {
                    if(GameManager.goldMake <= gold)
                    {
                        ShowBonusGoldMin();
                    } else
                    {
                        ShowBonusGoldX2Min();
                    }
                }
            }
        }
    }

    void GetBaseGold()
    {
        // Level reward times five, rounded down to a multiple of 100 by integer division; e.g. a
        // reward of 347 gives 1735, then 1700.
        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
        gold = endGameGoldManager.LevelToGoldReward(DecodeData.Get(GAMESTATE.LEVEL, 0)) * 5;
        gold = gold / 100 * 100;
    }

    void GetGoldDouble()
    {
        if (GameManager.goldMake <= gold)
        {
            GameManager.goldMake = gold;
        }
        txtDoubleGold.text = "+" + GameManager.goldMake.ToString("n0");
    }

    void GetGoldBonus(int valueX=1)
    {
        // Rate 1 caps gold at maxBonus or adds the offset percent per skipped turn: gold 1200,
        // offset 10 and 2 skips give 1200 + 240 = 1440.
        if (valueX == 1)
        {
            if (gold >= maxBonus)
            {
                gold = maxBonus;
            }
            else
            {
                gold += (int)(gold * (ItemManager.offset_percent_gold_revive / 100f * Singleton<ItemManager>.Instance.GetTurnDontWatchVideo()));
            }
        }
        
        // Other rates multiply, then round down to 100: 1275 at x2 gives 2550, then 2500.
        if(valueX != 1)
        {
            gold = gold * valueX / 100 * 100;
        }
        MGDebug.Log(DevId.Quarelix,"gold:"+gold);
        txtBonusGold.text = gold.ToString("n0");
    }

    void ClickDoubleGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickDoubleGold();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        Singleton<AnalysticManager>.Instance.VideoPopupClick("DoubleGold");
        // Calling DoubleGoldDone only creates the iterator; its body, and so the payout, runs only
        // when the ad manager iterates it.
        TSingleton<AdmobManager>.Instance.ShowVideo(DoubleGoldDone());
    }

    void ClickBonusGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickBonus();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        TSingleton<AdmobManager>.Instance.ShowVideo(BonusGoldDone());
        // These labels are chosen after ShowVideo returns; earnings between base and cap log no
        // click label.
        if(GameManager.goldMake >= maxBonus)
        {
            Singleton<AnalysticManager>.Instance.VideoPopupClick("BonusGoldMax");
        } else if(GameManager.goldMake <= gold)
        {
            Singleton<AnalysticManager>.Instance.VideoPopupClick("BonusGoldMin");
        }
    }

    void ClickBonusCrystal()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickBonusCrystal();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        TSingleton<AdmobManager>.Instance.ShowVideo(BonusCrystalDone());
        Singleton<AnalysticManager>.Instance.VideoPopupClick("BonusCrystal");
    }

    /// <summary>
    /// Pays out gold as GetGoldBonus left it, not goldMake.
    /// </summary>
    IEnumerator BonusGoldDone()
    {
        if (GameManager.goldMake >= maxBonus)
        {
            Singleton<AnalysticManager>.Instance.VideoWatched("BonusGoldMax");
        }
        else if (GameManager.goldMake <= gold)
        {
            Singleton<AnalysticManager>.Instance.VideoWatched("BonusGoldMin");
        }
        else {
            Singleton<AnalysticManager>.Instance.VideoWatched("BonusGold");
        }

        yield return new WaitForSeconds(0.1f);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
        btnBonus.gameObject.SetActive(false);

        UIRewardAll.instance.ShowGold(gold);
        Singleton<GoldInapp>.Instance.UpdateGold(gold, CollectGold.WatchVideoBonus);

        SetTime();
        // State 2 keeps CheckTurnDontWatchVideo, which acts only on state 1, from counting this
        // round as skipped.
        ItemManager.checkWatchVideoBonus = 2;
        Singleton<ItemManager>.Instance.SetTurnDontWatchVideo(0);
	}

    IEnumerator BonusCrystalDone()
    {
        Singleton<AnalysticManager>.Instance.VideoWatched("BonusCrystal");
        yield return new WaitForSeconds(0.1f);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
        btnBonus.gameObject.SetActive(false);
        UIRewardAll.instance.ShowCrystal(1);
        Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.VideoReward);
        // Raises the received-crystal count that Show compares with max_crystal_bonus_video. This
        // payout leaves checkWatchVideoBonus and the skip-turn count untouched.
        Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() + 1);
        SetTime();

    }
    IEnumerator DoubleGoldDone()
    {
        yield return new WaitForSeconds(0);
        Singleton<AnalysticManager>.Instance.VideoWatched("DoubleGold");
        btnDouble.gameObject.SetActive(false);
        // Credits goldMake a second time, the amount GetGoldDouble displayed.
        Singleton<GoldInapp>.Instance.UpdateGold(GameManager.goldMake, CollectGold.WatchVideoX2);
        Singleton<GoldDoubleView>.Instance.RunDouble();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[AppEventParameterName.ContentID] = "x2 Coin";
        // Sends a Facebook event with goldMake as its value and the content id "x2 Coin".
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", GameManager.goldMake, dict);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
        SetTime();
        ItemManager.checkWatchVideoBonus = 2;
        Singleton<ItemManager>.Instance.SetTurnDontWatchVideo(0);
    }

    void SetTime()
    {
        // Stores now plus secondReset under the key Show reads, which gates only the random roll;
        // the double and max offers ignore it.
        timeResetVideo = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(secondReset);
        Singleton<ItemManager>.Instance.WriteTimestamp("CountDownDoubleGold", timeResetVideo);
    }

    public void CheckTurnDontWatchVideo() 
    {
        // State 1 means a bonus offer was shown this round. The skip counter goes up by
        // one, and the state clears so it counts once.
        if(ItemManager.checkWatchVideoBonus == 1 && GameManager.goldMake <= gold) {
            Singleton<ItemManager>.Instance.SetTurnDontWatchVideo(1);
            ItemManager.checkWatchVideoBonus = 0;
        }
    }

    void ShowCrystal()
    {
        objCrystal.SetActive(true);
        btnBonus.gameObject.SetActive(true);
        Singleton<AnalysticManager>.Instance.VideoPopupShow("BonusCrystal");
        btnBonus.onClick.AddListener(() => { ClickBonusCrystal(); });
    }

    void ShowBonusGoldX2Min()
    {
        objGold.SetActive(true);
        // Marks an offer as shown, so CheckTurnDontWatchVideo can count it as skipped if no video
        // follows.
        ItemManager.checkWatchVideoBonus = 1;
        GetGoldBonus(2);
        if (GameManager.goldMake <= gold)
        {
            Singleton<AnalysticManager>.Instance.ShowBonus("X2Min");
            Singleton<AnalysticManager>.Instance.VideoPopupShow("BonusGoldX2Min");
        }
        btnBonus.gameObject.SetActive(true);
        btnBonus.onClick.AddListener(() => { ClickBonusGold(); });
    }

    void ShowBonusGoldMin()
    {
        objGold.SetActive(true);
        ItemManager.checkWatchVideoBonus = 1;
        GetGoldBonus(1);
        if (GameManager.goldMake <= gold)
        {
            Singleton<AnalysticManager>.Instance.ShowBonus("Min");
            Singleton<AnalysticManager>.Instance.VideoPopupShow("BonusGoldMin");
        }
        btnBonus.gameObject.SetActive(true);
        btnBonus.onClick.AddListener(() => { ClickBonusGold(); });
    }

    void ShowBonusGoldMax()
    {
        objGold.SetActive(true);
        // Rate 1 clamps gold to maxBonus if the base reaches it, otherwise adds the skip bonus.
        // Unlike the other gold offers, this one leaves checkWatchVideoBonus unchanged.
        GetGoldBonus();
        Singleton<AnalysticManager>.Instance.ShowBonus("Max");
        Singleton<AnalysticManager>.Instance.VideoPopupShow("BonusGoldMax");
        btnBonus.gameObject.SetActive(true);
        btnBonus.onClick.AddListener(() => { ClickBonusGold(); });
    }
}
