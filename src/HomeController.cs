/*
 * Runs the home screen of the game. Start copies remote config values into ItemManager statics and
 * resets per-session flags. It wires each home button to a handler that either loads another scene
 * or opens a popup, then decides which promotion or recommendation popup to show. Last, it runs
 * the daily-return logic kept in PlayerPrefs keys such as DayNew, YearNew and DayReturn. One
 * button serves both the starter pack and the sale pack: CheckStartpackOrSale sets isStart and the
 * label, SetIconSale picks the sprites from the ItemSale pref, and ClickStartpack reads isStart to
 * choose the dialog. Best-sale packs are resolved by CheckBestSalePack and then displayed by
 * ShowBestSale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using Newtonsoft.Json;
using DG.Tweening;
using ABIPlugins;
using BraroTo;

/// <summary>
/// Scene controller reached through Singleton&lt;HomeController&gt;.Instance. Most of its state
/// lives in static fields of ItemManager, GAMESTATE and DailyQuestManager, or in PlayerPrefs, so
/// other scenes see what it sets.
/// </summary>
public class HomeController : Singleton<HomeController> {

    /// <summary>
    /// Position in the daily-gift cycle, from 1 to 28. Start loads it from the DayReturn pref and
    /// advances it when a new day is detected.
    /// </summary>
    static public int dayReturn;

    public Button addCrystal;
    public Button btnSingleplayer;
    public Button btnMultiplayer;
    public Button btnUpgrade;
    public Button btnDailyTask;
    public Button btnLeader;
    public Button btnService;
    public Button btnSpin;
    public Button btnClan;
    public Button btnFirsttime;
    public Button btnVip;
    public Button btnCard;
    public Button btnGrateful;
    public GameObject btnMail;
    public Sprite sprSpinVip;

    public Button btnBestSale;
    public GameObject objBestSaleCrystal;
    public GameObject objBestSaleTerminator;
    public GameObject objBestSaleEpic;
    public GameObject objBestSaleBall;
    public GameObject objBestSaleGold;
    public GameObject objBestSaleTicket;
    public GameObject objBestSaleFriday;

    public GameObject avatarFrame;
    public GameObject backObj;
    public Image imgAvatar;
    public Button btnAvatar;
    public Text txtLevelMax;
    public GameObject notiQuest;

    public GameObject iconShip;
    public List<Sprite> listSprShip;
    public Sprite sprSalePack;
    public Sprite sprSaleGold;
    public Sprite sprSaleCrystal;
    public Sprite sprSaleShip;
    public Sprite sprSaleTicket;
    public Sprite sprTicket;
    public Sprite sprCardDamage;
    public Sprite sprCardPower;
    public Sprite sprCardSuper;

    public Text txtFirsttime;
    /// <summary>
    /// Set only by CheckStartpackOrSale. When true, ClickStartpack opens the starter pack; when
    /// false, it opens the stored sale pack.
    /// </summary>
    private bool isStart = false;
    public bool isSpinning = false;
    public bool isStaySpin = false;
    public bool isOpenChest = false;

    WaitForSeconds waitShowBestSale;

    /// <summary>
    /// Both components are added to one GameObject created in Start. ClickLeaderboard runs them in
    /// sequence, global query first and country query second.
    /// </summary>
    TestQueryLeaderboard dataLeaderBoardGlobal;
    TestQueryLeaderboardCountry dataLeaderBoardCountry;

    public Sprite sprButtonSale;
    public Image imgShipSale;
    public List<Sprite> listShipSale;
    public Sprite sprShipDefault;

    /// <summary>
    /// Used as a level threshold for clans and recommendations, and also as the length in days of a
    /// best-sale window in ShowBestSale and CheckBestSalePack.
    /// </summary>
    public const int timeCheckPack = 20;
    /// <summary>
    /// ClickStartpack ignores any stored ItemSale value outside the range 0 to 20.
    /// </summary>
    private const int maxPackSale = 21;
    private int sizeSale = 18;

    /// <summary>
    /// Order matters here: config and session flags are set first, then buttons, then popups, then
    /// the daily-return block. Several branches return early, which skips everything after them.
    /// </summary>
    void Start() {
        TSingleton<ABIAnalyticManager>.Instance.FirstOpenReport();
        Singleton<SyncGameManager>.Instance.SaveBatchData();
        // Sets CARD_SUPER_TIME to 1 the first time the player is found at level 12 or higher, and
        // leaves it alone after that.
        if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) == 0 && DecodeData.Get(GAMESTATE.LEVEL, 0) >= 12) {
            DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, 1);
        }

        // Resets per-session ItemManager flags and fixed prices. The remote-config values below
        // are copied into statics so later scenes can read them without querying config again.
        ItemManager.isSpecialDrone = false;
        ItemManager.isOneTimeOffer = false;
        ItemManager.firstStarterPrice = 3;
        ItemManager.firstCrystalPrice = 2;
        ItemManager.rateRecommendPopup = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_recommend_popup);
        ItemManager.starterPackGroup = 2;
        ItemManager.typeStarterPack1 = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.starter_pack1_type);

        ItemManager.rate_Slow_Motion = TSingleton<FBRemoteConfigManager>.Instance.GetFloatValue(RemoteConfigKey.slow_motion_ratio);
        ItemManager.showLogicReviveGold = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.show_logic_button_gold_revive);
        ItemManager.showVideoTurn2Rivive = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.show_video_turn2_revive);

        ItemManager.rateInappPopupEndgame = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_inapp_endgame_show);
        ItemManager.offset_percent_gold_revive = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.offset_percent_gold_revive);
        ItemManager.rate_DailyGift_X2Reward = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_DailyGift_X2Reward);
        ItemManager.rate_DailyTask_X2Reward = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_DailyTask_X2Reward);
        ItemManager.rate_Spin_X2Reward = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_Spin_X2Reward);
        ItemManager.rate_Weeky_X2Reward = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_Weeky_X2Reward);
        ItemManager.on_off_DailyGift_X2Reward_HotItem = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.on_off_DailyGift_X2Reward_HotItem);
        ItemManager.on_off_DailyTask_X2Reward_Task3 = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.on_off_DailyTask_X2Reward_Task3);
        ItemManager.on_off_DailyTask_X2Reward_Task5 = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.on_off_DailyTask_X2Reward_Task5);
        ItemManager.cooldown_Popup_Inapp = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.cooldown_Popup_Inapp);
        ItemManager.cooldown_First_VideoBonus = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.cooldown_First_VideoBonus);
        ItemManager.cooldown_FreeGold_Video = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.cooldown_FreeGold_Video);
        ItemManager.day_starterpack = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.day_starterpack);
        ItemManager.position_subscription_shop = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.position_subscription_shop);
        ItemManager.check_vip_for_starterpack = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.check_vip_for_starterpack);
        ItemManager.time_grateful = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.time_grateful);
        ItemManager.on_off_grateful = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.on_off_grateful);
        ItemManager.on_off_pvp_season = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.on_off_pvp_season);
        ItemManager.rate_sale_or_normal = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.rate_sale_or_normal);
        ItemManager.daily_video_reward = TSingleton<FBRemoteConfigManager>.Instance.GetStringValue(RemoteConfigKey.daily_video_reward);
        ItemManager.daily_video_number_stage = TSingleton<FBRemoteConfigManager>.Instance.GetStringValue(RemoteConfigKey.daily_video_number_stage);
        // A slow-motion ratio of zero from config is replaced by 0.1.
        if (ItemManager.rate_Slow_Motion == 0f) {
            ItemManager.rate_Slow_Motion = 0.1f;
        }

        // Drops any PvP or chat connection left over from the previous scene whenever the home
        // scene starts.
        PvPPhotonEventHandler.Instance.Disconnect();
        ChatHandler.Instance.Disconnected();
        DailyQuestManager.instance.CheckTimePlay();

        // The stored country string, empty if none was saved, decides which flag data FlagManager
        // loads.
        string country1 = PlayerPrefs.GetString("countryIpUrl", string.Empty);
        TSingleton<FlagManager>.Instance.LoadData(country1);

        // Notifications are cleared and rescheduled only when the flag was raised elsewhere, and
        // the flag is cleared so this happens once per request.
        if (GAMESTATE.isPushNotification) {
            LocalNotification.ClearNotifications();
            NotificationManager.Instance.PushNotification();
            GAMESTATE.isPushNotification = false;
        }

        // Players whose combat power is above 150000 get the alternate spin button sprite.
        if (ItemManager.combatPower > 150000) {
            btnSpin.GetComponent<Image>().sprite = sprSpinVip;
        }

        ItemManager.levelSpecial = 0;

        ItemManager.isSpecialMode = false;
        ItemManager.typeAds = ItemManager.TypeAds.ADMOB;

        WaitScene.Instance.HideLoading();
        GameObject client = new GameObject();
        dataLeaderBoardGlobal = client.AddComponent<TestQueryLeaderboard>();
        dataLeaderBoardCountry = client.AddComponent<TestQueryLeaderboardCountry>();

        // The PvP random-mode request is asynchronous and Start does not wait for it.
        // ClickMultiplayer repeats the request if the controller is still uninitialised when the
        // button is pressed.
        if (!TSingleton<PVPRandomModeController>.Instance.IsInitialize) {
            RequestMananger.Instance.ReadPvPRandomInfoBehaviour.Request((bool isPvPRandom, bool isRadomPlaying, long remainTime) => {
                TSingleton<PVPRandomModeController>.Instance.Init(isRadomPlaying, remainTime);
            });
        }
        waitShowBestSale = new WaitForSeconds(2);

        ItemManager.isHome = true;
        ItemManager.isPassCampaign = false;

        CrossAdsManager.Instance.HideFloatAds();
        SoundManager.instance.PlayMenuMusicBg();
        // Each handler is reached through a lambda added with AddListener. A listener added here
        // stays for the life of the button.
        btnSingleplayer.onClick.AddListener(() => {
            ClickSingleplayer();
        });

        btnMultiplayer.onClick.AddListener(() => {
            ClickMultiplayer();
        });

        btnUpgrade.onClick.AddListener(() => {
            ClickUpgrade();
        });

        btnDailyTask.onClick.AddListener(() => {
            ClickDailyTask();
        });

        btnLeader.onClick.AddListener(() => {
            ClickLeaderboard();
        });

        btnService.onClick.AddListener(() => {
            ClickService();
        });

        btnClan.onClick.AddListener(() => {
            ClickClan();
        });

        btnVip.onClick.AddListener(() => {
            ClickVip();
        });

        btnFirsttime.onClick.AddListener(() => {
            ClickStartpack();
        });

        btnCard.onClick.AddListener(() => {
            ClickCard();
        });

        btnSpin.onClick.AddListener(() => {
            ClickSpin();
        });

        btnAvatar.onClick.AddListener(() => {
            ClickAvatar();
        });

        addCrystal.onClick.AddListener(() => {
            ChangeCrystal();
        });

        btnGrateful.onClick.AddListener(() => {
            ClickGrateful();
        });

        // The static flag makes the version check run once per app run, even though the home scene
        // can load many times. ShowUpdate only reacts when the server says an update is needed.
        if (GAMESTATE.isCheckUpdate == false) {
            GAMESTATE.isCheckUpdate = true;
            DungRequestBehaviour.mCheckVersionUpdate.Request(this.ShowUpdate);
        }
        // The label shows the stored campaign level, with 0 when no level is saved.
        txtLevelMax.text = "Lv "+DecodeData.Get(GAMESTATE.LEVEL, 0).ToString();

        // Reachability is checked only once, at Start, so the leaderboard button keeps this state
        // until the scene loads again.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            btnLeader.gameObject.SetActive(false);
        }
        else {
            btnLeader.gameObject.SetActive(true);
        }

        SetAvatarFB();
        CheckShowAvatar(true);

        // Called before the redirect branches below, so the shared starter/sale button is labelled
        // even when Start returns early.
        CheckStartpackOrSale();

        // A daily quest can ask to open spin, invite or chest on arrival. Each of these branches
        // opens that UI and returns, so the grateful check, recommendations and daily gift are
        // skipped on that visit.
        if (DailyQuestManager.isGoSpin) {
            SpinController.Instance.Show();
            DailyQuestManager.isGoSpin = false;
            return;
        } else if (DailyQuestManager.isGoInvite) {
            UIService.Instance.Show();
            DailyQuestManager.isGoInvite = false;
            return;
        } else if (DailyQuestManager.isGoChest) {
            SpinController.Instance.Show();
            return;
        } else {
            // After more than 4 total play days, the best-sale decision waits 2 seconds in
            // WaitCheckBestSale. Before that, the starter/sale button is shown at once.
            if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > 4) {
                StartCoroutine(WaitCheckBestSale());
            }
            else {
                btnFirsttime.gameObject.SetActive(true);
            }
        }

        // Runs before the daily-return block, because that block reads
        // btnGrateful.activeInHierarchy, which this call sets.
        CheckGrateful();

        // Counts home visits in this session. Recommendations need a second visit, no active best
        // sale, and more than one total play day.
        ItemManager.countGoHome++;
        if (!GAMESTATE.isBestSale && ItemManager.countGoHome >= 2 && Singleton<ItemManager>.Instance.GetDayTotalPlay() > 1) {
            // The branches are tested in order, so the first match wins. A player at level 25 who
            // never played PvP gets the Multi prompt. Levels 16 to 19 can only reach the
            // boss-world and event prompts. A player at level 14 who has played PvP falls through
            // to the random sale or subscription roll.
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 12 && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_PVP, 0) == 0) {
                SingletonPopup<UIRecommendPlay>.Instance.Show(TypeRecommendPlay.Multi);
            } else if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= timeCheckPack) {
                if (PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN, 0) == 0) {
                    SingletonPopup<UIRecommendPlay>.Instance.Show(TypeRecommendPlay.Clan);
                }
            } else if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 16) {
                if (GAMESTATE.isBossWorldGoing && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 0) == 0) {
                    SingletonPopup<UIRecommendPlay>.Instance.Show(TypeRecommendPlay.BossWorld);
                } else if (GAMESTATE.GetEvent && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_EVENT, 0) == 0) {
                    SingletonPopup<UIRecommendPlay>.Instance.Show(TypeRecommendPlay.Event);
                }
            } else {
                // The value rdSale is in 0 to 99. Below 30 it tries a sale pack, 30 to 59 tries
                // the subscription popup with a sale pack as fallback, and 60 or more shows
                // nothing.
                int rdSale = UnityEngine.Random.Range(0, 100);
                if (rdSale < 30) {
                    // At most one sale popup per session, because ActiveSalePack(true) sets
                    // isShowSaleSession. Sales also stop after day_starterpack times 4 play days;
                    // with day_starterpack at 3, that limit is 12.
                    if (!ItemManager.isShowSaleSession && Singleton<ItemManager>.Instance.GetDayTotalPlay() <= ItemManager.day_starterpack * 4) {
                        Debug.Log("Sale");
                        ActiveSalePack(true);
                    }
                }
                else if (rdSale >= 30 && rdSale < 60) {
                    // The subscription popup is offered until it has been counted 5 times. When it
                    // is blocked, the same sale-pack rule as the under-30 branch applies.
                    if (!ItemManager.isShowSubscription && Singleton<ItemManager>.Instance.GetCountShowSub((int)ClientSubscriptionManager.showSubscription) < 5) {
                        Debug.Log("Sub");
                        SingletonPopup<UiSubscription>.Instance.Show();
                    }
                    else {
                        if (!ItemManager.isShowSaleSession && Singleton<ItemManager>.Instance.GetDayTotalPlay() <= ItemManager.day_starterpack * 4) {
                            Debug.Log("Sale");
                            ActiveSalePack(true);
                        }
                    }
                }
            }
        }

        // One-time step guarded by its own pref. If DayNew is not today, it is set to yesterday's
        // day of year. For example, today 100 and DayNew 50 give DayNew 99, so the block below
        // sees 100 as 99 plus 1: it counts a consecutive day and shows the gift.
        if (PlayerPrefs.GetInt("ResetTimeFukUser2702", 0) == 0) {
            DateTime time = TimeFromToGoogle.Instance.Now();
            if (time.DayOfYear != PlayerPrefs.GetInt("DayNew", 0)) {
                PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear - 1);
                PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);

                Debug.Log("Reset day roi ne:" + PlayerPrefs.GetInt("Day"));
                PlayerPrefs.SetInt("ResetTimeFukUser2702", 1);
            }
        }

        // Activates and saves the daily quests, then reports the social quest update with the
        // arguments shown when a clan name is stored.
        DailyQuestManager.instance.ActiveDailyQuest();
        DailyQuestManager.SavePrefCurrent();
        if (PlayerPrefs.GetString("ClanName") != string.Empty) {
            DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 38);
        }

        CheckNotifiQuest();

        // DayNew at 0 marks a first run: today and the year are stored and no daily gift is shown
        // on this visit.
        if (PlayerPrefs.GetInt("DayNew", 0) == 0) {
            PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
            PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
        } else {
            DateTime timeNow = TimeFromToGoogle.Instance.Now();
            // Handles a year rollover. When the year is one past YearNew, DayNew is reset to 0, so
            // any DayOfYear today compares as a new day. DayOfYear 1 then counts as consecutive,
            // since 1 is 0 plus 1.
            if (timeNow.Year == PlayerPrefs.GetInt("YearNew") + 1) {
                PlayerPrefs.SetInt("DayNew", 0);
                PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
            }
            dayReturn = PlayerPrefs.GetInt("DayReturn", 0);
            Debug.Log("---dayReturn:" + dayReturn);
            Debug.Log("---DateTime.Now.Year:" + TimeFromToGoogle.Instance.Now().ToString());
            Debug.Log("---DateTime.Now.DayOfYear:" + TimeFromToGoogle.Instance.Now().DayOfYear);
            Debug.Log("---DayNew:" + PlayerPrefs.GetInt("DayNew", 0));
            int allDayReturn = PlayerPrefs.GetInt("AllDayReturn", 0);
            // Players at level 2 or below get no daily gift; only isCheckRentGun is set before
            // returning.
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) <= 2) {
                ItemManager.isCheckRentGun = true;
                return;
            }
            // A device clock earlier than the stored year skips the gift.
            if (TimeFromToGoogle.Instance.Now().Year < PlayerPrefs.GetInt("YearNew", 0)) {
                ItemManager.isCheckRentGun = true;
                return;
            }
            // Today was already handled: the DayReturn index is non-zero and today is not after
            // DayNew. Quest values are refreshed, the grateful popup may appear, the subscription
            // reward is shown, and Start returns without advancing the cycle.
            if (dayReturn != 0 && TimeFromToGoogle.Instance.Now().DayOfYear <= PlayerPrefs.GetInt("DayNew", 0)) {
                ItemManager.isCheckRentGun = true;
                DailyQuestManager.GetCurrentValue();
                DailyQuestManager.SavePrefCurrent();
                if (btnGrateful.gameObject.activeInHierarchy == true && GAMESTATE.isBestSale == false) {
                    // The grateful popup appears only on the first home visit of the session,
                    // after a first in-app purchase, and with the feature enabled. Once
                    // ShowGrateful is 1, it needs time left on the CountDownGrateful timestamp.
                    if (ItemManager.countGoHome == 1 && DecodeData.Get(GAMESTATE.FIRST_BUY_INAPP, 0) == 1 && ItemManager.on_off_grateful == 1) {
                        if (PlayerPrefs.GetInt("ShowGrateful", 0) == 1) {
                            if ((Singleton<ItemManager>.Instance.ReadTimestamp("CountDownGrateful", TimeFromToGoogle.Instance.Now()) - TimeFromToGoogle.Instance.Now()).TotalSeconds > 0) {
                                SingletonPopup<UIGrateful>.Instance.Show();
                            }
                        }
                        else {
                            SingletonPopup<UIGrateful>.Instance.Show();
                        }
                    }
                }
                UIRewardAll.instance.ShowRewardSubscription();
                return;
            } else {
                // A gap of exactly one day extends the allDayReturn streak and clears
                // isCheckRentGun. Any larger gap, or a DayNew ahead of today, resets the streak to
                // 0.
                if (TimeFromToGoogle.Instance.Now().DayOfYear == PlayerPrefs.GetInt("DayNew", 0) + 1) {
                    MGDebug.Log(DevId.Quarelix, "Check Daily Gift");
                    ItemManager.isCheckRentGun = false;
                    allDayReturn++;
                } else {
                    allDayReturn = 0;
                }
                // The index wraps after 28: 5 becomes 6, 28 becomes 1, and 0 on the first counted
                // day becomes 1.
                if (dayReturn < 28) {
                    dayReturn++;
                } else {
                    dayReturn = 1;
                }

                // Shows the gift for the new index, then stores today, the index, the total
                // active-day count and the streak, and sends all three values as events through
                // FBManager.
                SingletonPopup<UIDailyGiftNew>.Instance.Show(dayReturn);
                Debug.Log("dayReturn:" + dayReturn);
                PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
                PlayerPrefs.SetInt("DayReturn", dayReturn);
                PlayerPrefs.SetInt("ActiveDay", PlayerPrefs.GetInt("ActiveDay", 0) + 1);
                PlayerPrefs.SetInt("AllDayReturn", allDayReturn);

                FBManager.Instance.PutEventFB("AllDayReturn", allDayReturn);
                FBManager.Instance.PutEventFB("DayReturn", dayReturn);
                FBManager.Instance.PutEventFB("ActiveDay", PlayerPrefs.GetInt("ActiveDay"));
                // Clears IsNewDailyQuest1 and reactivates the quests, so the quests for the new
                // day are built after the day change has been saved.
                PlayerPrefs.SetInt("IsNewDailyQuest1", 0);

                DailyQuestManager.instance.ActiveDailyQuest();
                DailyQuestManager.SavePrefCurrent();
                CheckNotifiQuest();
            }
        }
    }

    /// <summary>
    /// Acts only when there has been a first purchase, the feature is on, and ShowGrateful is 1;
    /// otherwise both buttons keep their scene state. Remaining time is the stored
    /// CountDownGrateful minus now, and the default of now gives 0, which counts as expired.
    /// Expired, or all three ClaimGrateful prefs at 1, swaps the grateful button for the mail
    /// button.
    /// </summary>
    public void CheckGrateful() {
        if (DecodeData.Get(GAMESTATE.FIRST_BUY_INAPP, 0) == 1 && ItemManager.on_off_grateful == 1 && PlayerPrefs.GetInt("ShowGrateful", 0) == 1) {
            TimeSpan differ = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownGrateful", TimeFromToGoogle.Instance.Now()) - TimeFromToGoogle.Instance.Now();
            MGDebug.Log(DevId.Quarelix, "Time grate:" + differ.TotalSeconds);
            if (differ.TotalSeconds <= 0) {
                btnGrateful.gameObject.SetActive(false);
                btnMail.SetActive(true);
            } else {
                if (PlayerPrefs.GetInt("ClaimGrateful1") == 1 && PlayerPrefs.GetInt("ClaimGrateful2") == 1 && PlayerPrefs.GetInt("ClaimGrateful3") == 1) {
                    btnGrateful.gameObject.SetActive(false);
                    btnMail.SetActive(true);
                } else {
                    btnGrateful.gameObject.SetActive(true);
                    btnMail.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Callback for the version check started in Start. A new version brings up PopupUpdate with
    /// the server message; otherwise nothing happens.
    /// </summary>
    private void ShowUpdate(bool needUpdate, string message) {
        if (needUpdate) {
            PopupUpdate.Instance.Show(message);
        }
    }

    /// <summary>
    /// Type 6 is shown directly. Any other type goes through CheckBestSalePack, which sets
    /// packBestSaling, and that result is shown. A non-zero result resets ItemSale to 0. The popup
    /// opens only if it has not been shown yet and CheckShowPopupInapp allows it, and the starter
    /// button stays hidden while a best sale runs.
    /// </summary>
    IEnumerator WaitCheckBestSale() {
        yield return new WaitForSeconds(2);
        Debug.Log("BestSale:" + GAMESTATE.isBestSale);
        if (GAMESTATE.isBestSale) {
            if (GAMESTATE.dataBestSale.type == 6) {
                ShowBestSale(6);
                ItemManager.packBestSaling = 6;
            } else {
                Debug.Log("CheckBestSale");
                CheckBestSalePack(GAMESTATE.dataBestSale.type);
                ShowBestSale(ItemManager.packBestSaling);
            }
            if (ItemManager.packBestSaling != 0) {
                PlayerPrefs.SetInt("ItemSale", 0);
            }
            if (!ItemManager.isBestSaleShowed && Singleton<ItemManager>.Instance.CheckShowPopupInapp()) {
                SingletonPopup<UIBestSale>.Instance.Show(ItemManager.packBestSaling);
            }
            btnFirsttime.gameObject.SetActive(false);

            Singleton<GoldInapp>.Instance.ActiveSpriteSale();
        }
        else {
            btnFirsttime.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only switches the quest badge on; nothing in this class switches it off.
    /// </summary>
    public void CheckNotifiQuest() {
        if (DailyQuestManager.GetNotifiCation()) {
            notiQuest.SetActive(true);
        }
    }

    /// <summary>
    /// The starter pack is offered only within the first day_starterpack times 4 play days. Within
    /// that limit, check_vip_for_starterpack set to 0 checks whether the starter pack was already
    /// bought, and any other value checks for VIP status. Example: with day_starterpack at 2, 9
    /// play days exceed 8, so the button switches to sale mode.
    /// </summary>
    public void CheckStartpackOrSale() {
        MGDebug.Log(DevId.Quarelix, PlayerPrefs.GetInt(GAMESTATE.STARTER_PACK_BUYED) + " " + ItemManager.day_starterpack);
        if (ItemManager.check_vip_for_starterpack == 0) {
            if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > ItemManager.day_starterpack * 4) {
                isStart = false;
                SetIconSale();
                txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_sale");
            } else {
                if (PlayerPrefs.GetInt(GAMESTATE.STARTER_PACK_BUYED) == 1) {
                    isStart = false;
                    SetIconSale();
                    txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_sale");
                } else {
                    isStart = true;
                    txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_firsttime");
                }
            }
        } else {
            if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > ItemManager.day_starterpack * 4) {
                isStart = false;
                SetIconSale();
                txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_sale");
            } else {
                if (DecodeData.Get(GAMESTATE.VIP, 0) != 0) {
                    isStart = false;
                    SetIconSale();
                    txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_sale");
                } else {
                    isStart = true;
                    txtFirsttime.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_firsttime");
                }
            }
        }
    }

    /// <summary>
    /// Maps the ItemSale pref to one of the button sprites. Values not listed, such as 19, 20, 22
    /// or negatives, leave the current sprite unchanged, and a missing pref reads as 0, which gives
    /// the pack sprite.
    /// </summary>
    public void SetIconSale() {
        iconShip.SetActive(false);
        if (PlayerPrefs.GetInt("ItemSale") == 10) {
            btnFirsttime.GetComponent<Image>().sprite = sprSaleGold;
        } else if (PlayerPrefs.GetInt("ItemSale") == 12) {
            btnFirsttime.GetComponent<Image>().sprite = sprSaleCrystal;
        } else if (PlayerPrefs.GetInt("ItemSale") == 4) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
        } else if (PlayerPrefs.GetInt("ItemSale") == 18) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
        } else if (PlayerPrefs.GetInt("ItemSale") == 21) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
        } else if (PlayerPrefs.GetInt("ItemSale") == 24) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
        } else if (PlayerPrefs.GetInt("ItemSale") >= 0 && PlayerPrefs.GetInt("ItemSale") <= 3) {
            btnFirsttime.GetComponent<Image>().sprite = sprSalePack;
        } else if (PlayerPrefs.GetInt("ItemSale") == 9 || PlayerPrefs.GetInt("ItemSale") == 11 || PlayerPrefs.GetInt("ItemSale") == 14 || PlayerPrefs.GetInt("ItemSale") == 15 || PlayerPrefs.GetInt("ItemSale") == 17) {
            btnFirsttime.GetComponent<Image>().sprite = sprSalePack;
        } else if (PlayerPrefs.GetInt("ItemSale") >= 5 && PlayerPrefs.GetInt("ItemSale") <= 8) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
        } else if (PlayerPrefs.GetInt("ItemSale") == 13 || PlayerPrefs.GetInt("ItemSale") == 16) {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
        }
        // Resets the ship image first, so an earlier ship sale does not leave its picture behind
        // when the pack changes.
        imgShipSale.sprite = sprShipDefault;

        // The ship cases index listSprShip and listShipSale at 0 to 5, so both lists need at least
        // six entries. Ship packs also swap the upgrade button to its sale sprite.
        switch (PlayerPrefs.GetInt("ItemSale")) {
            case (int)SalePackType.X2InappTicket:
                iconShip.GetComponent<Image>().sprite = sprTicket;
                iconShip.GetComponent<Image>().SetNativeSize();
                break;
            case (int)SalePackType.SalePackCardDamage:
                iconShip.GetComponent<Image>().sprite = sprCardDamage;
                break;
            case (int)SalePackType.SalePackCardPower:
                iconShip.GetComponent<Image>().sprite = sprCardPower;
                break;
            case (int)SalePackType.SalePackCardSuper:
                iconShip.GetComponent<Image>().sprite = sprCardSuper;
                break;
            case (int)SalePackType.X2InappShip1:
                iconShip.GetComponent<Image>().sprite = listSprShip[0];
                imgShipSale.sprite = listShipSale[0];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
            case (int)SalePackType.X2InappShip3:
                iconShip.GetComponent<Image>().sprite = listSprShip[1];
                imgShipSale.sprite = listShipSale[1];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
            case (int)SalePackType.X2InappShip5:
                iconShip.GetComponent<Image>().sprite = listSprShip[2];
                imgShipSale.sprite = listShipSale[2];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
            case (int)SalePackType.X2InappShip9:
                iconShip.GetComponent<Image>().sprite = listSprShip[3];
                imgShipSale.sprite = listShipSale[3];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
            case (int)SalePackType.X2InappShip12:
                iconShip.GetComponent<Image>().sprite = listSprShip[4];
                imgShipSale.sprite = listShipSale[4];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
            case (int)SalePackType.X2InappShip17:
                iconShip.GetComponent<Image>().sprite = listSprShip[5];
                imgShipSale.sprite = listShipSale[5];
                btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                break;
        }
        // SetNativeSize resizes each image to the size of its new sprite, because the sale sprites
        // do not share one size.
        if (iconShip.activeInHierarchy) {
            iconShip.GetComponent<Image>().SetNativeSize();
        }
        btnFirsttime.GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// Clears the x2 purchase flags, then returns during a best sale once play days exceed 3. Above
    /// level 3, it picks a random pack, and a pack that has been counted 3 times is skipped.
    /// Finally it refreshes the shared button through CheckStartpackOrSale.
    /// </summary>
    public void ActiveSalePack(bool isShowBackHome = false, bool isShowNow = true) {
        PlayerPrefs.SetInt("x2Inapp1", 0);
        PlayerPrefs.SetInt("x2Inapp2", 0);
        PlayerPrefs.SetInt("x2Inapp3", 0);
        PlayerPrefs.SetInt("x2Inapp4", 0);
        PlayerPrefs.SetInt("x2Inapp5", 0);
        PlayerPrefs.SetInt("x2Inapp6", 0);
        PlayerPrefs.SetInt("x2Crystal", 0);

        Debug.Log("ItemManager.Instance.GetDayTotalPlay():" + Singleton<ItemManager>.Instance.GetDayTotalPlay());
        if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > 3) {
            if (GAMESTATE.isBestSale) {
                return;
            }
        }
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 3) {
            ItemManager.showedPack = Singleton<ItemManager>.Instance.GetSalePackRandom();
            if (Singleton<ItemManager>.Instance.GetCountSaleShow((int)ItemManager.showedPack) < 3) {
                // With isShowNow set, the dialog opens if CheckShowPopupInapp allows it. Without
                // it, the pack and today's day of year are only stored, for the home button to
                // offer later.
                if (isShowNow) {
                    if (Singleton<ItemManager>.Instance.CheckShowPopupInapp()) {
                        if (isShowBackHome) {
                            ItemManager.isShowSaleSession = true;
                        }

                        // Sets the percentage of popups that use the sale variant. With
                        // rate_sale_or_normal at 40, rolls 0 to 39 pass true to ShowRandom and 40
                        // to 99 show the normal variant.
                        int rd = UnityEngine.Random.Range(0, 100);
                        if (rd < ItemManager.rate_sale_or_normal) {
                            SingletonPopup<DialogSaleItem>.Instance.ShowRandom(() => { }, true);
                        }
                        else {
                            SingletonPopup<DialogSaleItem>.Instance.ShowRandom(() => { });
                        }

                        // The X2InappCrystal pack is not counted, so the 3-show cap never blocks
                        // it.
                        if (ItemManager.showedPack != SalePackType.X2InappCrystal) {
                            Singleton<ItemManager>.Instance.SetCountSaleShow((int)ItemManager.showedPack);
                        }
                    }
                } else {
                    PlayerPrefs.SetInt("ItemSale", (int)ItemManager.showedPack);
                    PlayerPrefs.SetInt("TimeSale", TimeFromToGoogle.Instance.Now().DayOfYear);
                }
            }
        }
        // The values 10 and 12 match the gold and crystal cases in SetIconSale, so the gold
        // purchase UI also switches to its sale sprite.
        if (PlayerPrefs.GetInt("ItemSale") == 10 || PlayerPrefs.GetInt("ItemSale") == 12) {
            Singleton<GoldInapp>.Instance.ActiveSpriteSale();
        }
        Debug.Log("BBBB");
        CheckStartpackOrSale();
    }

    /// <summary>
    /// Hides the avatar frame and shows the back object before the service screen opens.
    /// </summary>
    public void ClickService() {
        CheckShowAvatar(false);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIService.Instance.Show();
    }

    /// <summary>
    /// In sale mode, opens the stored ItemSale pack if it is in range. In starter mode, opens the
    /// starter pack type chosen for the current day.
    /// </summary>
    public void ClickStartpack() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!isStart) {
            if (PlayerPrefs.GetInt("ItemSale", 0) < 0 || PlayerPrefs.GetInt("ItemSale", 0) >= maxPackSale) {
                return;
            }
            DialogSaleItem.Instance.Show(PlayerPrefs.GetInt("ItemSale", 0), true);
        } else {
            int typeStarter = Singleton<ItemManager>.Instance.GetStarterPackOnDay();
            UIRecommendStartpack.Instance.Show(typeStarter);
        }
    }

    /// <summary>
    /// When GEttop30 is set, the scene loads only after the data fetch succeeds. The fetch uses
    /// either the ABI server chain (global, then country, through OnResultGlobal and
    /// OnResultCountry) or the Firebase top-30 call. Otherwise the scene loads at once.
    /// </summary>
    void ClickLeaderboard() {
        ItemManager.isLoginFBInvite = false;
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (FirebaseManager.GEttop30) {
            if (GameContext.Instance.usingAbiServerForGlobalLeaderboard) {
                UIWating.Instance.Show();
                dataLeaderBoardGlobal.RequestLeaderBoardGlobal(OnResultGlobal, OnError);
            } else {
                FirebaseManager.Instance.Gettop30scorebylive((bool callback) => {
                    Debug.Log(callback);
                    if (callback) {
                        WaitScene.Instance.LoadScene("NewLeaderBoard");
                    }
                });
            }
        } else {
            WaitScene.Instance.LoadScene("NewLeaderBoard");
        }
    }

    /// <summary>
    /// Needs a connection, the clan feature flag, and campaign level 20 or higher. A stored
    /// currentID is reused with the stored name; without one, the player is asked for a name before
    /// InitClan runs.
    /// </summary>
    public void ClickClan() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) { return; }
        if (GAMESTATE.isClan) {
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) < timeCheckPack) {
                DialogConfirm.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, timeCheckPack), openTxtForOk: TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("clan_txt120"));
                return;
            }
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("currentID"))) {
                GAMESTATE.user_id = PlayerPrefs.GetString("currentID");
                GAMESTATE.name = PlayerPrefs.GetString("NameUser", string.Empty);

                ChatHandler.Instance.Disconnected();
                DungRequestBehaviour.Instance.InitClan();
            } else {
                UIInputName.Instance.Show(() =>
                {
                    DungRequestBehaviour.Instance.InitClan();
                });
            }
        } else {
            DialogConfirm.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon));
        }
    }

    void ClickVip() {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("Vip");
    }

    void ClickDailyTask() {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("DailyTask");
    }

    /// <summary>
    /// clickUpgradeHome is raised from 0 to 1 on the first press; any other value is kept.
    /// </summary>
    private void ClickUpgrade() {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (ItemManager.clickUpgradeHome == 0) {
            ItemManager.clickUpgradeHome = 1;
        }
        WaitScene.Instance.LoadScene("Upgrade");
    }

    /// <summary>
    /// If the PvP random-mode info requested in Start has not arrived, it is requested again behind
    /// a loading screen, and the scene loads from the callback.
    /// </summary>
    void ClickMultiplayer() {
        ItemManager.isReplayPvP = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ChatHandler.Instance.Disconnected();
        if (!RoomManager.CheckConnection()) {
            return;
        }
        if (!TSingleton<PVPRandomModeController>.Instance.IsInitialize) {
            WaitScene.Instance.ShowLoading();
            RequestMananger.Instance.ReadPvPRandomInfoBehaviour.Request((bool isPvPRandom, bool isRadomPlaying, long remainTime) => {
                WaitScene.Instance.HideLoading();
                TSingleton<PVPRandomModeController>.Instance.Init(isRadomPlaying, remainTime);
                ItemManager.isHome = false;
                WaitScene.Instance.LoadScene("EndLessChose");
            });
        } else {
            ItemManager.isHome = false;
            WaitScene.Instance.LoadScene("EndLessChose");
        }
    }

    void ClickSingleplayer() {
        ChatHandler.Instance.Disconnected();
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("ChoseLevel");
    }

    /// <summary>
    /// Picks a random card recommendation from 0 to 9 for the Card scene to read.
    /// </summary>
    void ClickCard() {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.cardRecommend = UnityEngine.Random.Range(0, 10);
        WaitScene.Instance.LoadScene("Card");
    }

    void ClickSpin() {
        CheckShowAvatar(false);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SpinController.Instance.Show();
    }

    /// <summary>
    /// The avatar frame and the back object always take opposite states. Either reference may be
    /// unassigned, which is why both are null-checked.
    /// </summary>
    public void CheckShowAvatar(bool isShow) {
        if (backObj != null) {
            backObj.SetActive(!isShow);
        }
        if (avatarFrame != null) {
            avatarFrame.SetActive(isShow);
        }
    }

    /// <summary>
    /// The avatar is downloaded into imgAvatar only while logged in; otherwise imgAvatar keeps its
    /// scene sprite.
    /// </summary>
    void SetAvatarFB() {
        if (FB.IsLoggedIn) {
            user = GAMESTATE.Us;
            FBAvatarDownloader.Instance.DownloadAvatar(imgAvatar, user.k);
        }
    }


    /// <summary>
    /// Holds GAMESTATE.Us after SetAvatarFB or ClickAvatar has run, and an empty User before that.
    /// </summary>
    private User user = new User();
    void ChangeCrystal() {
    }

    /// <summary>
    /// Opens the player's own profile in the friend leaderboard popup, using the current avatar
    /// sprite and "--" for the two text values.
    /// </summary>
    void ClickAvatar() {
        user = GAMESTATE.Us;
        Debug.Log(user.listSpaceShip);
        Debug.Log(user.listCard);
        SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, imgAvatar.sprite, true, "--", "--");
    }

    private void ClickGrateful() {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIGrateful.Instance.Show();
    }

    void ClickBestSale() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIBestSale.Instance.Show(ItemManager.packBestSaling);
    }

    /// <summary>
    /// The first time a pack is shown, it stores an end time 20 days after the current UTC time and
    /// marks SaveDaySale. CheckBestSalePack clears that mark when it picks the pack, which restarts
    /// the window. Banners: packs 1 and 7 to 10 share the crystal banner, and pack 4 also shows the
    /// ship image at index 5.
    /// </summary>
    void ShowBestSale(int targetPack) {
        if (PlayerPrefs.GetInt("SaveDaySale" + targetPack.ToString(), 0) == 0) {
            Singleton<ItemManager>.Instance.WriteTimestamp("TimeBestSale" + targetPack.ToString(), TimeFromToGoogle.Instance.UtcNow().AddDays(timeCheckPack));
            PlayerPrefs.SetInt("SaveDaySale" + targetPack.ToString(), 1);
        }
        // This day-of-year range, read from the local clock and not the server time used
        // elsewhere, shows objBestSaleFriday instead of the banner for the pack.
        if (DateTime.Now.DayOfYear >= 326 && System.DateTime.Now.DayOfYear <= 329) {
            objBestSaleFriday.SetActive(true);
        }
        else {
            switch (targetPack) {
                case 1: {
                    objBestSaleCrystal.SetActive(true);
                    break;
                }
                case 2: {
                    objBestSaleGold.SetActive(true);
                    break;
                }
                case 3: {
                    objBestSaleTicket.SetActive(true);
                    break;
                }
                case 4: {
                    objBestSaleTerminator.SetActive(true);
                    imgShipSale.sprite = listShipSale[5];
                    btnUpgrade.GetComponent<Image>().sprite = sprButtonSale;
                    break;
                }
                case 5: {
                    objBestSaleEpic.SetActive(true);
                    break;
                }
                case 6: {
                    objBestSaleBall.SetActive(true);
                    break;
                }
                case 7: {
                    objBestSaleCrystal.SetActive(true);
                    break;
                }
                case 8: {
                    objBestSaleCrystal.SetActive(true);
                    break;
                }
                case 9: {
                    objBestSaleCrystal.SetActive(true);
                    break;
                }
                case 10: {
                    objBestSaleCrystal.SetActive(true);
                    break;
                }
            }
        }

        // Each call adds another click listener to btnBestSale.
        btnFirsttime.gameObject.SetActive(false);
        btnBestSale.gameObject.SetActive(true);
        btnBestSale.onClick.AddListener(() => {
            ClickBestSale();
        });
    }

    /// <summary>
    /// Waits half a second, then shows a "Done!" confirmation.
    /// </summary>
    IEnumerator ShowDone() {
        yield return new WaitForSeconds(0.5f);
        DialogConfirm.Instance.Show("Done!");
    }

    /// <summary>
    /// Second step of the ABI-server leaderboard fetch: success moves on to the country query, and
    /// failure closes the waiting UI.
    /// </summary>
    private void OnResultGlobal(bool resuft) {
        if (resuft) {
            dataLeaderBoardCountry.RequestLeaderBoardCountry(OnResultCountry, OnError);
        } else {
            UIWating.Instance.Hide();
        }
    }
    /// <summary>
    /// Shared by both leaderboard queries; the error text is passed to the waiting UI as it closes.
    /// </summary>
    private void OnError(string error) {
        UIWating.Instance.Hide(error);
    }

    /// <summary>
    /// Last step of the chain: success opens NewLeaderBoard. Either way the waiting UI is closed.
    /// </summary>
    private void OnResultCountry(bool resuft) {
        if (resuft) {
            UIWating.Instance.Hide();
            WaitScene.Instance.LoadScene("NewLeaderBoard");
        } else {
            UIWating.Instance.Hide();
        }
    }

    /// <summary>
    /// Counts pack evaluations inside CheckBestSalePack, including recursive calls. As a field it
    /// carries over between calls on this instance, and it limits recursion from pack 5.
    /// </summary>
    int countCheck = 0;
    DateTime timeBestSale;
    TimeSpan countTimeBestSale;

    /// <summary>
    /// Walks pack ids 1, 3, 4 and 5 in order. The day value is the whole number of days left until
    /// TimeBestSale plus the pack id, and it is 0 when nothing is stored. A value from 2 to 19
    /// means the pack is mid-window and is skipped; otherwise the pack is chosen. Example: 10 days
    /// left skips the pack, while 20 or 1 days left chooses it.
    /// </summary>
    void CheckBestSalePack(int targetPack) {
        if (targetPack == 1) {
            countCheck++;
            timeBestSale = Singleton<ItemManager>.Instance.ReadTimestamp("TimeBestSale" + targetPack.ToString(), TimeFromToGoogle.Instance.UtcNow().AddDays(0));
            // Negative values are clamped to 0, which counts as expired.
            int day = (timeBestSale.Date - TimeFromToGoogle.Instance.UtcNow().Date).Days;
            Debug.Log(day + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
            if (day < 0) {
                day = 0;
            }
            // Pack 1 is also skipped when CheckCrystal(1500) is true. When pack 1 is chosen, the
            // inapp group replaces it with 7, 1, 10 or 9; any other group keeps 1.
            if ((day < timeCheckPack && day >= 2) || Singleton<GoldInapp>.Instance.CheckCrystal(1500)) {
                targetPack++;
                Debug.Log(targetPack);
            }
            else {
                int rd = Singleton<ItemManager>.Instance.GetGroupUserInapp();
                switch (rd) {
                    case 1: {
                        targetPack = 7;
                        break;
                    }
                    case 2: {
                        targetPack = 1;
                        break;
                    }
                    case 3: {
                        targetPack = 10;
                        break;
                    }
                    case 4: {
                        targetPack = 9;
                        break;
                    }
                }
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack.ToString(), 0);
            }
        }

        // Pack 2 is never chosen by this walk; it always moves on to pack 3.
        if (targetPack == 2) {
            targetPack++;
        }

        if (targetPack == 3) {
            countCheck++;
            timeBestSale = Singleton<ItemManager>.Instance.ReadTimestamp("TimeBestSale" + targetPack.ToString(), TimeFromToGoogle.Instance.UtcNow().AddDays(0));
            int day = (timeBestSale.Date - TimeFromToGoogle.Instance.UtcNow().Date).Days;
            Debug.Log(day + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
            if (day < 0) {
                day = 0;
            }
            if (day < timeCheckPack && day >= 2) {
                targetPack++;
                Debug.Log(targetPack);
            }
            else {
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack.ToString(), 0);
            }
        }

        if (targetPack == 4) {
            countCheck++;
            timeBestSale = Singleton<ItemManager>.Instance.ReadTimestamp("TimeBestSale" + targetPack.ToString(), TimeFromToGoogle.Instance.UtcNow().AddDays(0));
            int day = (timeBestSale.Date - TimeFromToGoogle.Instance.UtcNow().Date).Days;
            Debug.Log(day + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
            if (day < 0) {
                day = 0;
            }
            // Pack 4 is also skipped when the space-ship pref for index 9 reads 1.
            if ((day < timeCheckPack && day >= 2) || DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(9), 0) == 1) {
                targetPack++;
                Debug.Log(targetPack);
            }
            else {
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack.ToString(), 0);
            }
        }

        if (targetPack == 5) {
            countCheck++;
            timeBestSale = Singleton<ItemManager>.Instance.ReadTimestamp("TimeBestSale" + targetPack.ToString(), TimeFromToGoogle.Instance.UtcNow().AddDays(0));
            int day = (timeBestSale.Date - TimeFromToGoogle.Instance.UtcNow().Date).Days;
            Debug.Log(day + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
            if (day < 0) {
                day = 0;
            }
            // When pack 5 is mid-window too, the walk starts again at pack 1 while countCheck is
            // at most 4. If every pack stays mid-window, countCheck reaches 8 on the second pass
            // and pack 1 is taken.
            if (day < timeCheckPack && day >= 2) {
                targetPack = 1;
                Debug.Log(targetPack);
                if (countCheck <= 4) {
                    CheckBestSalePack(targetPack);
                } else {
                    ItemManager.packBestSaling = targetPack;
                    Debug.Log("End:" + targetPack);
                }
            }
            else {
                PlayerPrefs.SetInt("SaveDaySale" + targetPack.ToString(), 0);
                ItemManager.packBestSaling = targetPack;
            }
        }
    }

    /// <summary>
    /// Starts DayTotalPlay at 19, then stores GetDayTotalPlay() plus 1 twenty times. Each time it
    /// shows the sale variant of a random pack, or logs the pack once it has been counted 3 times.
    /// It writes the real DayTotalPlay pref.
    /// </summary>
    private void TestPackSale() {
        PlayerPrefs.SetInt("DayTotalPlay", 19);
        for (int i = 20; i < 40; i++) {
            PlayerPrefs.SetInt("DayTotalPlay", Singleton<ItemManager>.Instance.GetDayTotalPlay() + 1);
            ItemManager.showedPack = Singleton<ItemManager>.Instance.GetSalePackRandom();
            if (Singleton<ItemManager>.Instance.GetCountSaleShow((int)ItemManager.showedPack) < 3) {

                DialogSaleItem.Instance.ShowRandom(() => { }, true);
                if (ItemManager.showedPack != SalePackType.X2InappCrystal) {
                    Singleton<ItemManager>.Instance.SetCountSaleShow((int)ItemManager.showedPack);
                }
            } else {
                Debug.LogError("Sale day:" + Singleton<ItemManager>.Instance.GetDayTotalPlay() + " -- Disable:" + ItemManager.showedPack);
            }
        }
    }

    /// <summary>
    /// Same loop for the normal variant, with its own counters: 100 steps from DayTotalPlay 0.
    /// </summary>
    private void TestPackNotSale() {
        PlayerPrefs.SetInt("DayTotalPlay", 0);
        for (int i = 0; i < 100; i++) {
            PlayerPrefs.SetInt("DayTotalPlay", Singleton<ItemManager>.Instance.GetDayTotalPlay() + 1);
            ItemManager.showedPack = Singleton<ItemManager>.Instance.GetSalePackRandom();
            if (Singleton<ItemManager>.Instance.GetCountNotSaleShow((int)ItemManager.showedPack) < 3) {

                DialogSaleItem.Instance.ShowRandom(() => { });
                if (ItemManager.showedPack != SalePackType.X2InappCrystal) {
                    Singleton<ItemManager>.Instance.SetCountNotSaleShow((int)ItemManager.showedPack);
                }
            } else {
                Debug.LogError("Sale day:" + Singleton<ItemManager>.Instance.GetDayTotalPlay() + " -- Disable:" + ItemManager.showedPack);
            }
        }
    }

    /// <summary>
    /// Sets the static flags for a try-now bomb run, with bomb type 1, level scene 0, start ship 0
    /// and try ship 1, then loads the Loading scene, which reads them.
    /// </summary>
    public void ClickTryNowBomb() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.activeBoom = true;
        ItemManager.typeActiveBomb = 1;
        GameManager.levelScene = 0;
        ItemManager.startShip = 0;
        ItemManager.shipTryNow = 1;
        WaitScene.Instance.LoadScene("Loading");
    }
}
