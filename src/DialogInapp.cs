/*
 * Shop popup with four tabs (gold, packs, items, crystal), subscription and best-sale packs, a VIP
 * progress banner, and a rewarded-video free gold button on a cooldown. Start adjusts the layout
 * for the device shape, picks the video cooldown by player level, chooses which packs and badges
 * to show, and computes the free gold amount. Show opens a tab and then the popup itself. The
 * cooldown end is saved as a timestamp in PlayerPrefs; UpdateTime turns it into countDownVideo,
 * which Update counts down to unlock the button, and FreeGoldDone restarts it after a video and
 * credits the gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;
using Localization;

public class DialogInapp : SingletonPopup<DialogInapp>
{
    public GridLayoutGroup groupTab;

    // menu dialog
    public RectTransform rectCrystal;
    public RectTransform rectGold;
    public RectTransform rectMisc;
    public RectTransform rectPack;

    private Vector3 savePosition;
    public Button btnGold;
    public Button btnPack;
    public Button btnItem;
    public Button btnCrystal;
    public Sprite sprSelect;
    public Sprite sprUnSelect;

    // FreeGold
    public Text txtCountVideo;
    public Button btnFreeGold;
    public Animator animFreeGold;
    public Text txtContentFreeGold;
    public GameObject fxReceiveGold;
    public Text txtGoldReceive;

    public List<RectTransform> rectInapp;

    public GameObject groupCoins;
    public GameObject groupPacks;
    public GameObject groupItems;
    public GameObject groupCrystal;

    public GameObject gobShow;
    public bool checkShow;

    // menu dialog img
    public Image imgGold;
    public Image imgPack;
    public Image imgItem;
    public Image imgCrystal;

    public Button btnRestore;

    public GameObject banner;
    public GameObject firstBanner;
    public GameObject secondBanner;
    public Text txtSecondBanner;

    // Free Gold Values
    int gold;
    /// <summary>
    /// Free-gold state: gold is the amount paid per video, timeRemainVideo the moment the cooldown
    /// ends, countDownVideo the time left, and isSetFreeGold turns true once the button has been
    /// unlocked so Update stops recounting.
    /// </summary>
    int maxGold, finalMaxGold, finalMinGold, minGold;
    DateTime timeRemainVideo;
    TimeSpan countDownVideo;
    bool isSetFreeGold;
    int goldIndex;
    // VIP
    int vipPoint;

    public RectTransform rectTrans;
    public RectTransform rectListScroll;

    public RectTransform[] scrollItem;
    public GridLayoutGroup gridCrystal;
    public GridLayoutGroup gridGold;
    public GridLayoutGroup gridMisc;
    public GridLayoutGroup gridPack;
    [Header("BEST SALE")]
    public GameObject packCrystal;
    public GameObject packTicket;
    public GameObject packEpic;
    public GameObject notiBestSaleMisc;
    public GameObject notiBestSaleCrystal;
    public GameObject packTicketNormal;
    public GameObject packTicketSale;

    [Header("Subscription")]
    public GameObject packSubCrystal;
    public GameObject packSubGold;
    public GameObject packSubLegendary;

    /// <summary>
    /// Cooldown in seconds used for this session, scaled in Start by player level.
    /// </summary>
    int saveCooldownVideo;
    /// <summary>
    /// VIP point thresholds indexed by the current VIP level; the entry at that index is the total
    /// needed to reach the next level.
    /// </summary>
    public int[] _pointVipMax = new int[12] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000 };
    private void Start()
    {
        if (ItemManager.isIphoneX)
        {
            // On iPhone X the header and list move down 70 units and each scroll view grows 200
            // units taller.
            rectTrans.localPosition -= new Vector3(0, 70, 0);
            rectListScroll.localPosition -= new Vector3(0, 70, 0);
            for (int i = 0; i < scrollItem.Length; i++)
            {
                scrollItem[i].sizeDelta += new Vector2(0, 200);
            }
        }
        if (ItemManager.isIpad)
        {
            groupTab.cellSize = new Vector2(236, 64);
            rectCrystal.localScale = new Vector2(1.2f, 1.2f);
            rectGold.localScale = new Vector2(1.1f, 1.1f);
            rectMisc.localScale = new Vector2(1.2f, 1.2f);
            rectPack.localScale = new Vector2(1.1f, 1.1f);
        }
        saveCooldownVideo = ItemManager.cooldown_FreeGold_Video;
        // Cooldown by level: with a base of 3600 seconds, levels up to 25 wait 1200, levels 26 to
        // 50 wait 2400 and higher levels wait 3600; multiplying before dividing keeps 2/3 from
        // truncating to zero.
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) <= 25)
        {
            saveCooldownVideo = ItemManager.cooldown_FreeGold_Video / 3;
        }
        else if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 25 && DecodeData.Get(GAMESTATE.LEVEL, 0) <= 50)
        {
            saveCooldownVideo = ItemManager.cooldown_FreeGold_Video * 2 / 3;
        }
        MGDebug.Log(DevId.Quarelix, "ItemManager.cooldown_FreeGold_Video:" + saveCooldownVideo);

        // A subscription pack is listed once its first-show flag is 1 or the player has more than
        // six play days, and only while its owned flag is 0.
        if (PlayerPrefs.GetInt("FirstShow" + SubscriptionState.CrystalSubcription.ToString()) == 1 || Singleton<ItemManager>.Instance.GetDayTotalPlay() > 6)
        {
            if (PlayerPrefs.GetInt("Crystal_Subcription") == 0)
            {
                packSubCrystal.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("FirstShow" + SubscriptionState.GoldenSubscription.ToString()) == 1 || Singleton<ItemManager>.Instance.GetDayTotalPlay() > 6)
        {
            if (PlayerPrefs.GetInt("Golden_Subscription") == 0)
            {
                packSubGold.SetActive(true);
            }
        }
        if (PlayerPrefs.GetInt("FirstShow" + SubscriptionState.LegendarySubscription.ToString()) == 1 || Singleton<ItemManager>.Instance.GetDayTotalPlay() > 6)
        {
            if (PlayerPrefs.GetInt("Legendary_Subscription") == 0)
            {
                packSubLegendary.SetActive(true);
            }

        }
        // Each SetAsFirstSibling pushes the earlier ones down, so the top order ends as legendary,
        // crystal, gold; SetAsLastSibling leaves gold, crystal, legendary at the bottom.
        if (ItemManager.position_subscription_shop == 0)
        {
            packSubGold.GetComponent<RectTransform>().SetAsFirstSibling();
            packSubCrystal.GetComponent<RectTransform>().SetAsFirstSibling();
            packSubLegendary.GetComponent<RectTransform>().SetAsFirstSibling();
        }
        else
        {
            packSubGold.GetComponent<RectTransform>().SetAsLastSibling();
            packSubCrystal.GetComponent<RectTransform>().SetAsLastSibling();
            packSubLegendary.GetComponent<RectTransform>().SetAsLastSibling();
        }
        // packBestSaling picks the best-sale pack: 1, 7, 8, 9 and 10 show the crystal pack, 3 the
        // ticket pack, 5 the epic pack, and 0 or any other value shows none; the tab badge appears
        // while isClickTabBestSale is false.
        switch (ItemManager.packBestSaling)
        {
            case 0:
                break;
            case 1:
                packCrystal.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleCrystal.SetActive(true);
                }
                break;
            case 7:
                packCrystal.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleCrystal.SetActive(true);
                }
                break;
            case 8:
                packCrystal.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleCrystal.SetActive(true);
                }
                break;
            case 10:
                packCrystal.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleCrystal.SetActive(true);
                }
                break;
            case 9:
                packCrystal.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleCrystal.SetActive(true);
                }
                break;
            case 3:
                packTicket.SetActive(true);
                packTicketNormal.SetActive(false);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleMisc.SetActive(true);
                }
                break;
            case 5:
                packEpic.SetActive(true);
                if (!ItemManager.isClickTabBestSale)
                {
                    notiBestSaleMisc.SetActive(true);
                }
                break;
        }
        // An ItemSale value of 4 swaps the normal ticket pack for the sale one, separately from
        // the best-sale choice.
        if (PlayerPrefs.GetInt("ItemSale") == 4)
        {
            packTicketSale.SetActive(true);
            packTicketNormal.SetActive(false);
        }
        // Height over width: a 2160 x 1080 screen gives 2.0 and lowers each scroll view's bottom
        // edge by 160, while 1920 x 1080 gives 1.78 and leaves it alone.
        var screenRatio = (float)Screen.height / Screen.width;
        if (screenRatio > 1.8f && screenRatio < 2.16f)
        {
            for (int i = 0; i < scrollItem.Length; i++)
            {
                scrollItem[i].SetBottom(scrollItem[i].GetBottom() - 160);
            }
        }

        ItemManager.isDialogInappShow = true;
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
        savePosition = transform.position;
        btnGold.onClick.AddListener(HandClickCoins);
        btnPack.onClick.AddListener(HandClickPacks);
        btnItem.onClick.AddListener(HandClickItems);
        btnCrystal.onClick.AddListener(HandClickCrystal);

        // countDownVideo must be computed here before the button state is set below; with no saved
        // timestamp ReadTimestamp returns now, giving zero and an unlocked button.
        UpdateTime();
        if (DailyQuestManager.isGoVideo)
        {
            DailyQuestManager.isGoVideo = false;
        }

        btnFreeGold.interactable = false;
        animFreeGold.enabled = false;

        if (countDownVideo.TotalSeconds <= 0)
        {
            txtCountVideo.text = string.Empty;
            btnFreeGold.interactable = true;
            animFreeGold.enabled = true;
        }

        // Banner rules: from level 8, a player with VIP 0 sees the first banner, VIP 1 to 11 sees
        // the second banner with the points still needed, and VIP 12 or more sees none.
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 8)
        {
            banner.SetActive(true);
            firstBanner.SetActive(true);
            if (DecodeData.Get(GAMESTATE.VIP, 0) >= 1)
            {
                banner.SetActive(false);
                firstBanner.SetActive(false);
                if (DecodeData.Get(GAMESTATE.VIP, 0) < 12)
                {
                    banner.SetActive(true);
                    secondBanner.SetActive(true);
                    vipPoint = DecodeData.Get(GAMESTATE.VIP_POINT, 0);
                    Debug.Log(ItemManager.vip);
                    // Example: VIP 2 with 3 points needs 5 - 3 = 2 points for VIP 3;
                    // ItemManager.vip must stay below 12, the array length.
                    int needNextPointToVip = _pointVipMax[ItemManager.vip] - vipPoint;
                    txtSecondBanner.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_need_x_vip_point_for_vip, needNextPointToVip, ItemManager.vip + 1);
                }
            }
        }

        // Extra bottom padding keeps the last grid rows from sitting under the banner.
        if (banner.activeInHierarchy)
        {
            gridCrystal.padding.bottom = 150;
            gridGold.padding.bottom = 150;
            gridMisc.padding.bottom = 150;
            gridPack.padding.bottom = 150;
        }

        if (goldIndex == 0)
        {
            goldIndex = 1;
        }
        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
        int levelInt = DecodeData.Get(GAMESTATE.LEVEL, 0);
        // Free gold is three times the level reward, rounded down to a whole hundred by integer
        // division: 1234 x 3 = 3702 becomes 3700.
        gold = endGameGoldManager.LevelToGoldReward(levelInt, 0, 10) * 3;
        gold = (gold / 100) * 100;
        txtContentFreeGold.text = gold.ToString("n0");
    }

    /// <summary>
    /// Clears the open flag so other code sees the shop as closed, and refreshes the daily quest
    /// video reward when that screen is showing.
    /// </summary>
    void OnDestroy()
    {
        ItemManager.isDialogInappShow = false;
        if (ItemManager.isShowDailyQuest)
        {
            UIDailyQuest.instance.SetInfoVideoReward();
        }
        Debug.Log("Des");
    }

    private void UpdateTime()
    {
        timeRemainVideo = ReadTimestamp("CountDownFreeGold", Singleton<TimeFromToGoogle>.Instance.Now());
        countDownVideo = timeRemainVideo - Singleton<TimeFromToGoogle>.Instance.Now();
    }

    /// <summary>
    /// Timestamps are stored as the string form of DateTime.ToBinary; a missing key reads as "0"
    /// and yields the default, while a non-numeric string makes Convert.ToInt64 throw.
    /// </summary>
    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        Int64 value = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (value == 0)
            return defaultValue;
        else
            return DateTime.FromBinary(value);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// Resets every tab icon to the unselected sprite, then marks the one for idTab; an id outside
    /// 0 to 3 leaves all of them unselected.
    /// </summary>
    private void ChangeImageSelect(int idTab)
    {
        DisableAllImgTab();
        switch (idTab)
        {
            case 0:
                imgGold.sprite = sprSelect;
                break;
            case 1:
                imgPack.sprite = sprSelect;
                break;
            case 2:
                imgItem.sprite = sprSelect;
                break;
            case 3:
                imgCrystal.sprite = sprSelect;
                break;
        }
    }

    private void DisableAllImgTab()
    {
        imgGold.sprite = sprUnSelect;
        imgPack.sprite = sprUnSelect;
        imgItem.sprite = sprUnSelect;
        imgCrystal.sprite = sprUnSelect;
    }

    /// <summary>
    /// Opens the tab for indexShow (0 gold, 1 packs, 2 items, 3 crystal) before calling the base
    /// Show; any other index keeps whichever groups were already active.
    /// </summary>
    public void Show(int indexShow = 0, bool overlay = true)
    {
        checkShow = true;
        gobShow.SetActive(true);
        if (indexShow == 0)
        {
            HandClickCoins();
        }
        if (indexShow == 1)
        {
            HandClickPacks();
        }
        if (indexShow == 2)
        {
            HandClickItems();
        }
        if (indexShow == 3)
        {
            HandClickCrystal();
        }
        if (ItemManager.isHome)
        {
            Singleton<HomeController>.Instance.CheckShowAvatar(false);
        }
        Show(null, overlay);
    }

    public void OnClickNo()
    {
        Hide();
    }

    private void HandClickCoins()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        DeactiveAll();
        groupCoins.SetActive(true);
        ChangeImageSelect(0);
        Singleton<AnalysticManager>.Instance.VideoPopupShow("FreeGold");
    }

    private void HandClickPacks()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        DeactiveAll();
        ChangeImageSelect(1);
        groupPacks.SetActive(true);
    }

    /// <summary>
    /// Opening the items tab counts as seeing the best sale and clears its misc badge.
    /// </summary>
    private void HandClickItems()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.isClickTabBestSale = true;
        if (notiBestSaleMisc.activeInHierarchy)
        {
            notiBestSaleMisc.SetActive(false);
        }
        DeactiveAll();
        ChangeImageSelect(2);
        groupItems.SetActive(true);
    }
    private void HandClickCrystal()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Only best-sale values 1, 7 and 8 clear the crystal badge and mark it seen here; for 9
        // and 10 the badge stays after this tab opens.
        if (ItemManager.packBestSaling == 1 || ItemManager.packBestSaling == 7 || ItemManager.packBestSaling == 8)
        {
            if (notiBestSaleCrystal.activeInHierarchy)
            {
                notiBestSaleCrystal.SetActive(false);
            }
            ItemManager.isClickTabBestSale = true;
        }
        DeactiveAll();
        ChangeImageSelect(3);
        groupCrystal.SetActive(true);
    }
    private void DeactiveAll()
    {
        groupCrystal.SetActive(false);
        groupCoins.SetActive(false);
        groupPacks.SetActive(false);
        groupItems.SetActive(false);
    }

    /// <summary>
    /// The reward steps live in FreeGoldDone, which is handed to the ad manager's ShowVideo rather
    /// than started here.
    /// </summary>
    public void ClickFreeGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        Singleton<AnalysticManager>.Instance.VideoPopupClick("FreeGold");

        TSingleton<AdmobManager>.Instance.ShowVideo(FreeGoldDone());
    }

    /// <summary>
    /// Starts a new cooldown from TimeFromToGoogle's clock, saves it, locks the button and shows
    /// the reward effect. After 3.1 more seconds it plays the coin sound, credits gold through
    /// GoldInapp and hides the effect; isAnimGoldReceive stays true for that span.
    /// </summary>
    private IEnumerator FreeGoldDone()
    {
        yield return new WaitForSeconds(0.2f);
        Singleton<AnalysticManager>.Instance.VideoWatched("FreeGold");
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_START);
        ItemManager.isAnimGoldReceive = true;

        DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 37);
        timeRemainVideo = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(saveCooldownVideo);
        WriteTimestamp("CountDownFreeGold", timeRemainVideo);
        // Clearing isSetFreeGold lets Update resume the countdown toward the new end time.
        isSetFreeGold = false;
        UpdateTime();
        btnFreeGold.interactable = false;
        animFreeGold.enabled = false;
        fxReceiveGold.SetActive(true);
        txtGoldReceive.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_get_gold_in_game, (object)gold);
        Dictionary<string, object> objFb = new Dictionary<string, object>();
        objFb["fb_content_id"] = "Free Coin";
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 100, objFb);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
        yield return new WaitForSeconds(3.1f);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY);
        Singleton<GoldInapp>.Instance.UpdateGold(gold, CollectGold.WatchVideoInShop);
        ItemManager.isAnimGoldReceive = false;
        fxReceiveGold.SetActive(false);
    }

    /// <summary>
    /// While the free gold is still locked and time remains, this recomputes the time left each
    /// frame and shows it from the Hours, Minutes and Seconds parts, so a 25-hour wait shows
    /// 01:00:00. At zero the else branch unlocks the button and sets isSetFreeGold, which sends
    /// every later frame to that same branch.
    /// </summary>
    private void Update()
    {
        if (!isSetFreeGold && countDownVideo.TotalSeconds > 0)
        {
            countDownVideo = timeRemainVideo - Singleton<TimeFromToGoogle>.Instance.Now();
            txtCountVideo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", countDownVideo.Hours, countDownVideo.Minutes, countDownVideo.Seconds);
        }
        else
        {
            btnFreeGold.interactable = true;
            animFreeGold.enabled = true;
            txtCountVideo.text = string.Empty;
            isSetFreeGold = true;
        }
    }

    /// <summary>
    /// isHome is cleared before hiding, and the scene load runs in the callback passed to Hide.
    /// </summary>
    public void ClickGoVip()
    {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(delegate {
            Singleton<WaitScene>.Instance.LoadScene("Vip");
            });
    }

    public void ClickGoCard()
    {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(delegate {
            Singleton<WaitScene>.Instance.LoadScene("Card");
        });
    }

    public void ClickSubscription()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UiSubscription>.Instance.Show(null);
    }

    public void ClickRestorePurchase()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<InAppManager>.Instance.RestorePurchases();
    }
}
