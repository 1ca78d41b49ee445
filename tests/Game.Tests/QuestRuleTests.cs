/*
 * Drives the daily quest, milestone, 28-day gift, lucky wheel, chest, weekly quest and achievement
 * flows through their UI components, and advances time with Engine.Tick and Engine.RunFor. The
 * helpers at the end assemble each screen. Tests that raise static tuning fields, such as the x2
 * video rates, save the old value and restore it in finally so later tests see the defaults.
 * Reward checks compare gold, crystal and PlayerPrefs counts before and after each click. Each
 * test ends by asserting that Engine.Errors is empty, so a logged error fails it even when every
 * reward matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public partial class QuestTests
    {
        [Fact]
        public void TheFirstDayHasTheFixedQuestsAndLaterDaysSkipWhatThePlayerCannotDo()
        {
            // Seeds the random generator so the quest draws repeat identically on every run.
            UnityEngine.Random.InitState(6);
            Boot();
            NewDay(0);
            DailyQuestManager.instance.ActiveDailyQuest();
            // On day 0 the six slots are expected to hold these fixed ids rather than random
            // draws.
            Assert.Equal(new[] { 1, 8, 16, 22, 29, 37 }, new[] { DailyQuestManager.campain_Quest, DailyQuestManager.boss_Quest,
                DailyQuestManager.endless_Quest, DailyQuestManager.pvp_Quest, DailyQuestManager.other_Quest, DailyQuestManager.social_Quest });

            // Five play days and a liked fanpage are set before the redraws, so the quest picker's
            // eligibility checks see them during the 40 forced draws below.
            PlayerPrefs.SetInt("DayTotalPlay", 5);
            PlayerPrefs.SetInt("LikeFacebookFanpage", 1);
            HashSet<int> others = new HashSet<int>();
            for (int day = 0; day < 40; day++)
            {
                // The flag is cleared before every call so that each ActiveDailyQuest call makes a
                // fresh draw, the same as at the start of a new day.
                PlayerPrefs.SetInt("IsNewDailyQuest1", 0);
                DailyQuestManager.instance.ActiveDailyQuest();
                // Without an active boss world, the boss slot must never get 12 or 13, and with
                // these settings the social slot must avoid 34, 38 and 39.
                Assert.DoesNotContain(DailyQuestManager.boss_Quest, new[] { 12, 13 });
                Assert.DoesNotContain(DailyQuestManager.social_Quest, new[] { 34, 38, 39 });
                // Collects every other-slot id drawn over the 40 days, so the next assertions can
                // check which ids came up at least once.
                others.Add(DailyQuestManager.other_Quest);
            }
            // Ships and drones that can still be upgraded keep their upgrade quests.
            Assert.Contains(29, others);
            Assert.Contains(33, others);
            // Writes upgrade values for ships and drones 1 to 10 through DecodeData, and the next
            // assertion confirms that the item manager now reports both as maxed.
            for (int i = 1; i <= 10; i++)
            {
                DecodeData.Set(GAMESTATE.POWER_UP_SHIP + i, 10);
                DecodeData.Set(GAMESTATE.LIMIT_POWER + i, 4);
                DecodeData.Set(GAMESTATE.POWER_MINI_SHIP + i, 10);
            }
            Assert.True(ItemManager.Instance.CheckMaxUpgradeShip() && ItemManager.Instance.CheckMaxUpgradeDrone());

            // An active boss world with hit points left is the case in which the redraw is
            // expected to put 12 in the boss slot.
            GAMESTATE.isBossWorld = true;
            GAMESTATE.bossWorld.currHp = 1000;
            try
            {
                PlayerPrefs.SetInt("IsNewDailyQuest1", 0);
                DailyQuestManager.instance.ActiveDailyQuest();
                Assert.Equal(12, DailyQuestManager.boss_Quest);
            }
            finally
            {
                // Reset in finally because these GAMESTATE fields are static and would otherwise
                // carry into later tests.
                GAMESTATE.isBossWorld = false;
                GAMESTATE.bossWorld.currHp = 0;
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AMilestoneCanBeDoubledByAVideoThatCountsTowardTheVideoMilestones()
        {
            Boot();
            NewDay(3);
            DailyQuestManager.instance.ActiveDailyQuest();
            // Sets the claim state of quests 1 to 3 to 2, which counts as three finished quests.
            // That is enough to unlock the 3-step milestone but not the 5-step one.
            for (int i = 1; i <= 3; i++)
            {
                PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i, 2);
            }
            UIDailyQuest ui = DailyQuestScreen();
            // The rate is saved, then forced to 100 with the Task3 switch on, so the x2 video
            // offer always follows the 3-step claim. Both values are put back in finally.
            int rate = ItemManager.rate_DailyTask_X2Reward;
            ItemManager.on_off_DailyTask_X2Reward_Task3 = 1;
            ItemManager.rate_DailyTask_X2Reward = 100;
            try
            {
                Engine.Tick();
                Assert.True(ui.btnClaimStep3.interactable);
                Assert.False(ui.btnClaimStep5.interactable);
                int gold = GoldInapp.Instance.Gold;
                int crystal = GoldInapp.Instance.Crystal;

                // Claiming the 3-step milestone pays 1500 gold and 1 crystal and opens the reward
                // panel with its video x2 button.
                ui.ClickClaimDailyQuest(3);
                Assert.Equal(gold + 1500, GoldInapp.Instance.Gold);
                Assert.Equal(crystal + 1, GoldInapp.Instance.Crystal);
                Assert.True(UIRewardAll.instance.btnVideoX2.gameObject.activeSelf);

                // After a short run the video pays the same reward again, giving 1500 + 1500 =
                // 3000 gold and 1 + 1 = 2 crystal above the start. It is also counted as one
                // watched daily video.
                UIRewardAll.instance.btnVideoX2.onClick.Invoke();
                Engine.RunFor(0.5f);
                Assert.Equal(gold + 3000, GoldInapp.Instance.Gold);
                Assert.Equal(crystal + 2, GoldInapp.Instance.Crystal);
                Assert.Equal(1, ItemManager.Instance.GetDailyVideoWatched());

                // That one watched video meets the first video milestone. The first click adds
                // 1000 gold (3000 to 4000), the second adds nothing, and the button ends
                // non-interactable.
                ui.ClickClaimVideo(0);
                ui.ClickClaimVideo(0);
                Assert.Equal(gold + 4000, GoldInapp.Instance.Gold);
                Assert.False(ui.btnClaimVideo[0].interactable);
            }
            finally
            {
                ItemManager.on_off_DailyTask_X2Reward_Task3 = 0;
                ItemManager.rate_DailyTask_X2Reward = rate;
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AGiftIsDoubledByAVideoOnAllowedDaysAndTheLastDayGivesTheFirstMissingPrize()
        {
            Saved(3);
            Boot();
            RewardPopup();
            int rate = ItemManager.rate_DailyGift_X2Reward;
            // The gift x2 rate is forced to 100. Day 7 then shows that the video button still
            // appears only on allowed days, not on every day.
            ItemManager.rate_DailyGift_X2Reward = 100;
            try
            {
                int crystal = GoldInapp.Instance.Crystal;
                // Day 7 pays 2 crystal and offers no doubling.
                ClaimGift(7);
                Assert.Equal(crystal + 2, GoldInapp.Instance.Crystal);
                Assert.False(UIRewardAll.instance.btnVideoX2.gameObject.activeSelf);

                int gold = GoldInapp.Instance.Gold;
                // Day 9 pays 2000 gold, and the video pays it again, giving 4000 above the start.
                ClaimGift(9);
                Assert.Equal(gold + 2000, GoldInapp.Instance.Gold);
                UIRewardAll.instance.btnVideoX2.onClick.Invoke();
                Engine.RunFor(0.5f);
                Assert.Equal(gold + 4000, GoldInapp.Instance.Gold);

                // Day 28 first gives skin 11, which rewardSkinShip1 shows. Within three seconds of
                // running, the popup hides itself.
                UIDailyGiftNew gift = ClaimGift(28);
                Assert.Equal(1, DecodeData.Get(GAMESTATE.SKIN + 11));
                Assert.True(gift.rewardSkinShip1.activeSelf);
                Engine.RunFor(3f);
                Assert.False(gift.gameObject.activeSelf);
                // Claiming day 28 again, with the skin now owned, gives the slow-enemy card
                // instead and stores one of it.
                Assert.True(ClaimGift(28).rewardCardSlowEnemy.activeSelf);
                Assert.Equal(1, DecodeData.Get(GAMESTATE.CARD_SLOW_ENEMY));
            }
            finally
            {
                ItemManager.rate_DailyGift_X2Reward = rate;
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AGoldSpinCostsGoldAndAVideoSpinComesOnceUntilTheFreeSpinIsBack()
        {
            // The seed makes the landed segments repeat between runs. AssertPrizePaid reads the
            // landed segment from the logged event, so it does not rely on any particular seed.
            UnityEngine.Random.InitState(3);
            Boot();
            RewardPopup();
            // The confirm dialog is built before any spin so the gold spin can report a shortage.
            // With no gold it opens the dialog and the wheel never starts.
            DialogConfirm confirm = Inactive<DialogConfirm>();
            confirm.txtMessage = confirm.txtOk = Ui<Text>();
            confirm.btnOk = Btn();
            confirm.btnClose = Btn();
            SpinController spin = SpinPopup();

            spin.btnGoldSpin.onClick.Invoke();
            Assert.True(confirm.gameObject.activeSelf);
            Assert.False(HomeController.Instance.isSpinning);

            // With 3000 gold the spin goes through. 5.5 seconds of running lets it finish and log
            // one spin event, and the prize check subtracts its 2500 cost.
            GoldInapp.Instance.UpdateGold(3000, CollectGold.Campaign);
            int[] before = PrizeCounts();
            spin.btnGoldSpin.onClick.Invoke();
            Engine.RunFor(5.5f);
            Assert.Equal(1, LoggedSpins());
            AssertPrizePaid(before, 2500);

            before = PrizeCounts();
            // The second video press is refused, so the count of spin events only reaches 2. That
            // one video spin is paid with no gold cost, and ClaimVideoNew records it.
            spin.btnVideoAds.onClick.Invoke();
            Engine.RunFor(5.5f);
            spin.btnVideoAds.onClick.Invoke();
            Engine.RunFor(5.5f);
            Assert.Equal(2, LoggedSpins());
            AssertPrizePaid(before);
            Assert.Equal(1, PlayerPrefs.GetInt("ClaimVideoNew"));
            Assert.Equal(1, ItemManager.Instance.GetDailyVideoWatched());

            // After the free spin and the long RunFor, ClaimVideoNew is cleared to 0 and the
            // free-video badge shows again.
            spin.btnFreeSpin.onClick.Invoke();
            Engine.RunFor(3600f, 1f);
            Assert.Equal(0, PlayerPrefs.GetInt("ClaimVideoNew"));
            Assert.True(spin.notiFreeVideo.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AChestIsReadyWhenItsTimerRunsOut()
        {
            // The free-spin seconds and the video flag are preset before Boot, so the wheel starts
            // from a known state.
            PlayerPrefs.SetInt("SecFreeSpinNew", 600);
            PlayerPrefs.SetInt("ClaimVideoNew", 1);
            Boot();
            RewardPopup();
            SpinController spin = SpinPopup();
            // A home-screen badge is built and enabled so the test can check that it follows the
            // chest timer as well.
            TimeDelaySpin homeBadge = Inactive<TimeDelaySpin>();
            homeBadge.noti = Go();
            homeBadge.gameObject.SetActive(true);
            // One epic chest whose countdown ends an hour from now keeps both badges off after a
            // tick.
            ItemManager.Instance.AddEpicChest(1);
            ItemManager.Instance.WriteTimestamp("CountDownEpicChest", DateTime.Now.AddHours(1));
            Engine.Tick();
            Assert.False(spin.noticeChest.activeSelf);
            Assert.False(homeBadge.noti.activeSelf);

            // Moving the stored time one second into the past makes the chest ready, and a single
            // tick turns on both badges.
            ItemManager.Instance.WriteTimestamp("CountDownEpicChest", DateTime.Now.AddSeconds(-1));
            Engine.Tick();
            Assert.True(spin.noticeChest.activeSelf);
            Assert.True(homeBadge.noti.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AWeekLaterTheWeeklyQuestStartsOverOnTheNextWeek()
        {
            // Boot finds a saved week 10, quest 5 and item count 7, with a deadline one minute
            // past, stored as a ToBinary string.
            Saved(11);
            PlayerPrefs.SetInt("CurrentWeek", 10);
            PlayerPrefs.SetInt("CurrentWeekyQuest", 5);
            PlayerPrefs.SetInt("ItemWeekyQuest", 7);
            PlayerPrefs.SetString("TimeWeekyQuest", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
            Boot();
            // Boot restarts the expired cycle. Week and quest return to 1 and items to 0, and the
            // new deadline falls between 6.9 and 7 days ahead.
            Assert.Equal(1, ItemManager.Instance.GetCurrentWeek());
            Assert.Equal(1, ItemManager.Instance.GetCurrentWeekyQuest());
            Assert.Equal(0, ItemManager.Instance.GetItemWeekyQuest());
            Assert.InRange(ItemManager.Instance.ReadTimestamp("TimeWeekyQuest", DateTime.Now) - DateTime.Now, TimeSpan.FromDays(6.9), TimeSpan.FromDays(7));

            // With the new deadline still in the future, UpdateTimeWeekyQuest keeps the item count
            // of 3 and stays on week 1.
            ItemManager.Instance.SetItemWeekyQuest(3);
            ItemManager.Instance.UpdateTimeWeekyQuest();
            Assert.Equal(3, ItemManager.Instance.GetItemWeekyQuest());
            Assert.Equal(1, ItemManager.Instance.GetCurrentWeek());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ABossStarAchievementCountsTheStarsThatBossWasBeatenWithAndAFinishedOneShowsFull()
        {
            Boot();
            // Boss 8 is saved with 2 stars, which meets a one-star goal but not a three-star one.
            // Archiverment2 at 6 makes row 2 read as finished.
            PlayerPrefs.SetInt("StarBoss8", 2);
            PlayerPrefs.SetInt("Archiverment2", 6);
            RewardPopup();
            QuestScreen();
            AchivementModel oneStar = AchievementRow(1);
            AchivementModel finished = AchievementRow(2);
            AchivementModel threeStars = AchievementRow(3);
            AchievementList(oneStar, finished, threeStars);
            Assert.Equal("1", oneStar.txtCurrent.text);
            Assert.Equal("0", threeStars.txtCurrent.text);
            Assert.False(threeStars.btnGet.interactable);
            Assert.True(finished.imgDone.activeSelf);
            Assert.False(finished.btnGet.gameObject.activeSelf);

            int crystal = GoldInapp.Instance.Crystal;
            // Clicking the unready three-star row pays nothing and leaves Archiverment3 at 0. The
            // one-star row pays 1 crystal and saves Archiverment1 as 1.
            threeStars.btnGet.onClick.Invoke();
            oneStar.btnGet.onClick.Invoke();
            Assert.Equal(crystal + 1, GoldInapp.Instance.Crystal);
            Assert.Equal(1, PlayerPrefs.GetInt("Archiverment1"));
            Assert.Equal(0, PlayerPrefs.GetInt("Archiverment3"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>The 28-day calendar as Home opens it on this day, and today's slot clicked.</summary>
        static UIDailyGiftNew ClaimGift(int day)
        {
            // The earlier calendar is destroyed at once, not at the end of the frame, so Instance
            // never points at a stale popup when the same day is claimed twice.
            if (UIDailyGiftNew.Instance != null)
            {
                UnityEngine.Object.DestroyImmediate(UIDailyGiftNew.Instance.gameObject);
            }
            UIDailyGiftNew gift = DailyGiftPopup();
            // dayReturn is set before Show so the popup reads the same day Home would give it.
            // Slots are zero-based, so day 28 clicks slot 27.
            HomeController.dayReturn = day;
            gift.Show(day);
            Engine.Tick();
            gift.ClickGetDailyGift(day - 1);
            return gift;
        }

        /// <summary>What each segment of the normal wheel pays, in segment order (1 to 14).</summary>
        static readonly string[] SpinPrize = { "NumSpaceship8", "NumBoom", "Gold", "NumLife", "NumSpaceship7", "Gold", "NumSpaceship4", "NumPower", "NumSpaceship5", "Gold", "NumSpaceship6", "NumSuper", "Gold", "NumShield" };
        /// <summary>
        /// Amounts line up with SpinPrize by index. Gold segments pay 10000, 3000, 1000 or 5000,
        /// and every other segment pays one item.
        /// </summary>
        static readonly int[] SpinAmount = { 1, 1, 10000, 1, 1, 3000, 1, 1, 1, 1000, 1, 1, 5000, 1 };

        static int[] PrizeCounts()
        {
            // Gold appears four times in SpinPrize, so the array holds the same current gold total
            // in each of those four places.
            return SpinPrize.Select(key => key == "Gold" ? GoldInapp.Instance.Gold : PlayerPrefs.GetInt(key)).ToArray();
        }

        static int LoggedSpins()
        {
            // Counts only analytics events named "spin", one per finished wheel spin.
            return FirebaseAnalytics.LoggedEvents.Count(e => e.Name == "spin");
        }

        /// <summary>The segment the game reports landing on is the one paid, and nothing else changed.</summary>
        static void AssertPrizePaid(int[] before, int goldSpent = 0)
        {
            // The event parameter is a 1-based segment, hence segment - 1 below. Prizes are
            // matched by key, so landing on segment 6 (Gold, 3000) after a 2500 spin expects every
            // Gold entry to read before - 2500 + 3000, with all other keys unchanged.
            int segment = (int)FirebaseAnalytics.LoggedEvents.Last(e => e.Name == "spin").ParameterValue;
            int[] after = PrizeCounts();
            for (int i = 0; i < after.Length; i++)
            {
                int expected = before[i] - (SpinPrize[i] == "Gold" ? goldSpent : 0);
                if (SpinPrize[i] == SpinPrize[segment - 1])
                {
                    expected += SpinAmount[segment - 1];
                }
                Assert.Equal(expected, after[i]);
            }
        }

        /// <summary>The daily quest screen as its prefab holds it: six rows, milestone buttons, video row.</summary>
        static UIDailyQuest DailyQuestScreen()
        {
            RewardPopup();
            QuestScreen();
            // Built inactive and filled before SetActive(true), so any activation code sees every
            // reference already assigned.
            UIDailyQuest ui = Inactive<UIDailyQuest>();
            for (int i = 0; i < 6; i++)
            {
                QuestItem row = Ui<QuestItem>();
                row.txtNameQuest = Ui<Text>();
                row.txtClaim = Ui<Text>();
                row.btnClaim = Btn();
                row.imgProgress = Ui<Image>();
                row.animClaim = Ui<Animator>();
                ui.listQuest.Add(row);
            }
            ui.btnClaimStep1 = Btn();
            ui.btnClaimStep3 = Btn();
            ui.btnClaimStep5 = Btn();
            // Milestone buttons start non-interactable, so an interactable button in a test proves
            // that the screen enabled it.
            ui.btnClaimStep1.interactable = ui.btnClaimStep3.interactable = ui.btnClaimStep5.interactable = false;
            ui.txtGoldReward1 = ui.txtGoldReward3 = ui.txtGoldReward5 = Ui<Text>();
            ui.txtCrystalReward3 = ui.txtCrystalReward5 = Ui<Text>();
            ui.vip = Go();
            ui.txtQuestComplete = Ui<Text>();
            for (int i = 0; i < 5; i++)
            {
                ui.questCompleted.Add(Btn().gameObject);
            }
            ui.imgProgressVideo = Ui<Image>();
            ui.btnClaimVideo = new[] { Btn(), Btn(), Btn() };
            ui.objWatchNow = new[] { Go(), Go(), Go() };
            foreach (GameObject watch in ui.objWatchNow)
            {
                // Each watch-now object gets a child Text for its label.
                Ui<Text>().transform.SetParent(watch.transform);
            }
            ui.txtNumberVideo = new[] { Ui<Text>(), Ui<Text>(), Ui<Text>() };
            ui.txtRewardVideo = new[] { Ui<Text>(), Ui<Text>(), Ui<Text>() };
            ui.imgRewardVideo = new[] { Ui<Image>(), Ui<Image>(), Ui<Image>() };
            ui.txtVideoWatched = Ui<Text>();
            ui.gameObject.SetActive(true);
            return ui;
        }

        /// <summary>One row of the achievement list as its prefab holds it.</summary>
        static AchivementModel AchievementRow(int index)
        {
            AchivementModel row = Inactive<AchivementModel>();
            row.index = index;
            row.title = Ui<Text>();
            row.btnGet = Btn();
            // The claim button carries an ImageChange with two sprites to switch between.
            row.btnGet.gameObject.AddComponent<ImageChange>().listSprite = Sprites(2);
            row.imgDone = Go(false);
            row.percent = Ui<Image>();
            row.txtCrystal = Ui<Text>();
            row.txtMax = Ui<Text>();
            row.txtCurrent = Ui<Text>();
            // Six star objects, all starting hidden.
            row.listStar = Enumerable.Range(0, 6).Select(i => Go(false)).ToArray();
            row.effectTake = Go();
            row.stampV6 = Go();
            row.imgDialog = new[] { Ui<Image>(), Ui<Image>(), Ui<Image>() };
            row.sprDisable = Sprites(1)[0];
            row.gameObject.SetActive(true);
            return row;
        }

        static void AchievementList(params AchivementModel[] rows)
        {
            AchivementController list = Inactive<AchivementController>();
            list.sprBgDialog = Sprites(6);
            list.listAchivement = rows.ToList();
            list.gameObject.SetActive(true);
            // One tick after activation lets the list fill its rows before the test reads their
            // texts and buttons.
            Engine.Tick();
        }

        /// <summary>The 28-day calendar popup as its prefab holds it.</summary>
        static UIDailyGiftNew DailyGiftPopup()
        {
            UIDailyGiftNew gift = Inactive<UIDailyGiftNew>();
            // Twenty-eight day slots, each an Image on a button that starts non-interactable, with
            // a hidden black overlay and a hidden content object per day.
            gift.listDayBg = new Image[28];
            for (int i = 0; i < 28; i++)
            {
                gift.listDayBg[i] = Btn().GetComponent<Image>();
                gift.listDayBg[i].GetComponent<Button>().interactable = false;
                gift.listBgBlack.Add(Go(false));
                gift.contentV9.Add(Go(false));
            }
            gift.sprReceived = Sprites(1)[0];
            gift.vipObj = Go(false);
            // These content slots share one hidden object, as do the card, skin and crystal
            // objects below.
            gift.contentV1 = gift.contentV2 = gift.contentV4 = gift.contentV7 = gift.contentV8 = Go(false);
            gift.showVip = Ui<ImageChange>();
            gift.showVip.gameObject.AddComponent<SpriteRenderer>();
            gift.showVip.gameObject.AddComponent<Image>();
            gift.showVip.listSprite = Sprites(13);
            gift.skinShip1 = gift.cardSlowEnemy = gift.cardSlowBullet = gift.cardBombDamage = gift.crystal10 = Go(false);
            gift.listSprReward = Sprites(4).ToList();
            gift.panelReward = Go(false);
            gift.txtReward = Ui<Text>();
            gift.iconReward = Ui<Image>();
            gift.rewardCardSlowEnemy = Go(false);
            gift.rewardCardSlowBullet = gift.rewardCardBombDamage = Go(false);
            gift.rewardSkinShip1 = Go(false);
            return gift;
        }

        /// <summary>The lucky wheel and chest popup as its prefab holds it (normal wheel), opened.</summary>
        static SpinController SpinPopup()
        {
            SpinController spin = Inactive<SpinController>();
            spin.gridTab = Ui<GridLayoutGroup>();
            spin.panelSpin = Go();
            spin.panelChest = Go(false);
            spin.btnTabSpin = Btn();
            spin.btnTabChest = Btn();
            spin.aboutSpin = Go(false);
            spin.spinTrans = Go().transform;
            spin.bgSpin = Go().transform;
            spin.btnClose = Btn();
            spin.btnSpin = Btn();
            spin.txtNumSpin = Ui<Text>();
            spin.btnGoldSpin = Btn();
            Ui<Text>().transform.SetParent(spin.btnGoldSpin.transform);
            spin.btnFreeSpin = Btn();
            spin.btnDisableFree = Go();
            spin.btnVideoAds = Btn();
            spin.objTime = Go();
            spin.coutDownFree = spin.txtFree = Ui<Text>();
            spin.notiFree = Go(false);
            spin.notiFreeVideo = Go(false);
            spin.animIconSpin = Ui<Animator>();
            spin.btnAbout = Go();
            spin.aboutNormal = spin.aboutVip = Go(false);
            spin.bgSpinNormal = Go(false);
            spin.bgSpinVip = Go(false);
            spin.noticeSpin = Go(false);
            spin.noticeChest = Go(false);
            // Show is called and one tick is run so the popup is open and updated before the test
            // clicks anything.
            spin.Show();
            Engine.Tick();
            return spin;
        }
    }
}
