/*
 * Runs the campaign end-of-level panel. OnEnable runs before Start on first activation and on
 * every later one. It turns on the dark backdrop, fills the difficulty, level, time and gold
 * texts, starts WaitShowUI and, outside the tutorial, either shows a ship recommendation or the
 * float ads. Start uses isWin to play the victory or defeat music and to update quests,
 * achievements and analytics, so isWin must be set before the object starts. WaitShowUI reveals
 * the panel after a short delay, may open a recommendation popup, and shows the double-gold view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using ABIPlugins;
using Localization;
using System;
#pragma warning disable 618 
public class UIEndgameController : Singleton<UIEndgameController>
{
    public Text txtTime;
    public Text txtGold;
    public Text txtGoldBoss;
    public Text txtTotalGold;
    public Text txtMode;
    public Text txtLevel;

    public GameObject ui;

    public TimeController time;

    public Button btnShare;

    public bool isWin = false;

    /// <summary>
    /// Start runs only once per component, so the music, quest and analytics updates happen once,
    /// even though OnEnable runs on every activation.
    /// </summary>
    void Start()
    {
        if (isWin == true)
        {
            // The share button is offered only on a win where firstWinLevelBoss is set; the float
            // ads are hidden first so they do not sit over it.
            if (GameManager.Instance.firstWinLevelBoss == true)
            {
                ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
                btnShare.gameObject.SetActive(true);
                btnShare.onClick.AddListener(() => ShareAction());
            }


            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2);
            // In the tutorial, Home is moved to Next's position, Next and Replay are hidden, and
            // the quest and achievement updates are skipped.
            if (GameContext.Instance.isTutorial)
            {
                UIGameplay.instance.btnHomeWin.transform.position = UIGameplay.instance.btnNext.transform.position;
                UIGameplay.instance.btnNext.gameObject.SetActive(false);
                UIGameplay.instance.btnReplayWin.gameObject.SetActive(false);
            }
            else
            {
                DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, (int)UpdateDailyQuestAction.Play);
                AchivermentManager.timesVictoryCampaign += 1;
                Singleton<AchivermentManager>.Instance.UpdateData();
            }

            if (GameManager.goldMake > 0)
            {
                UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
            }

            // The saved "TrackLevelWin3" flag limits the Level_Win3 event to the first win of
            // level 3 for the saved data.
            if (GameManager.levelScene == 3 && PlayerPrefs.GetInt("TrackLevelWin3", 0) == 0)
            {
                FBManager.Instance.AppsFlyerTrackEvent("Level_Win3");
                PlayerPrefs.SetInt("TrackLevelWin3", 1);
            }

            Singleton<AnalysticManager>.Instance.UseSpaceshipWinCampaign(GameManager.levelScene, PlayerController.Instance.typeBull + 1);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT);
            Singleton<AnalysticManager>.Instance.UseSpaceshipLoseCampaign(GameManager.levelScene, PlayerController.Instance.typeBull + 1);
        }
        // Runs on both wins and losses, reporting the current wave count with the Win action.
        DailyQuestManager.UpdateData(LevelManager.Instance.GetWave(), TypeDailyQuest.CAMPAIN, (int)UpdateDailyQuestAction.Win);//3: WinCampaign
    }

    private void ShareAction()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<Share>.Instance.ShareScreenshotWithText(" Hey, This is my game progress in Alien Shooter \n" + "http://game-blog.example/alien-shooter.html");
    }

    private void OnEnable()
    {
        UIGameplay.instance.bgDark.SetActive(true);

        // Difficulty values 0, 1 and 2 map to the medium, hard and crazy labels; any other value
        // leaves txtMode unchanged.
        switch (GameManager.difficultLevelCampaign)
        {
            case 0:
                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_medium); //"MEDIUM";
                break;
            case 1:
                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_hard); //"HARD";
                break;
            case 2:
                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_crazy_mode); //"CRAZY";
                break;
        }
        txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_level) + " " + GameManager.levelScene.ToString();


        ShowTime();
        ShowGold();
        ShowGoldBossKill();
        ShowGoldTotal();
        StartCoroutine(WaitShowUI());

        if (!GameContext.Instance.isTutorial)
        {
            ShipType shipRecommend = ShipRecommender.Instance.GetRecommendShip(GameManager.levelScene, (GameMode)GameManager.difficultLevelCampaign, ItemManager.startShip, this.isWin);

            Debug.Log("typeRecommend:" + shipRecommend);


            // With no recommendation, the float ads appear only once the decoded saved level is
            // above 3. The share button is then hidden on a win and shown on a loss. Otherwise the
            // ads are hidden and the recommended ship is stored for WaitShowUI to use.
            if (shipRecommend == ShipType.NoThing)
            {
                {
                    if (DecodeData.Get(GAMESTATE.LEVEL) > 3)
                    {
                        ABIPlugins.Singleton<CrossAdsManager>.Instance.ShowFloatAds();
                        if (isWin == true)
                        {
                            btnShare.gameObject.SetActive(false);
                        }
                        else
                        {
                            btnShare.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();

                UIGameplay.instance.uiRecommend.ShowRecommend((int)shipRecommend);
                ItemManager.shipRecommend = (int)shipRecommend;
            }
        }
    }

    private void OnDisable()
    {
        DeactiveAll();
        // Hides the float ads again, because OnEnable may have shown them.
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
    }

    #region ACTION
    /// <summary>
    /// Resets the texts to "0" so that a later activation does not show old values before the Show
    /// methods refill them.
    /// </summary>
    void DeactiveAll()
    {
        txtTime.text = "0";
        txtGold.text = "0";
        txtGoldBoss.text = "0";
        txtTotalGold.text = "0";
        ui.SetActive(false);
        UIGameplay.instance.uiRecommend.panelRecommend.SetActive(false);
        UIGameplay.instance.bgDark.SetActive(false);
    }

    private void ShowTime()
    {
        txtTime.text = time.timebonus.ToString();
    }

    private void ShowGold()
    {
        if (!GameContext.Instance.isTutorial)
        {
            DailyQuestManager.UpdateData(GameManager.goldMake, TypeDailyQuest.CAMPAIN, (int)UpdateDailyQuestAction.Get);//1: EarnCoin
        }

        // If goldMake exceeds goldBossMake, the difference is shown: goldMake 500 and goldBossMake
        // 200 give 300. Otherwise goldMake is shown unchanged, so 100 and 100 give 100.
        if (GameManager.goldMake > GameManager.goldBossMake)
        {
            txtGold.text = (GameManager.goldMake - GameManager.goldBossMake).ToString("n0");
        }
        else
        {
            txtGold.text = (GameManager.goldMake).ToString("n0");
        }
    }

    private void ShowGoldBossKill()
    {
        txtGoldBoss.text = GameManager.goldBossMake.ToString("n0");
    }

    private void ShowGoldTotal()
    {
        // With the x2Gold flag set, the total shows half of goldMake (1000 becomes 500), and
        // AutoDoubleGold runs 2 seconds later. Invoke finds that method by its name string, so the
        // string has to change if the method is renamed.
        if (PlayerPrefs.GetInt("x2Gold") == 1)
        {
            txtTotalGold.text = (GameManager.goldMake / 2).ToString("n0");
            Invoke("AutoDoubleGold", 2);
        }
        else
        {
            txtTotalGold.text = (GameManager.goldMake).ToString("n0");

        }
    }

    private void AutoDoubleGold()
    {
        Singleton<GoldDoubleView>.Instance.AutoRunDouble();
    }

    IEnumerator WaitShowUI()
    {
        // The 0.4 second wait comes before the panel appears; level 0 keeps the panel hidden.
        yield return new WaitForSeconds(0.4f);
        if (GameManager.levelScene == 0)
            ui.SetActive(false);
        else
        {
            ui.SetActive(true);


            // With checkDrop set, levels 4, 12, 20, 28, 36, 52 and 70 assign a fixed ship. Other
            // levels keep the value stored by OnEnable, or whatever it was before.
            if (ItemManager.checkDrop == true)
            {
                Debug.Log("CheckDrop");
                if (GameManager.levelScene == 4)
                {
                    ItemManager.shipRecommend = (int)ShipType.Tomahawk;
                }
                else if (GameManager.levelScene == 12)
                {
                    ItemManager.shipRecommend = (int)ShipType.Kamikaze;
                }
                else if (GameManager.levelScene == 20)
                {
                    ItemManager.shipRecommend = (int)ShipType.Bomber;
                }
                else if (GameManager.levelScene == 28)
                {
                    ItemManager.shipRecommend = (int)ShipType.Vortex;
                }
                else if (GameManager.levelScene == 36)
                {
                    ItemManager.shipRecommend = (int)ShipType.Atlas;
                }
                else if (GameManager.levelScene == 52)
                {
                    ItemManager.shipRecommend = (int)ShipType.Knight;
                }
                else if (GameManager.levelScene == 70)
                {
                    ItemManager.shipRecommend = (int)ShipType.Biker;
                }
                Debug.Log(ItemManager.shipRecommend);

                // The popup path needs three things: a nonzero ship, its "ShipRecommendNew" flag
                // unset, and CheckShowPopupInapp true. If any fails, shipRecommend is reset to 0.
                if (ItemManager.shipRecommend != 0 && PlayerPrefs.GetInt("ShipRecommendNew" + ItemManager.shipRecommend, 0) == 0 && Singleton<ItemManager>.Instance.CheckShowPopupInapp()) // Do not own the ship
                {
                    ItemManager.isRecommendShowFirst = true;
                    // Range with int arguments excludes the upper bound, so the roll is 0 to 100;
                    // for example, a rate of 30 passes on 31 of the 101 values. The flag is saved
                    // only when the popup actually shows.
                    int random = UnityEngine.Random.Range(0, 101);
                    if (random <= ItemManager.rateRecommendPopup && DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(ItemManager.shipRecommend), 0) == 0)
                    {
                        ABIPlugins.SingletonPopup<UIRecommnedGun>.Instance.Show(TypeRecommend.SHIP);
                        Debug.Log("Show Recommend");
                        PlayerPrefs.SetInt("ShipRecommendNew" + ItemManager.shipRecommend, 1);
                    }
                }
                else
                {
                    ItemManager.shipRecommend = 0;
                }
            }
        }

        // The double-gold view appears from decoded level 4 onward, or at once on any difficulty
        // other than 0.
        if (DecodeData.Get(GAMESTATE.LEVEL) >= 4 || GameManager.difficultLevelCampaign != 0)
        {
            UIGameplay.instance.uiDoubleGold.Show();
        }

        // Set last, after the delay and the popups have been handled.
        EventBackButton.Instance.endGameSuccess = true;

        
    }

    #endregion
}
