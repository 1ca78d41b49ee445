/*
 * Runs a 28-day daily gift popup. Start turns on the VIP bonus panels for the player's tier and
 * picks which final-day prize to preview. Show greys out past days and, when claiming, enables
 * today's button. ClickGetDailyGift accepts one claim per instance, resets per-day counters, pays
 * the VIP bonuses and calls ShowReward, which grants the day's prize times x2GiftVip9. A random
 * roll may offer a video that runs ShowReward again under the X2 sources. ItemManager's static
 * popup flags are set during a claim and cleared on disable or destroy.
 */
using DG.Tweening;
using Firebase.Analytics;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyGiftNew : SingletonPopup<UIDailyGiftNew>
{
    public Image[] listDayBg;
    public Sprite sprReceived;

    public GameObject vipObj;
    /// <summary>
    /// Start enables the first 27 entries when the VIP tier is above 8, so the list needs at least
    /// 27 items.
    /// </summary>
    public List<GameObject> contentV9;
    public GameObject contentV1;
    public GameObject contentV2;
    public GameObject contentV4;
    public GameObject contentV7;
    public GameObject contentV8;
    public ImageChange showVip;
    /// <summary>
    /// Update refreshes the VIP badge only while this is true and the tier has changed.
    /// </summary>
    public bool isLocalVip = false;

    [Header("Gift28")]
    public GameObject skinShip1;
    public GameObject cardSlowEnemy;
    public GameObject cardSlowBullet;
    public GameObject cardBombDamage;
    public GameObject crystal10;
    /// <summary>
    /// Show activates one entry per past day, so it needs 28 items matching listDayBg.
    /// </summary>
    public List<GameObject> listBgBlack;

    /// <summary>
    /// Last VIP tier drawn on the badge; Start sets it and Update compares against it.
    /// </summary>
    int x = 0;
    /// <summary>
    /// Multiplier applied by ShowReward: 2 above VIP 8, otherwise 1. It is set only in
    /// ClickGetDailyGift and stays 0 before that, so ShowReward must follow a claim.
    /// </summary>
    int x2GiftVip9;
    /// <summary>
    /// Blocks a second claim from repeated taps on the same instance.
    /// </summary>
    bool isGot = false;

    [Header("Reward Gift")]
    public List<Sprite> listSprReward;
    public GameObject panelReward;
    public Text txtReward;
    public Image iconReward;
    public GameObject rewardCardSlowEnemy;
    public GameObject rewardCardSlowBullet;
    public GameObject rewardCardBombDamage;
    public GameObject rewardSkinShip1;

    void Start()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        // Panels are cumulative by tier; for example, tier 5 shows V1, V2 and V4, and tier 9 or
        // higher also shows V7, V8 and every V9 entry.
        if (ItemManager.vip > 0)
        {
            vipObj.SetActive(true);
            showVip.ChangeImage(ItemManager.vip);
            showVip.GetComponent<Image>().SetNativeSize();
            x = ItemManager.vip;
            contentV1.SetActive(true);
            if (ItemManager.vip > 1) contentV2.SetActive(true);
            if (ItemManager.vip > 3) contentV4.SetActive(true);
            if (ItemManager.vip > 6) contentV7.SetActive(true);
            if (ItemManager.vip > 7) contentV8.SetActive(true);
            if(ItemManager.vip > 8)
            {
                for(int i = 0; i < 27; i++)
                {
                    contentV9[i].SetActive(true);
                }
            }
        }
        //ktra skin và item Gift28
        if(DecodeData.Get(GAMESTATE.SKIN + 11) == 0 &&
            DecodeData.Get(GAMESTATE.SKIN + 12) == 0 &&
            DecodeData.Get(GAMESTATE.SKIN + 13) == 0)
        {
            // Previews the first prize in the chain that the player still lacks: the skin when
            // skins 11–13 are all unowned, then each card with a count below 1 in turn, and
            // otherwise 10 crystals.
            skinShip1.SetActive(true);
        }
        else if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY) < 1)
        {
            cardSlowEnemy.SetActive(true);
        }
        else if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET) < 1)
        {
            cardSlowBullet.SetActive(true);
        }
        else if(DecodeData.Get(GAMESTATE.CARD_BOMB_DAME) < 1)
        {
            cardBombDamage.SetActive(true);
        }
        else
        {
            crystal10.SetActive(true);
        }
    }

    private void Update()
    {
        if (x != ItemManager.vip && isLocalVip)
        {
            showVip.ChangeImage(ItemManager.vip);
            x = ItemManager.vip;
        }
    }

    public void Show(int dayReturn, bool isShowClose=false)
    {
        int checkDay = 0;
        // In claim mode, dayReturn is 1-based and today's slot is dayReturn-1. With isShowClose
        // set, the popup is view-only: today's slot is also greyed and no slot is enabled. For
        // example, dayReturn 5 claim mode greys slots 0–3 and activates slot 4, while view mode
        // greys slots 0–4.
        if (isShowClose == false)
        {
            ItemManager.isShowDailyGift = true;
            checkDay = dayReturn - 1;
            UIRewardAll.instance.isAllowShowSub = true;
            Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(0);
        }
        else
        {
            checkDay = dayReturn;
            UIRewardAll.instance.isAllowShowSub = false;
        }
        // Both listBgBlack and listDayBg need 28 entries.
        for (int i = 0; i < 28; i++)
		{
            if(i < checkDay)
            {
                listBgBlack[i].SetActive(true);
                listDayBg[i].GetComponent<Button>().interactable = false;
            }

            if (i == checkDay && isShowClose == false)
            {
                listDayBg[i].GetComponent<Button>().interactable = true;
                listDayBg[i].gameObject.GetComponent<Animator>().enabled = true;
            }
		}
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        Show();
	}

    public void ClickGetDailyGift(int index)
    {
        // Only taps on today's slot count; the isGot check after it keeps a second tap from paying
        // again.
        if (index != HomeController.dayReturn - 1) return;
        if (isGot == true) return;
        isGot = true;

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_SUCCESS);

        listDayBg[HomeController.dayReturn - 1].GetComponent<Animator>().enabled = false;
        listDayBg[HomeController.dayReturn - 1].sprite = sprReceived;
        

        // Resets the per-day counters: crystal timer, play totals, session, video watched flag,
        // the three claimed slots (0–2), the lucky collect and skin clicks 1–10.
        Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(0);

        Singleton<ItemManager>.Instance.SetDayTotalPlay();
        Singleton<ItemManager>.Instance.SetSessionOnDay();

        Singleton<ItemManager>.Instance.SetDailyVideoWatched(0);
        Singleton<ItemManager>.Instance.SetDailyVideoClaimed(0, 0);
        Singleton<ItemManager>.Instance.SetDailyVideoClaimed(1, 0);
        Singleton<ItemManager>.Instance.SetDailyVideoClaimed(2, 0);

        // Reads the total after SetDayTotalPlay above. At one day or less it picks a random sale
        // pack and saves it with today's day-of-year from TimeFromToGoogle.
        if (Singleton<ItemManager>.Instance.GetDayTotalPlay() <= 1)
        {
            ItemManager.showedPack = Singleton<ItemManager>.Instance.GetSalePackRandom();
            PlayerPrefs.SetInt("ItemSale", (int)ItemManager.showedPack);
            PlayerPrefs.SetInt("TimeSale", TimeFromToGoogle.Instance.Now().DayOfYear);
        }
        Singleton<ItemManager>.Instance.SetCollectLucky(0);

        for (int i = 1; i <= 10; i++)
            Singleton<ItemManager>.Instance.SetClickSkin(i, 0);


        // VIP bonuses stack by tier: above 0, 1000 gold and a spin; above 1, a normal chest; above
        // 3, a crystal; above 6, a miniship ticket; above 7, an epic chest.
        if (ItemManager.vip > 0)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.VIPdailyreward);
            PlayerPrefs.SetInt("NumSpin", PlayerPrefs.GetInt("NumSpin", 0) + 1);
        }
        if(ItemManager.vip > 1)
        {
            Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.DailyVipReward);
        }
        if (ItemManager.vip > 3)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.VIPdailyReward);
        }
        if(ItemManager.vip > 6)
        {
            Singleton<ItemManager>.Instance.SetTicketMiniship(1);
        }
        if(ItemManager.vip > 7)
        {
            Singleton<ItemManager>.Instance.AddEpicChest(1, CollectChest.DailyVipReward);
        }
        // This must be set before the ShowReward call below, which multiplies every prize by it.
        if (ItemManager.vip > 8)
        {
            x2GiftVip9 = 2;
        }
        else
            x2GiftVip9 = 1;

        // Tier 11 and up also passes the tier to the clan benefit call.
        if (ItemManager.vip >= 11)
        {
            Singleton<DungRequestBehaviour>.Instance.VipBenefitClan(ItemManager.vip);
        }

        Singleton<AnalysticManager>.Instance.DailyGift(HomeController.dayReturn);

        // PlayerPrefs flags make each of these tracking events fire once per saved profile.
        if (HomeController.dayReturn == 3 && PlayerPrefs.GetInt("TrackDaily3", 0) == 0)
        {
            FBManager.Instance.AppsFlyerTrackEvent("Daily_Gift3");
            PlayerPrefs.SetInt("TrackDaily3", 1);
        }

        if(HomeController.dayReturn == 7 && PlayerPrefs.GetInt("TrackDaily7", 0) == 0)
        {
            FBManager.Instance.AppsFlyerTrackEvent("Daily_Gift7");
            PlayerPrefs.SetInt("TrackDaily7", 1);
        }
        if (HomeController.dayReturn >= 3)
        {
            PlayerPrefs.SetInt("Pass3Days", 1);
        }

        // Passes the 0-based slot index; dayReturn itself is 1-based here.
        ShowReward(HomeController.dayReturn-1);

        // Random.Range with int bounds returns 0–99, so a rate of 30 offers the X2 video on
        // roughly 30% of eligible claims.
        if (CheckShowButtonX2Reward() == true)
        {
            int random = UnityEngine.Random.Range(0, 100);


            if (random < ItemManager.rate_DailyGift_X2Reward)
            {
                // The coroutine pays the same prize a second time through ShowReward with
                // isX2Reward.
                UIRewardAll.instance.ShowVideoX2(WaitShowReward(), "X2DailyGift");
            }

        }
    }

    /// <summary>
    /// VIP players and the final slot (index 27) never get the offer. The remote flag then forces
    /// it on; otherwise the listed dayReturn values are excluded.
    /// </summary>
    bool CheckShowButtonX2Reward()
    {
        if (DecodeData.Get(GAMESTATE.VIP) > 0)
            return false;

        if (HomeController.dayReturn - 1 >= 27)
            return false;

        if (ItemManager.on_off_DailyGift_X2Reward_HotItem == 1)
            return true;
        if (HomeController.dayReturn == 4 || HomeController.dayReturn == 7
            || HomeController.dayReturn == 14 || HomeController.dayReturn == 21
            || HomeController.dayReturn == 22 || HomeController.dayReturn == 25
            || HomeController.dayReturn == 27)
            return false;

        return true;

    }

    public void ShowPopupInapp()
    {
        // From day 28 on this returns without hiding the popup.
        if (HomeController.dayReturn >= 28) return;
        // The pack decisions below run only after the hide completes; day 1 and an active best
        // sale show nothing further.
        Hide(() =>
        {
            MGDebug.Log(DevId.Quarelix, "HomeController.dayReturn:" + HomeController.dayReturn);
            FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
            if (HomeController.dayReturn == 1)
            {
                return;
            }
            if (GAMESTATE.isBestSale)
            {
                return;
            }
            MGDebug.Log(DevId.Quarelix, "dayReturnGift:" + HomeController.dayReturn);
            // The sale pack replaces the starter pack once total play days exceed
            // day_starterpack*4 (for example, more than 8 when it is 2) or the starter pack was
            // bought. Otherwise the day's starter pack shows if CheckShowPopupInapp allows it.
            if (ItemManager.check_vip_for_starterpack == 0)
            {
                if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > ItemManager.day_starterpack * 4 || PlayerPrefs.GetInt(GAMESTATE.STARTER_PACK_BUYED) == 1)
                {
                    Singleton<HomeController>.Instance.ActiveSalePack(false, true);
                }
                else
                {
                    StarterPack starterPack = (StarterPack)Singleton<ItemManager>.Instance.GetStarterPackOnDay();
                    if (ItemManager.Instance.CheckShowPopupInapp())
                    {
                        UIRecommendStartpack.Instance.Show(starterPack);
                    }
                }
            }
            else
            {
                // This branch checks a nonzero VIP value instead of the starter pack purchase.
                // After a first purchase with the grateful flag on, it shows the grateful popup
                // while ShowGrateful is 0 and opens the sale pack with false as its second
                // argument.
                if (Singleton<ItemManager>.Instance.GetDayTotalPlay() > ItemManager.day_starterpack * 4 || DecodeData.Get(GAMESTATE.VIP) != 0)
                {
                    if (DecodeData.Get(GAMESTATE.FIRST_BUY_INAPP) == 1 && ItemManager.on_off_grateful == 1)
                    {
                        if (PlayerPrefs.GetInt("ShowGrateful", 0) == 0)
                            UIGrateful.Instance.Show();
                        Singleton<HomeController>.Instance.ActiveSalePack(false, false);
                    }
                    else Singleton<HomeController>.Instance.ActiveSalePack(false, true);
                }
                else
                {
                    StarterPack starterPack = (StarterPack)Singleton<ItemManager>.Instance.GetStarterPackOnDay();
                    if (ItemManager.Instance.CheckShowPopupInapp())
                    {
                        UIRecommendStartpack.Instance.Show(starterPack);
                    }
                }
            }

        });
    }

    /// <summary>
    /// Takes a 0-based slot index. Each case adds the resource and then shows it through
    /// UIRewardAll.ShowItem with matching id and amount arrays, all scaled by x2GiftVip9. For
    /// example, index 8 at VIP 9 pays 4000 gold.
    /// </summary>
    private void ShowReward(int day, bool isX2Reward = false)
    {
        ItemManager.isRewardDailyGift = true;
        // These starting values are always replaced by one of the two branches below.
        CollectGold collectGold = CollectGold.Campaign;
        CollectCrystal collectCrystal = CollectCrystal.Achievement;
        if (isX2Reward == true)
        {
            collectGold = CollectGold.DailyGiftX2;
            collectCrystal = CollectCrystal.DailyGiftX2;
            AnalysticManager.Instance.VideoWatched("X2DailyGift");
        }
        else
        {
            collectGold = CollectGold.DailyGift;
            collectCrystal = CollectCrystal.DailyGift;
        }

        // Indexes outside 0–27 fall through to default and grant nothing.
        switch (day)
        {
            case 0:
                Singleton<GoldInapp>.Instance.UpdateGold(1000*x2GiftVip9, collectGold);
                int[] id1 = { 1 };
                int[] value1 = { 1000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id1, value1);
                break;
            case 1:
                FirebaseAnalytics.LogEvent("Gift_Day2", "parameter", 0);
                ItemManager.numPower += 3*x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumPower();
                int[] id2 = { 3 };
                int[] value2 = { 3 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id2, value2);
                break;
            case 2:
                FirebaseAnalytics.LogEvent("Gift_Day3", "parameter", 0);
                ItemManager.numSuper += 2*x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumSuper();
                int[] id3 = { 4 };
                int[] value3 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id3, value3);
                break;
            case 3:
                FirebaseAnalytics.LogEvent("Gift_Day4", "parameter", 0);
                Singleton<GoldInapp>.Instance.UpdateCrystal(x2GiftVip9, collectCrystal);
                int[] id4 = { 2 };
                int[] value4 = { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id4, value4);
                break;
            case 4:
                FirebaseAnalytics.LogEvent("Gift_Day5", "parameter", 0);
                PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 2*x2GiftVip9);
                int[] id5 = { 10 };
                int[] value5 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id5, value5);
                break;
            case 5:
                FirebaseAnalytics.LogEvent("Gift_Day6", "parameter", 0);
                ItemManager.numShield += x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumShield();
                int[] id6 = { 5 };
                int[] value6 = { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id6, value6);
                break;
            case 6:
                FirebaseAnalytics.LogEvent("Gift_Day7", "parameter", 0);
                Singleton<GoldInapp>.Instance.UpdateCrystal(2*x2GiftVip9, collectCrystal);
                int[] id7 = { 2 };
                int[] value7 = { 2*x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id7, value7);
                break;
            case 7:
                FirebaseAnalytics.LogEvent("Gift_Day8", "parameter", 0);
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 2 * x2GiftVip9);
                int[] id8 = { 11 };
                int[] value8 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id8, value8);
                break;
            case 8:
                FirebaseAnalytics.LogEvent("Gift_Day9", "parameter", 0);
                Singleton<GoldInapp>.Instance.UpdateGold(2000 * x2GiftVip9, collectGold);
                int[] id9 = { 1 };
                int[] value9 = { 2000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id9, value9);
                break;
            case 9:
                FirebaseAnalytics.LogEvent("Gift_Day10", "parameter", 0);
                ItemManager.numBoom += x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumBoom();
                int[] id10 = { 7 };
                int[] value10 = { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id10, value10);
                break;
            case 10:
                ItemManager.numLife += x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumLife();
                int[] id12 = { 6 };
                int[] value12 = { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id12, value12);
                break;
            case 11:
                PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 2 * x2GiftVip9);
                int[] id11 = { 12 };
                int[] value11 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id11, value11);
                break;
            case 12:
                ItemManager.numSuper += 3 * x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumSuper();
                int[] id13 = { 4 };
                int[] value13 = { 3 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id13, value13);
                break;
            case 13:
                Singleton<GoldInapp>.Instance.UpdateCrystal(2 * x2GiftVip9, collectCrystal);
                int[] id14 = { 2 };
                int[] value14 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id14, value14);
                break;
            case 14:
                ItemManager.numShield += 2 * x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumShield();
                int[] id15 = { 5 };
                int[] value15 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id15, value15);
                break;
            case 15:
                Singleton<GoldInapp>.Instance.UpdateGold(3000 * x2GiftVip9, collectGold);
                int[] id16 = { 1 };
                int[] value16 = { 3000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id16, value16);
                break;
            case 16:
                PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 2 * x2GiftVip9);
                int[] id17 = { 13 };
                int[] value17 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id17, value17);
                break;
            case 17:
                ItemManager.numBoom += 2 * x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumBoom();
                int[] id18 = { 7 };
                int[] value18 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id18, value18);
                break;
            case 18:
                ItemManager.numLife += 2 * x2GiftVip9;
                Singleton<ItemManager>.Instance.UpdateNumLife();
                int[] id19 = { 6 };
                int[] value19 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id19, value19);
                break;
            case 19:
                PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 2 * x2GiftVip9);
                int[] id20 = { 14 };
                int[] value20 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id20, value20);
                break;
            case 20:
                Singleton<GoldInapp>.Instance.UpdateCrystal(3 * x2GiftVip9, collectCrystal);
                int[] id21 = { 2 };
                int[] value21 = { 3 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id21, value21);
                break;
            case 21:
                Singleton<ItemManager>.Instance.AddNormalChest(2*x2GiftVip9, CollectChest.DailyGift);
                int[] id22 = { 24 };
                int[] value22 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id22, value22);
                break;
            case 22:
                PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) + 2 * x2GiftVip9);
                int[] id23 = { 15 };
                int[] value23 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id23, value23);
                break;
            case 23:
                Singleton<GoldInapp>.Instance.UpdateGold(5000 * x2GiftVip9, collectGold);
                int[] id24 = { 1 };
                int[] value24 = { 5000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id24, value24);
                break;
            case 24:
                Singleton<GoldInapp>.Instance.UpdateCrystal(4 * x2GiftVip9, collectCrystal);
                int[] id25 = { 2 };
                int[] value25 = { 4 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id25, value25);
                break;
            case 25:
                PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) + 2 * x2GiftVip9);
                int[] id26 = { 16 };
                int[] value26 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id26, value26);
                break;
            case 26:
                Singleton<ItemManager>.Instance.AddEpicChest(2 * x2GiftVip9, CollectChest.DailyGift);
                int[] id27 = { 25 };
                int[] value27 = { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(id27, value27);
                break;
            case 27:
                // Grants the first missing item in the chain: skin 11, then each card, and
                // otherwise 10 crystals (20 above VIP 8). This slot shows its own result panel
                // instead of UIRewardAll and, within this method, is the only case that hides the
                // popup.
                if (DecodeData.Get(GAMESTATE.SKIN + 11) == 0)
                {
                    DecodeData.Set(GAMESTATE.SKIN + 11, 1);
                    iconReward.gameObject.SetActive(false);
                    rewardSkinShip1.SetActive(true);
                    SetTextReward("Pulse Blast Gain");
                }
                else if (DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY) < 1)
                {
                    DecodeData.Set(GAMESTATE.CARD_SLOW_ENEMY, 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardSlowEnemy.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_slowdown_bronze));
                }
                else if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET) < 1)
                {
                    DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardSlowBullet.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_bullet_slow_bronze));
                }
                else if (DecodeData.Get(GAMESTATE.CARD_BOMB_DAME) < 1)
                {
                    DecodeData.Set(GAMESTATE.CARD_BOMB_DAME, 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardBombDamage.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_bombDamage_bronze));
                }
                else
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(10*x2GiftVip9, collectCrystal);
                    // listSprReward needs at least four sprites for this index.
                    iconReward.sprite = listSprReward[3];
                    SetTextReward(10*x2GiftVip9);
                }
                // Show Result For Reward
                StartCoroutine(WaitHide());
                break;
            default:
                break;
        }
    }
    private IEnumerator WaitShowReward()
    {
        // After a short delay it marks the daily video as watched and then pays the prize again.
        yield return new WaitForSeconds(0.1f);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
        ShowReward(HomeController.dayReturn - 1,true);
    }

    private void SetTextReward(int value)
    {
        // The int overload shows a count after an "x"; the string overload below shows a name.
        txtReward.text = LocalizationManager.Instance.GetLocalizedValue("msg_") + " x" + value;
    }
    private void SetTextReward(string strValue)
    {
        txtReward.text = LocalizationManager.Instance.GetLocalizedValue("msg_") + " " + strValue;
    }
    private IEnumerator WaitHide()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY);
        // Keeps the result panel up for 2.5 seconds, waits a further 0.2 seconds and then hides
        // the popup, showing the sale pack and logging the analytics event once the hide
        // completes.
        panelReward.SetActive(true);
        iconReward.SetNativeSize();
        yield return new WaitForSeconds(2.5f);
        panelReward.SetActive(false);
        yield return new WaitForSeconds(0.2f);

        Hide(() =>
        {
            Singleton<HomeController>.Instance.ActiveSalePack(false, true);
            FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
        });
    }
    void OnDestroy()
    {
        // Both exits clear the static flags, so the flags do not stay set after the popup is gone.
        ItemManager.isShowDailyGift = false;
        ItemManager.isRewardDailyGift = false;
    }
    void OnDisable()
    {
        ItemManager.isShowDailyGift = false;
        ItemManager.isRewardDailyGift = false;
    }
}
