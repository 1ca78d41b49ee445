/*
 * Runs the lucky-spin popup. It keeps a saved stock of spins, and the player adds one by paying
 * gold, taking the timed free spin or watching a rewarded video; the code then rotates one of two
 * wheels to a weighted random slot and grants that slot's reward. Every grant path increments
 * numSpin and calls ClickSpin, which consumes one spin, picks indexQuay, starts a DOTween rotation
 * and sets HomeController.Instance.isSpinning; EndRotate clears that flag and calls ShowReward.
 * Start fixes which wheel is active from combat power, and both ClickSpin and ShowReward read
 * bgSpinVip.activeInHierarchy, so the table used to roll matches the one used to pay. Update
 * refreshes the chest and spin badges each frame and runs the free-spin countdown, reopening the
 * free and video offers once secFreeSpin is no longer positive. Spin counts and offer flags live
 * in PlayerPrefs keys, so they survive reopening the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Localization;
using Random = UnityEngine.Random;

public class SpinController : SingletonPopup<SpinController>
{
    public GridLayoutGroup gridTab;
    public GameObject panelSpin, panelChest;
    public Button btnTabSpin, btnTabChest;
    public Sprite sprTabEnable, sprTabDisable;
    public GameObject aboutSpin;
    public Transform spinTrans, bgSpin;
    public Button btnClose, btnSpin;
    public Text txtNumSpin;
    public Button btnGoldSpin, btnFreeSpin;
    public GameObject btnDisableFree;
    public Button btnVideoAds;
    public Sprite sprDisableVideo, sprEnableVideo;
    public GameObject objTime;
    public Text coutDownFree, txtFree;
    public GameObject notiFree, notiFreeVideo;
    public Animator animIconSpin;
    public GameObject btnAbout, aboutNormal, aboutVip, bgSpinNormal, bgSpinVip;
    /// <summary>
    /// Spins the player can still use; loaded from the NumSpin PlayerPrefs key and written back to
    /// it on every change, so the value persists.
    /// </summary>
    public int numSpin = 0;
    bool checkAds = false;
    bool isRunTime = false;
    /// <summary>
    /// Set only by ClickFree and read and cleared in EndRotate, so the x2 video chance applies to
    /// free spins alone.
    /// </summary>
    bool isSpinByFree = false;
    public GameObject noticeSpin;
    public GameObject noticeChest;
    /// <summary>
    /// Chest ready times read in Update from PlayerPrefs; the countdowns are those times minus the
    /// current time, and zero or less means that chest is ready.
    /// </summary>
    DateTime _S_time_remaing_NormalChest;
    DateTime _S_time_remaing_EpicChest;
    TimeSpan countDownNormal;
    TimeSpan countDownEpic;
    /// <summary>
    /// Gold price of one paid spin, chosen in Start from combat power and vip level and shown on
    /// btnGoldSpin.
    /// </summary>
    int costSpin = 0;
    public RectTransform rectTrans;
    private void Start()
    {
        // On iPad the tab grid gets a wider cell size.
        if (ItemManager.isIpad)
        {
            gridTab.cellSize = new Vector2(485,94.4f);
        }
        // OnDestroy puts these flags back, so the two methods must stay paired.
        ItemManager.isHome = false;
        ItemManager.isSpinChest = true;
        HomeController.Instance.CheckShowAvatar(false);
        btnTabSpin.onClick.AddListener(ClickTabSpin);
        btnTabChest.onClick.AddListener(ClickTabChest);
        // Restore the stored spin count; a first run starts at 0.
        numSpin = PlayerPrefs.GetInt("NumSpin", 0);
        txtNumSpin.text = "x" + numSpin;
        btnVideoAds.onClick.AddListener(() =>
        {
            ClickVideoAds();
        });
        btnFreeSpin.onClick.AddListener(() =>
        {
            ClickFree();
        });
        btnGoldSpin.onClick.AddListener(() =>
        {
            ClickGold();
        });
        btnClose.onClick.AddListener(() =>
        {
            ClickClose();
        });
        btnSpin.onClick.AddListener(() =>
        {
            ClickSpin();
        });
        spinTrans.localScale = Vector3.one;
        // Pulse the spin icon: scale from 1 toward 0.7 over one second, back and forth for 1000
        // loops.
        spinTrans.DOScale(new Vector3(0.7f, 0.7f, 0), 1).SetLoops(1000, LoopType.Yoyo).SetEase(Ease.Linear);
        txtFree.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_free);
        // ClaimVideoNew 0 means the video spin is still available this cycle; 1 means it was used,
        // and the button shows the disabled sprite.
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0)
        {
            btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
            notiFreeVideo.SetActive(true);
            AnalysticManager.Instance.VideoPopupShow("FreeSpin");
        }
        else
        {
            btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
            notiFreeVideo.SetActive(false);
        }
        // CheckFreeNew defaults to 1 here, so a player with no saved value sees the free spin as
        // available and the countdown hidden.
        if (PlayerPrefs.GetInt("CheckFreeNew", 1) == 1)
        {
            btnDisableFree.SetActive(false);
            notiFree.SetActive(true);
            objTime.gameObject.SetActive(false);
        }
        else
        {
            btnDisableFree.SetActive(true);
            objTime.gameObject.SetActive(true);
            notiFree.SetActive(false);
        }
        bgSpinNormal.SetActive(false);
        // Players above 150000 combat power get the VIP wheel, and vip then sets the cost: vip 5
        // pays 4000 on the VIP wheel or 2000 on the normal one, while vip 4 pays 5000 or 2500.
        if (ItemManager.combatPower > 150000)
        {
            bgSpinVip.SetActive(true);
            aboutVip.SetActive(true);
            if (ItemManager.vip > 4)
            {
                costSpin = 4000;
            }
            else
            {
                costSpin = 5000;
            }
        }
        else
        {
            bgSpinNormal.SetActive(true);
            aboutNormal.SetActive(true);
            if (ItemManager.vip > 4)
            {
                costSpin = 2000;
            }
            else
            {
                costSpin = 2500;
            }
        }
        // n0 formats with group separators, so 2500 shows as 2,500 in an English culture.
        btnGoldSpin.transform.GetComponentInChildren<Text>().text = costSpin.ToString("n0");
        // Another screen can ask for the chest tab through this static flag; it is cleared after
        // use, so later openings start on the spin tab.
        if (DailyQuestManager.isGoChest)
        {
            ClickTabChest();
            DailyQuestManager.isGoChest = false;
        }
    }

    /// <summary>
    /// Winning slot, 1 to 14, set by ClickSpin and read by EndRotate and ShowReward; an x2 reward
    /// pays the slot a second time by reading it again later.
    /// </summary>
    private int indexQuay = 1;

    /// <summary>
    /// Undoes the home and spin flags set in Start, and lets the daily quest panel refresh its
    /// video reward info when that panel is shown.
    /// </summary>
    private void OnDestroy()
    {
        ItemManager.isSpinChest = false;
        ItemManager.isHome = true;
        HomeController.Instance.CheckShowAvatar(true);
        if (ItemManager.isShowDailyQuest)
        {
            UIDailyQuest.instance.SetInfoVideoReward();
        }
    }

    void ClickTabSpin()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        btnTabSpin.GetComponent<Image>().sprite = sprTabEnable;
        btnTabChest.GetComponent<Image>().sprite = sprTabDisable;
        panelSpin.SetActive(true);
        panelChest.SetActive(false);
    }

    /// <summary>
    /// Switching to chests is refused during a spin, while switching back to spins has no such
    /// guard.
    /// </summary>
    void ClickTabChest()
    {
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        btnTabSpin.GetComponent<Image>().sprite = sprTabDisable;
        btnTabChest.GetComponent<Image>().sprite = sprTabEnable;
        panelSpin.SetActive(false);
        panelChest.SetActive(true);
    }

    private bool isCheckNoti = true;

    public void Show()
    {
        Show(null, true);
    }
    /// <summary>
    /// Runs every frame: recomputes chest readiness, the spin badge and the free-spin countdown.
    /// </summary>
    void Update()
    {
        // A missing key returns the current time, so its countdown comes out near zero and the
        // chest counts as ready whenever the player holds one.
        _S_time_remaing_NormalChest = ReadTimestamp("CountDownNormalChest",
            TimeFromToGoogle.Instance.Now().AddSeconds(0));
        countDownNormal = _S_time_remaing_NormalChest - TimeFromToGoogle.Instance.Now();
        _S_time_remaing_EpicChest = ReadTimestamp("CountDownEpicChest",
            TimeFromToGoogle.Instance.Now().AddSeconds(0));
        countDownEpic = _S_time_remaing_EpicChest - TimeFromToGoogle.Instance.Now();
        // && binds tighter than ||, so the badge shows when either chest type is both off cooldown
        // and in stock.
        if (countDownNormal.TotalSeconds <= 0 && ItemManager.Instance.GetNormalChest() > 0 ||
            countDownEpic.TotalSeconds <= 0 && ItemManager.Instance.GetEpicChest() > 0)
        {
            noticeChest.SetActive(true);
        }
        else
        {
            noticeChest.SetActive(false);
        }

        // The spin badge hides only while the free spin is cooling down and the video spin is
        // already claimed; if either offer is available, the badge shows.
        if (ItemManager.Instance.secFreeSpin > 0 && PlayerPrefs.GetInt("ClaimVideoNew", 0) == 1)
        {
            noticeSpin.SetActive(false);
        }
        else
        {
            noticeSpin.SetActive(true);
        }

        // ClickFree sets IsCountSpin to 1, so the countdown only runs after a free spin was taken.
        if (PlayerPrefs.GetInt("IsCountSpin", 0) == 1)
        {
            if (ItemManager.Instance.secFreeSpin > 0)
            {
                // Builds mm:ss from the seconds left with integer division and remainder, padding
                // a part with a leading 0 when it is below 10; 605 gives 10:05 and 65 gives 01:05.
                if (ItemManager.Instance.secFreeSpin / 60 >= 10)
                {
                    if (ItemManager.Instance.secFreeSpin % 60 >= 10)
                    {
                        coutDownFree.text = ItemManager.Instance.secFreeSpin / 60 + ":" +
                                            ItemManager.Instance.secFreeSpin % 60;
                    }
                    else
                    {
                        coutDownFree.text = ItemManager.Instance.secFreeSpin / 60 + ":0" +
                                            ItemManager.Instance.secFreeSpin % 60;
                    }
                }
                else
                {
                    if (ItemManager.Instance.secFreeSpin % 60 >= 10)
                    {
                        coutDownFree.text = "0" + ItemManager.Instance.secFreeSpin / 60 + ":" +
                                            ItemManager.Instance.secFreeSpin % 60;
                    }
                    else
                    {
                        coutDownFree.text = "0" + ItemManager.Instance.secFreeSpin / 60 + ":0" +
                                            ItemManager.Instance.secFreeSpin % 60;
                    }
                }

                // Here CheckFreeNew defaults to 0, so while the countdown runs the free button
                // stays disabled unless the key holds 1.
                if (PlayerPrefs.GetInt("CheckFreeNew", 0) == 0)
                {
                    btnDisableFree.SetActive(true);
                    notiFree.SetActive(false);
                }
                else
                {
                    btnDisableFree.SetActive(false);
                    notiFree.SetActive(true);
                }
            }
            else
            {
                // Cooldown over: reopen both the free spin and the video spin, log the video
                // offer, and stop the countdown so this block runs once per cycle.
                objTime.gameObject.SetActive(false);
                PlayerPrefs.SetInt("CheckFreeNew", 1);
                btnDisableFree.SetActive(false);
                notiFree.SetActive(true);
                PlayerPrefs.SetInt("ClaimVideoNew", 0);
                btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
                notiFreeVideo.SetActive(true);
                AnalysticManager.Instance.VideoPopupShow("FreeSpin");
                PlayerPrefs.SetInt("IsCountSpin", 0);
            }
        }
    }

    /// <summary>
    /// Paid spin: does nothing during a spin; otherwise it either charges costSpin and starts a
    /// spin or offers the gold shop.
    /// </summary>
    void ClickGold()
    {
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (GoldInapp.Instance.CheckGold(costSpin))
        {
            GoldInapp.Instance.UpdateGold(-costSpin,SpendGold.Spin);
            // Add the bought spin first, because ClickSpin takes one away and refuses when numSpin
            // is below 1.
            numSpin++;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;
            ShowAnimIconSpin();
            ClickSpin();
        }
        else
        {
            // Not enough gold: the confirm callback opens the in-app gold dialog.
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
            {
                SingletonPopup<DialogInapp>.Instance.Show(0, true);
            }, null, string.Empty);
        }
    }

    private void ShowAnimIconSpin()
    {
        animIconSpin.SetTrigger("StartScale");
    }

    /// <summary>
    /// Starts a rewarded video only while ClaimVideoNew is 0; FreeSpinDone is handed over as the
    /// coroutine to run once the video ends.
    /// </summary>
    void ClickVideoAds()
    {
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0)
        {
            ItemManager.Instance.SetCountClickVideoReward();
            TSingleton<AdmobManager>.Instance.ShowVideo(FreeSpinDone());
            AnalysticManager.Instance.VideoPopupClick("FreeSpin");
        }
        return;
    }

    /// <summary>
    /// Free spin: works only when secFreeSpin is not positive, then starts the cooldown and spins
    /// at once.
    /// </summary>
    void ClickFree()
    {
        Debug.Log("ItemManager.Instance.secFreeSpin:" + ItemManager.Instance.secFreeSpin);
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (ItemManager.Instance.secFreeSpin <= 0)
        {
            // The cooldown is 1800 seconds for vip above 1 and 3600 otherwise.
            if (ItemManager.vip > 1)
                ItemManager.Instance.secFreeSpin = 1800;
            else
                ItemManager.Instance.secFreeSpin = 3600;
            PlayerPrefs.SetInt("IsCountSpin", 1);
            numSpin++;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;
            ShowAnimIconSpin();
            // Marks the free spin as used and shows the timer; Update flips these back when the
            // cooldown ends.
            PlayerPrefs.SetInt("CheckFreeNew", 0);
            objTime.gameObject.SetActive(true);
            isSpinByFree = true;
            ClickSpin();
        }
    }

    void ClickClose()
    {
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    /// <summary>
    /// Video reward: marks the video as claimed, grants one spin, counts a watched daily video and
    /// spins right away.
    /// </summary>
    IEnumerator FreeSpinDone()
    {
        yield return new WaitForSeconds(0f);
        AnalysticManager.Instance.VideoWatched("FreeSpin");
        btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
        notiFreeVideo.SetActive(false);
        PlayerPrefs.SetInt("ClaimVideoNew", 1);
        numSpin++;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;
        ShowAnimIconSpin();
        ItemManager.Instance.SetDailyVideoWatched(1);
        ClickSpin();
        yield break;
    }

    /// <summary>
    /// Consumes one spin, rolls a weighted slot for the active wheel, and starts a 5 second
    /// rotation whose completion calls EndRotate.
    /// </summary>
    public void ClickSpin()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Reached directly from btnSpin or after a grant from the other paths; with no spins left,
        // only a message is shown.
        if (numSpin < 1)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_out_of_turn), null,
                   null, string.Empty);
            return;
        }
        AchivermentManager.timesRollLuckySpin++;
        AchivermentManager.Instance.UpdateData();

        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_SPIN, false);

        numSpin--;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;
        // The spin button stays hidden until EndRotate, which keeps btnSpin from starting another
        // spin mid-rotation.
        btnSpin.gameObject.SetActive(false);
        if (!bgSpinVip.activeInHierarchy)
        {
            // Normal wheel weights out of 322. Random.Range on ints excludes 322, so i runs from 0
            // to 321 and the thresholds catch every value: slot 1 takes i 0..9 (10 of 322), and
            // slot 8 takes 105..164 (60 of 322).
            int i = Random.Range(0, 322);
            if (i < 10)
            {
                indexQuay = 1;
            }
            else if (i < 25)
            {
                indexQuay = 2;
            }
            else if (i < 31)
            {
                indexQuay = 3;
            }
            else if (i < 43)
            {
                indexQuay = 4;
            }
            else if (i < 55)
            {
                indexQuay = 5;
            }
            else if (i < 75)
            {
                indexQuay = 6;
            }
            else if (i < 105)
            {
                indexQuay = 7;
            }
            else if (i < 165)
            {
                indexQuay = 8;
            }
            else if (i < 185)
            {
                indexQuay = 9;
            }
            else if (i < 245)
            {
                indexQuay = 10;
            }
            else if (i < 260)
            {
                indexQuay = 11;
            }
            else if (i < 290)
            {
                indexQuay = 12;
            }
            else if (i < 302)
            {
                indexQuay = 13;
            }
            else if (i < 322)
            {
                indexQuay = 14;
            }
            // Adds (indexQuay - 1) * 25.714 degrees, about 360/14 per slot, minus 4 or 5 full
            // turns (Random.Range(4, 6) excludes 6); slot 3 with 4 turns adds 51.428 - 1440 =
            // -1388.572 degrees.
            bgSpin.DORotate(new Vector3(0, 0, (indexQuay - 1) * 25.714f - 360 * Random.Range(4, 6)), 5, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine).OnComplete(EndRotate);
        }
        else
        {
            // VIP wheel weights out of 349, using the same scheme: slot 10 takes i 211..218 (8 of
            // 349), and slots 8, 13 and 14 take 40 each.
            int i = Random.Range(0, 349);
            if (i < 12)
            {
                indexQuay = 1;
            }
            else if (i < 42)
            {
                indexQuay = 2;
            }
            else if (i < 66)
            {
                indexQuay = 3;
            }
            else if (i < 90)
            {
                indexQuay = 4;
            }
            else if (i < 105)
            {
                indexQuay = 5;
            }
            else if (i < 117)
            {
                indexQuay = 6;
            }
            else if (i < 147)
            {
                indexQuay = 7;
            }
            else if (i < 187)
            {
                indexQuay = 8;
            }
            else if (i < 211)
            {
                indexQuay = 9;
            }
            else if (i < 219)
            {
                indexQuay = 10;
            }
            else if (i < 239)
            {
                indexQuay = 11;
            }
            else if (i < 269)
            {
                indexQuay = 12;
            }
            else if (i < 309)
            {
                indexQuay = 13;
            }
            else if (i < 349)
            {
                indexQuay = 14;
            }
            // Same rotation as the normal wheel, applied to the VIP wheel's own transform.
            bgSpinVip.transform.DORotate(new Vector3(0, 0, (indexQuay - 1) * 25.714f - 360 * Random.Range(4, 6)), 5, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine).OnComplete(EndRotate);
        }
        // Set after the tween starts; most click handlers return early until EndRotate clears it.
        HomeController.Instance.isSpinning = true;
        Debug.Log("A");
    }

    /// <summary>
    /// Tween completion: updates the daily quest, clears the spin lock, logs the slot, plays the
    /// success sound and grants the reward.
    /// </summary>
    public void EndRotate()
    {
        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 30);
        HomeController.Instance.isSpinning = false;
        AnalysticManager.Instance.Spin(indexQuay);
        SoundManager.Instance.StopSoundUI();
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS);
        ShowReward();
        // Only free spins can offer the x2 video, and only to players who pass
        // CheckShowButtonX2Reward; with rate_Spin_X2Reward at 30, ran values 0..29 show the offer,
        // about a 30 percent chance.
        if (isSpinByFree)
        {
            if (CheckShowButtonX2Reward())
            {
                int ran = UnityEngine.Random.Range(0, 100);
                if (ran < ItemManager.rate_Spin_X2Reward)
                {
                    UIRewardAll.instance.ShowVideoX2(WaitShowReward(), "X2Spin", true);
                }
            }

            // Cleared whether or not the offer appeared, so the next paid or video spin gets no
            // chance.
            isSpinByFree = false;
        }
        btnSpin.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns false for any player whose stored VIP value is above 0, and true otherwise.
    /// </summary>
    private bool CheckShowButtonX2Reward()
    {
        if (DecodeData.Get(GAMESTATE.VIP, 0) > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pays the reward for indexQuay from the table of the active wheel; with isX2Reward, the same
    /// reward is paid again under the SpinX2 gold and crystal sources.
    /// </summary>
    void ShowReward(bool isX2Reward = false)
    {
        CollectGold colectG = CollectGold.Campaign;
        CollectCrystal colectCrystal = CollectCrystal.Achievement;
        if (isX2Reward)
        {
            colectG = CollectGold.SpinX2;
            colectCrystal = CollectCrystal.SpinX2;
            AnalysticManager.Instance.VideoWatched("X2Spin");
        }
        else
        {
            colectG = CollectGold.Spin;
            colectCrystal = CollectCrystal.Spin;
        }
        string messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " x1";
        // Switch on the negated flag: true is the normal wheel and false the VIP wheel, matching
        // the table ClickSpin rolled from.
        switch (!bgSpinVip.activeInHierarchy)
        {
            case true:
                // Each slot either bumps a PlayerPrefs spaceship counter, raises an ItemManager
                // count and calls its update method, or adds gold, then shows the matching item or
                // amount.
                switch (indexQuay)
                {
                    case 1:
                        PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 14 }, new int[] { 1 });
                        break;
                    case 2:
                        ItemManager.numBoom++;
                        ItemManager.Instance.UpdateNumBoom();
                        UIRewardAll.instance.ShowItem(new int[] { 7 }, new int[] { 1 });
                        break;
                    case 3:
                        GoldInapp.Instance.UpdateGold(10000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 10000";
                        UIRewardAll.instance.ShowGold(10000);
                        UIRewardAll.instance.Vibrate();
                        break;
                    case 4:
                        ItemManager.numLife++;
                        ItemManager.Instance.UpdateNumLife();
                        UIRewardAll.instance.ShowItem(new int[] { 6 }, new int[] { 1 });
                        break;
                    case 5:
                        PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 13 }, new int[] { 1 });
                        break;
                    case 6:
                        GoldInapp.Instance.UpdateGold(3000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 3000";
                        UIRewardAll.instance.ShowGold(3000);
                        break;
                    case 7:
                        PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 10 }, new int[] { 1 });
                        break;
                    case 8:
                        ItemManager.numPower++;
                        ItemManager.Instance.UpdateNumPower();
                        UIRewardAll.instance.ShowItem(new int[] { 3 }, new int[] { 1 });
                        break;
                    case 9:
                        PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 11 }, new int[] { 1 });
                        break;
                    case 10:
                        GoldInapp.Instance.UpdateGold(1000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 1000";
                        UIRewardAll.instance.ShowGold(1000);
                        break;
                    case 11:
                        PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 12 }, new int[] { 1 });
                        break;
                    case 12:
                        ItemManager.numSuper++;
                        ItemManager.Instance.UpdateNumSuper();
                        UIRewardAll.instance.ShowItem(new int[] { 4 }, new int[] { 1 });
                        break;
                    case 13:
                        GoldInapp.Instance.UpdateGold(5000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 5000";
                        UIRewardAll.instance.ShowGold(5000);
                        break;
                    case 14:
                        ItemManager.numShield++;
                        ItemManager.Instance.UpdateNumShield();
                        UIRewardAll.instance.ShowItem(new int[] { 5 }, new int[] { 1 });
                        break;
                }
                break;
            case false:
                // The VIP table pays more on some slots than the normal one: slot 8 gives 3
                // instead of 1, slot 12 gives 2, and slot 10 pays one crystal instead of gold.
                switch (indexQuay)
                {
                    case 1:
                        PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 16 }, new int[] { 1 });
                        UIRewardAll.instance.Vibrate();
                        break;
                    case 2:
                        ItemManager.numBoom++;
                        ItemManager.Instance.UpdateNumBoom();
                        UIRewardAll.instance.ShowItem(new int[] { 33 }, new int[] { 1 });
                        break;
                    case 3:
                        GoldInapp.Instance.UpdateGold(5000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 5000";
                        UIRewardAll.instance.ShowGold(5000);
                        break;
                    case 4:
                        ItemManager.numLife++;
                        ItemManager.Instance.UpdateNumLife();
                        UIRewardAll.instance.ShowItem(new int[] { 6 }, new int[] { 1 });
                        break;
                    case 5:
                        PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 15 }, new int[] { 1 });
                        break;
                    case 6:
                        GoldInapp.Instance.UpdateGold(10000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 10000";
                        UIRewardAll.instance.ShowGold(10000);
                        UIRewardAll.instance.Vibrate();
                        break;
                    case 7:
                        PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 12 }, new int[] { 1 });
                        break;
                    case 8:
                        ItemManager.numPower += 3;
                        ItemManager.Instance.UpdateNumPower();
                        UIRewardAll.instance.ShowItem(new int[] { 3 }, new int[] { 3 });
                        break;
                    case 9:
                        PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 13 }, new int[] { 1 });
                        break;
                    case 10:
                        GoldInapp.Instance.UpdateCrystal(1,colectCrystal);
                        UIRewardAll.instance.ShowCrystal(1);
                        UIRewardAll.instance.Vibrate();
                        break;
                    case 11:
                        PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
                        UIRewardAll.instance.ShowItem(new int[] { 14 }, new int[] { 1 });
                        break;
                    case 12:
                        ItemManager.numSuper += 2;
                        ItemManager.Instance.UpdateNumSuper();
                        UIRewardAll.instance.ShowItem(new int[] { 4 }, new int[] { 2 });
                        break;
                    case 13:
                        GoldInapp.Instance.UpdateGold(3000,colectG);
                        messageText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_") + " 3000";
                        UIRewardAll.instance.ShowGold(3000);
                        break;
                    case 14:
                        ItemManager.numShield++;
                        ItemManager.Instance.UpdateNumShield();
                        UIRewardAll.instance.ShowItem(new int[] { 5 }, new int[] { 1 });
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Reads a DateTime saved as the string of its ToBinary value; the default string 0 stands for
    /// no saved time and yields defaultValue.
    /// </summary>
    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
            return defaultValue;
        else
            return DateTime.FromBinary(temp);
    }

    /// <summary>
    /// Saves time in the form ReadTimestamp expects.
    /// </summary>
    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// Opens the info panel except during a spin, and sets isStaySpin on the home controller until
    /// CloseAbout clears it.
    /// </summary>
    public void OpenAbout()
    {
        if (HomeController.Instance.isSpinning)
        {
            return;
        }
        aboutSpin.SetActive(true);
        HomeController.Instance.isStaySpin = true;
    }

    public void CloseAbout()
    {
        aboutSpin.SetActive(false);
        HomeController.Instance.isStaySpin = false;
    }

    /// <summary>
    /// Callback for the x2 video: after 0.1 s it counts a watched daily video and pays the last
    /// slot again with the x2 sources.
    /// </summary>
    IEnumerator WaitShowReward()
    {
        yield return new WaitForSeconds(0.1f);
        ItemManager.Instance.SetDailyVideoWatched(1);
        ShowReward(true);
    }
}
