/*
 * Tests drive quests, achievements, daily gifts, daily tasks and the lucky spin end to end. Each
 * test seeds saved preferences, runs start-up until the Home scene is reached, and builds the
 * screen objects it needs by hand from small factories. It then clicks or reports progress and
 * checks rewards, saved counters and UI state. Components are added to inactive objects and get
 * their fields before activation, so Awake sees filled references. Engine advances frames and time
 * and gathers logged errors, and each test ends by asserting that none were logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>One test a job here; their rules in QuestRuleTests.cs.</summary>
    public partial class QuestTests : Fresh
    {
        [Fact]
        public void DailyQuestsArePickedAdvancedClaimedAndRenewedTheNextDay()
        {
            // A fixed seed makes the quests ActiveDailyQuest picks the same on every run.
            UnityEngine.Random.InitState(6);
            Boot();
            // Today is stored as the new day with three days played, and IsNewDailyQuest1 is
            // cleared so ActiveDailyQuest picks a fresh set.
            NewDay(3);
            DailyQuestManager.instance.ActiveDailyQuest();
            DailyQuestManager.SavePrefCurrent();

            // Each category draws from its own id band: campaign 1–7, boss 8–14, endless 15–20,
            // pvp 21–27, other 28–33 and social 34–45.
            Assert.InRange(DailyQuestManager.campain_Quest, 1, 7);
            Assert.InRange(DailyQuestManager.boss_Quest, 8, 14);
            Assert.InRange(DailyQuestManager.endless_Quest, 15, 20);
            Assert.InRange(DailyQuestManager.pvp_Quest, 21, 27);
            Assert.InRange(DailyQuestManager.other_Quest, 28, 33);
            Assert.InRange(DailyQuestManager.social_Quest, 34, 45);

            int campaign = DailyQuestManager.campain_Quest;
            // Quest ids start at 1 while listDailyQuest starts at 0, hence the minus one.
            int require = LoadDataJson.instance.listDailyQuest[campaign - 1].require;
            // campaign % 7 + 1 is always a different campaign id in 1..7 (3 gives 4, 7 gives 1),
            // so progress on a quest not picked today must leave campain_Value at 0.
            DailyQuestManager.UpdateData(require, TypeDailyQuest.CAMPAIN, campaign % 7 + 1);
            Assert.Equal(0, DailyQuestManager.campain_Value);
            // Reporting the full requirement for today's id completes it: slot 1 moves to claim
            // state 1 and its saved progress equals require.
            DailyQuestManager.UpdateData(require, TypeDailyQuest.CAMPAIN, campaign);
            Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 1));
            Assert.Equal(require, PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + 1));

            UIDailyQuest ui = DailyQuestScreen();
            Engine.Tick();
            // After a frame the first row's bar is full.
            Assert.Equal(1f, ui.listQuest[0].imgProgress.fillAmount);
            int gold = GoldInapp.Instance.Gold;

            // The second click must not pay again: gold rises by 500 once and slot 1 moves to
            // state 2.
            ui.ClickClaimItemQuest(1);
            ui.ClickClaimItemQuest(1);
            Assert.Equal(gold + 500, GoldInapp.Instance.Gold);
            Assert.Equal(2, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 1));
            Assert.False(ui.listQuest[0].btnClaim.interactable);
            // One finished quest opens milestone step 1 but not step 3.
            Assert.Equal("1", ui.txtQuestComplete.text);
            Assert.True(ui.btnClaimStep1.interactable);
            Assert.False(ui.btnClaimStep3.interactable);

            // Step 1 pays another 500, so gold is 1000 over the start, and its saved state turns
            // 1.
            ui.ClickClaimDailyQuest(1);
            Assert.Equal(gold + 1000, GoldInapp.Instance.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1));
            Assert.False(ui.btnClaimStep1.interactable);

            // Slot 2 was never completed, so claiming it pays nothing and its state stays 0.
            ui.ClickClaimItemQuest(2);
            Assert.Equal(gold + 1000, GoldInapp.Instance.Gold);
            Assert.Equal(0, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 2));

            // With the flag cleared, the next ActiveDailyQuest treats the day as new and zeroes
            // progress and both claim states.
            PlayerPrefs.SetInt("IsNewDailyQuest1", 0);
            DailyQuestManager.instance.ActiveDailyQuest();
            Assert.Equal(0, DailyQuestManager.campain_Value);
            Assert.Equal(0, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + 1));
            Assert.Equal(0, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AWeeklyQuestItemPickedUpInPlayAdvancesThisWeeksQuestShownUpToItsTarget()
        {
            // Saved is called before Boot, so start-up loads a save at campaign level 11.
            Saved(11);
            Boot();
            // Twelve weekly quests are loaded, and the save is in week 1 on its quest 1.
            Assert.Equal(12, WeekyQuestManager.instance.listWeekyQuest.Count);
            Assert.Equal(1, ItemManager.Instance.GetCurrentWeek());
            Assert.Equal(1, ItemManager.Instance.GetCurrentWeekyQuest());
            int target = WeekyQuestManager.instance.listWeekyQuest[0].target;

            RewardPopup();
            // The ship has the Player tag, a Player component and a box collider, and the test
            // passes that collider to the pickup by hand.
            GameObject ship = Go(false);
            ship.tag = "Player";
            ship.AddComponent<Player>();
            Collider2D shipCollider = ship.AddComponent<BoxCollider2D>();
            // GameManager's Awake runs with its HUD and player set, then it sleeps.
            Awoken<GameManager>(gm => { gm.hud = Ui<MGCanvasHUD>(); gm.player = ship; });
            UIQuestProgress progress = Inactive<UIQuestProgress>();
            progress.imgQuest = Ui<Image>();
            progress.listSprQuest = Sprites(10).ToList();
            progress.txtProgress = Ui<Text>();
            // The progress widget is activated only once its image, sprites and text are set; the
            // first frame shows "0/target".
            progress.gameObject.SetActive(true);
            Awoken<UIGameplay>(ui => ui.uiQuest = progress);
            Engine.Tick();
            Assert.Equal("0/" + target, progress.txtProgress.text);

            // The prefab's name, BonusQuest, is the name later given to PoolUtils.Spawn.
            GameObject prefab = Go(false);
            prefab.name = "BonusQuest";
            prefab.AddComponent<Rigidbody2D>();
            ItemQuestController item = prefab.AddComponent<ItemQuestController>();
            item.sprQuest = prefab.AddComponent<SpriteRenderer>();
            item.listSprQuest = Sprites(10).ToList();
            // A SpawnPool on a "Pools" object holds a pool made from the prefab.
            new GameObject("Pools").AddComponent<SpawnPool>().CreatePrefabPool(new PrefabPool(prefab.transform));

            Transform drop = PoolUtils.Spawn("BonusQuest", new Vector3(0, 3, 0), Quaternion.identity);
            Engine.Tick();
            // SendMessage calls the item's OnTriggerStay2D with the ship's collider directly,
            // without waiting for a physics contact.
            drop.SendMessage("OnTriggerStay2D", shipCollider);
            // A second of play lets the pickup finish: the item is inactive, the weekly count and
            // collectQuestItem are 1, and the widget shows "1/target".
            Engine.RunFor(1f);

            Assert.False(drop.gameObject.activeSelf);
            Assert.Equal(1, ItemManager.Instance.GetItemWeekyQuest());
            Assert.Equal(1, PlayerPrefs.GetInt("collectQuestItem"));
            Assert.Equal("1/" + target, progress.txtProgress.text);

            // The count is set straight to the target; UpdateText reads it again, so the display
            // reads "target/target".
            ItemManager.Instance.SetItemWeekyQuest(target);
            progress.UpdateText();
            Assert.Equal(target + "/" + target, progress.txtProgress.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnAchievementReachedInPlayLightsTheBadgeAndItsClaimPaysTheVipBonusCrystal()
        {
            // Campaign level 1 at VIP 6.
            Saved(1, 6);
            PlayerPrefs.SetInt("Archiverment24", 2);
            PlayerPrefs.SetInt("Archiverment25", 3);
            Boot();
            // Four lucky spins are not enough to light the achievement badge.
            AchivermentManager.timesRollLuckySpin += 4;
            AchivermentManager.Instance.UpdateData();
            Assert.False(AchievementBadge().activeSelf);

            // The fifth spin reaches the spin achievement's first goal, so the badge lights.
            AchivermentManager.timesRollLuckySpin++;
            AchivermentManager.Instance.UpdateData();
            Assert.True(AchievementBadge().activeSelf);

            RewardPopup();
            UIQuest quest = QuestScreen();
            // Row 6 is the spin achievement, saved under Archiverment6; row 0 has not reached its
            // goal.
            AchivementModel spins = AchievementRow(6);
            AchivementModel stars = AchievementRow(0);
            AchievementList(spins, stars);
            Assert.True(quest.notiAchievement.activeSelf);
            Assert.Equal("5", spins.txtCurrent.text);
            // The spin row shows 5 spins done and a reward of 1 crystal.
            Assert.Equal("1", spins.txtCrystal.text);
            int crystal = GoldInapp.Instance.Crystal;

            // Clicking an unreached row pays nothing and leaves Archiverment0 at 0.
            stars.btnGet.onClick.Invoke();
            Assert.Equal(crystal, GoldInapp.Instance.Crystal);
            Assert.Equal(0, PlayerPrefs.GetInt("Archiverment0"));

            // Clicking twice pays once, yet the crystal total rises by 2 against the row's shown
            // 1.
            spins.btnGet.onClick.Invoke();
            spins.btnGet.onClick.Invoke();
            Assert.Equal(crystal + 2, GoldInapp.Instance.Crystal);
            // The claim moves the row to its next stage, whose goal is 20, locks its button and
            // clears the screen's achievement dot.
            Assert.Equal(1, PlayerPrefs.GetInt("Archiverment6"));
            Assert.False(quest.notiAchievement.activeSelf);
            Assert.Equal("/ 20", spins.txtMax.text);
            Assert.False(spins.btnGet.interactable);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheDailyGiftOfTheDayIsPaidOnceAndDoubledAboveVip8()
        {
            // VIP 9 is above 8, the level the test name gives for doubled gifts.
            Saved(3, 9);
            Boot();
            RewardPopup();
            UIDailyGiftNew gift = DailyGiftPopup();
            HomeController.dayReturn = 9;
            // With dayReturn 9, slot index 7 is covered black, while index 8 stays uncovered and
            // clickable.
            gift.Show(HomeController.dayReturn);
            Engine.Tick();
            Assert.True(gift.listBgBlack[7].activeSelf);
            Assert.False(gift.listBgBlack[8].activeSelf);
            Assert.True(gift.listDayBg[8].GetComponent<Button>().interactable);
            int gold = GoldInapp.Instance.Gold;
            int crystal = GoldInapp.Instance.Crystal;

            // The argument is a zero-based slot index, so 9 is a slot not yet open and pays
            // nothing.
            gift.ClickGetDailyGift(9);
            Assert.Equal(gold, GoldInapp.Instance.Gold);

            // Index 8 is today's slot, and the second click pays nothing more.
            gift.ClickGetDailyGift(8);
            gift.ClickGetDailyGift(8);
            // The 2000 part is doubled by VIP, so gold rises by 1000 + 4000; the first row of the
            // reward popup shows it as "4,000".
            Assert.Equal(gold + 1000 + 2 * 2000, GoldInapp.Instance.Gold);
            Assert.Equal(crystal + 1, GoldInapp.Instance.Crystal);
            Assert.Equal(1, PlayerPrefs.GetInt("NumSpin"));
            Assert.Equal(1, ItemManager.Instance.GetNormalChest());
            Assert.Equal(1, ItemManager.Instance.GetEpicChest());
            Assert.Equal(1, ItemManager.Instance.GetDayTotalPlay());
            // The paid slot switches to the received sprite.
            Assert.Equal(gift.sprReceived, gift.listDayBg[8].sprite);
            Assert.Equal("4,000", UIRewardAll.instance.itemReward[0].txtValue.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheSevenDayGiftPaysTodaysSlotOnce()
        {
            Saved(3, 9);
            Boot();
            // Seven slot images, each with a disabled Animator, let the test see which slot Show
            // animates.
            UIDailyGift gift = Inactive<UIDailyGift>();
            gift.listChange = new Image[7];
            for (int i = 0; i < 7; i++)
            {
                gift.listChange[i] = Ui<Image>();
                gift.listChange[i].gameObject.AddComponent<Animator>().enabled = false;
            }
            gift.btnAccept = Btn();
            gift.sprReceived = Sprites(1)[0];
            // With dayReturn 4, index 3 shows the received sprite and index 4, the next slot, is
            // animated.
            HomeController.dayReturn = 4;
            gift.Show(HomeController.dayReturn);
            Engine.Tick();
            Assert.Equal(gift.sprReceived, gift.listChange[3].sprite);
            Assert.True(gift.listChange[4].GetComponent<Animator>().enabled);
            int gold = GoldInapp.Instance.Gold;
            int crystal = GoldInapp.Instance.Crystal;
            int booms = PlayerPrefs.GetInt("NumBoom");

            // Accepting twice pays once: 3000 gold, 1 crystal and 2 bombs. Today's day of year is
            // saved under "Day", and the popup closes.
            gift.btnAccept.onClick.Invoke();
            gift.btnAccept.onClick.Invoke();
            Assert.Equal(gold + 1000 + 1000 + 1000, GoldInapp.Instance.Gold);
            Assert.Equal(crystal + 1, GoldInapp.Instance.Crystal);
            Assert.Equal(booms + 2, PlayerPrefs.GetInt("NumBoom"));
            Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("Day"));
            Assert.False(gift.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GoldEarnedPerModeCountsUpToItsCapAndTheDailyTaskRewardBecomesReady()
        {
            Boot();
            // Yesterday's day and year are saved, so on its first frame the new manager sees a new
            // day and clears DTCampaign and CoutMake.
            DateTime yesterday = DateTime.Now.AddDays(-1);
            PlayerPrefs.SetInt("Day", yesterday.DayOfYear);
            PlayerPrefs.SetInt("Year", yesterday.Year);
            PlayerPrefs.SetInt("DTCampaign", 900);
            PlayerPrefs.SetInt("CoutMake", 1);
            new GameObject("DailyTaskManager").AddComponent<DailyTaskManager>();
            Engine.Tick();
            Assert.Equal(0, PlayerPrefs.GetInt("DTCampaign"));
            Assert.Equal(0, PlayerPrefs.GetInt("CoutMake"));
            Assert.False(DailyTaskBadge().activeSelf);

            // The first argument is campaign gold and the fourth is pvp gold; 600 alone leaves the
            // badge off.
            DailyTaskManager.UpdateData(600, 0, 0, 0);
            Assert.Equal(600, PlayerPrefs.GetInt("DTCampaign"));
            Assert.False(DailyTaskBadge().activeSelf);

            // A second 600 would make 1200, but campaign gold stops at 1000; adding 250 pvp gives
            // 1250, and the badge turns on.
            DailyTaskManager.UpdateData(600, 0, 0, 0);
            DailyTaskManager.UpdateData(0, 0, 0, 250);
            Assert.Equal(1000, PlayerPrefs.GetInt("DTCampaign"));
            Assert.Equal(250, PlayerPrefs.GetInt("DTPVP"));
            Assert.Equal(1250, DailyTaskManager.GetAllGoldMake());
            Assert.True(DailyTaskBadge().activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AFreeSpinWaitsForItsCooldownAndTheWheelPaysTheSegmentItLandsOn()
        {
            // The seed fixes where the wheel lands, so the prize checks can be repeated.
            UnityEngine.Random.InitState(6);
            Boot();
            RewardPopup();
            SpinController spin = SpinPopup();
            Assert.True(spin.notiFree.activeSelf);
            // Prize counts are taken before the spin so AssertPrizePaid can compare against them.
            int[] before = PrizeCounts();

            // The first click starts the wheel and sets a 3600-second cooldown; the click after
            // it, made while the wheel turns, must not log a second spin.
            spin.btnFreeSpin.onClick.Invoke();
            Assert.True(HomeController.Instance.isSpinning);
            Assert.Equal(3600, ItemManager.Instance.secFreeSpin);
            spin.btnFreeSpin.onClick.Invoke();
            // After 5.5 seconds the wheel has stopped. One spin is logged, paid spins stay at 0,
            // the spin counter used by achievements is 1, and the free button is disabled.
            Engine.RunFor(5.5f);
            Assert.False(HomeController.Instance.isSpinning);
            Assert.Equal(1, LoggedSpins());
            AssertPrizePaid(before);
            Assert.Equal(0, spin.numSpin);
            Assert.Equal(1, PlayerPrefs.GetInt("timesRollLuckySpin"));
            Assert.True(spin.btnDisableFree.activeSelf);

            // During the cooldown a click does not start the wheel.
            spin.btnFreeSpin.onClick.Invoke();
            Assert.False(HomeController.Instance.isSpinning);

            // After an hour of game time the cooldown reaches 0 and the free spin is offered
            // again.
            Engine.RunFor(3600f, 1f);
            Assert.Equal(0, ItemManager.Instance.secFreeSpin);
            Assert.True(spin.notiFree.activeSelf);
            Assert.False(spin.btnDisableFree.activeSelf);
            before = PrizeCounts();
            spin.btnFreeSpin.onClick.Invoke();
            Engine.RunFor(5.5f);
            Assert.Equal(2, LoggedSpins());
            AssertPrizePaid(before);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The start (persistent objects, then Home) a few seconds on, with the Home screen's
        /// controller holding the parts these screens reach (its own Start belongs to the home
        /// screen's tests).
        /// </summary>
        static void Boot()
        {
            // Instance is read only to make the localization singleton exist; ToString's result is
            // dropped.
            TSingleton<Localization.LocalizationManager>.Instance.ToString();
            new GameObject("LoadStart").AddComponent<LoadStart>();
            // LoadStart builds the persistent objects and loads Home; the extra 2.5 seconds let
            // Home settle.
            Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Home");
            Engine.RunFor(2.5f);
            // HomeController stays inactive, so its Start never runs, but the screens that use it
            // find the fields they touch.
            HomeController home = Inactive<HomeController>();
            home.notiQuest = Go(false);
            home.btnFirsttime = Btn();
            home.txtFirsttime = Ui<Text>();
            home.iconShip = Ui<Image>().gameObject;
            home.imgShipSale = Ui<Image>();
        }

        /// <summary>
        /// A save already converted to the new keys and past the one-time VIP migration, at this
        /// campaign level and VIP level.
        /// </summary>
        static void Saved(int level, int vip = 0)
        {
            // These values are written through DecodeData, while vipUpdate1 is a plain PlayerPrefs
            // key.
            DecodeData.Set("FirsTimeConvertData", 1);
            DecodeData.Set(GAMESTATE.LEVEL, level);
            PlayerPrefs.SetInt("vipUpdate1", 1);
            DecodeData.Set(GAMESTATE.VIP, vip);
        }

        /// <summary>What Home stores on a new day before it asks for the day's quests.</summary>
        static void NewDay(int daysPlayed)
        {
            // The day and year saved here match today's date.
            PlayerPrefs.SetInt("DayNew", DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("YearNew", DateTime.Now.Year);
            PlayerPrefs.SetInt("DayTotalPlay", daysPlayed);
            PlayerPrefs.SetInt("IsNewDailyQuest1", 0);
        }

        static GameObject Go(bool active = true)
        {
            GameObject go = new GameObject();
            // Passing false gives an inactive object, so components added to it wait until
            // activation to Awake.
            go.SetActive(active);
            return go;
        }

        static T Ui<T>() where T : Component
        {
            // The object is named after the component type.
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        static Button Btn()
        {
            Button button = Ui<Button>();
            // The button gets an Image and an Animator on the same object.
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<Animator>();
            return button;
        }

        static Sprite[] Sprites(int count)
        {
            // Each call returns separate Sprite objects, so tests can compare sprites by
            // reference, for example with sprReceived.
            return Enumerable.Range(0, count).Select(i => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
        }

        static T Inactive<T>() where T : MonoBehaviour
        {
            // The component is added while its object is inactive, so the caller can set fields
            // before Awake.
            return Go(false).AddComponent<T>();
        }

        /// <summary>
        /// A play scene object whose Awake ran (its fields set as the prefab would) and which then
        /// sleeps, as its Start and Update belong to the play tests.
        /// </summary>
        static void Awoken<T>(Action<T> fields) where T : MonoBehaviour
        {
            T component = Inactive<T>();
            fields(component);
            // Turning the object on runs Awake and OnEnable; turning it off in the same frame
            // keeps Start and Update from running.
            component.gameObject.SetActive(true);
            component.gameObject.SetActive(false);
        }

        /// <summary>The reward popup of the Home scene, with its three result rows.</summary>
        static void RewardPopup()
        {
            UIRewardAll popup = Inactive<UIRewardAll>();
            popup.achivementNoti = Go();
            popup.btnVideoX2 = Btn();
            popup.uiReward = Go();
            popup.uiRewardResult = Go();
            popup.topSub = Go();
            // A single Text serves as both the title and the time label.
            popup.txtTitleSub = popup.txtTimeSub = Ui<Text>();
            for (int i = 0; i < 3; i++)
            {
                // Each pass adds a result image and a reward row, giving three of each.
                popup.imgItem.Add(Ui<Image>());
                ItemRewardAll row = Ui<ItemRewardAll>();
                row.imgItem = Ui<Image>();
                row.txtValue = Ui<Text>();
                popup.itemReward.Add(row);
            }
            popup.sprItem = Sprites(40).ToList();
            // Activation comes last, after the lists are filled; UIRewardAll.instance is read
            // later in the gift test.
            popup.gameObject.SetActive(true);
        }

        /// <summary>A badge of the Home screen as it looks when the screen opens.</summary>
        static GameObject Badge<T>(Action<T, GameObject> noti) where T : MonoBehaviour
        {
            T badge = Inactive<T>();
            GameObject shown = Go(false);
            // The caller wires the inactive dot into the controller before the controller becomes
            // active.
            noti(badge, shown);
            badge.gameObject.SetActive(true);
            // One frame lets the controller set the dot from the saved state; the controller is
            // then destroyed, so the dot stays a snapshot of that moment.
            Engine.Tick();
            UnityEngine.Object.Destroy(badge.gameObject);
            return shown;
        }

        static GameObject AchievementBadge()
        {
            return Badge<AchivementNotiController>((b, noti) => b.noti = noti);
        }

        static GameObject DailyTaskBadge()
        {
            return Badge<DailyTaskController>((b, noti) => b.notification = noti);
        }

        static UIQuest QuestScreen()
        {
            UIQuest quest = Inactive<UIQuest>();
            // Both dots start active, so the test can check whether the screen turns them off.
            quest.notiDailyQuest = Go();
            quest.notiAchievement = Go();
            quest.gameObject.SetActive(true);
            return quest;
        }
    }
}
