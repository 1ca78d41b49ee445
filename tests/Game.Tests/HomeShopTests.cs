/*
 * Tests the Home screen, the store and the paid features, each on a fresh save from the Fresh
 * base. Most tests first Boot, which runs LoadStart and waits for the remote config. They then
 * build UI components with Make: Fill stocks each public or [SerializeField] field with generated
 * objects, components or sprites, as a prefab would. Each test drives those components by clicks
 * and engine frames and checks DecodeData values, PlayerPrefs and static ItemManager fields.
 * ReturningPlayer writes the prefs that describe a player's last visit. OpenHome boots and builds
 * Home with its popups. Store purchases succeed only after FakeStore.MarkPaid for that sku.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Home, shop and billing, sale packs, VIP, subscriptions, upgrades, gift codes, rental, live ops.</summary>
    public class HomeShopTests : Fresh, IDisposable
    {
        /// <summary>
        /// Re-listing IDisposable maps the interface to this method, so xUnit calls it. It
        /// unregisters the flags prefab that RegisterFlags adds, then runs the base cleanup.
        /// </summary>
        public new void Dispose()
        {
            Resources.Register("flags", null);
            base.Dispose();
        }

        [Fact]
        public void HomeCopiesRemoteConfigCountsTheStreakAndOpensTheDailyGift()
        {
            // Level 5, last seen yesterday, at gift day 3 with a streak of 2.
            ReturningPlayer(5, DateTime.Now.AddDays(-1), 3, 2);
            // These statics start as sentinels, so the asserts can only pass if Home copies the
            // remote values 600, 2 and 0.1 over them.
            ItemManager.cooldown_Popup_Inapp = -1;
            ItemManager.day_starterpack = -1;
            ItemManager.rate_Slow_Motion = 0f;

            HomeScreen home = OpenHome();

            Assert.Empty(Engine.Errors);
            Assert.Equal((600, 2, 0.1f), (ItemManager.cooldown_Popup_Inapp, ItemManager.day_starterpack, ItemManager.rate_Slow_Motion));
            // Both counters rise by one (3 to 4 and 2 to 3), and DayNew becomes today.
            Assert.Equal((4, 3, DateTime.Now.DayOfYear), (Pref("DayReturn"), Pref("AllDayReturn"), Pref("DayNew")));
            Assert.True(On(home.gift) && !On(home.recommend));
            Assert.Equal("Lv 5", home.controller.txtLevelMax.text);
        }

        [Fact]
        public void HomeDailyGiftRules()
        {
            // A gap of days breaks the streak, yet the gift calendar moves on and wraps after 28
            // (a stored day 0 would mean no day yet).
            int threeDaysBack = DateTime.Now.DayOfYear - 3;
            // Uses the day/year overload so the day can be stored as computed. A result of 0 is
            // moved to −1, since 0 means no day yet. Gift day 28 wraps to 1 and the broken streak
            // drops to 0.
            ReturningPlayer(5, threeDaysBack == 0 ? -1 : threeDaysBack, DateTime.Now.Year, 28, 6);
            HomeScreen home = OpenHome();
            Assert.Equal((1, 0, true), (Pref("DayReturn"), Pref("AllDayReturn"), On(home.gift)));

            // Back the same day: no second gift.
            Engine.Reset();
            home = OpenHome();
            Assert.Equal((1, false), (Pref("DayReturn"), On(home.gift)));

            // A player at level 2 or below never gets the gift.
            Engine.Reset();
            ReturningPlayer(2, DateTime.Now.AddDays(-1), 3, 2);
            home = OpenHome();
            // At level 2 even the gift day counter stays at 3.
            Assert.Equal((3, false), (Pref("DayReturn"), On(home.gift)));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HomeRecommendsAModeOnTheSecondVisitOfALaterDay()
        {
            // Last seen today, on play day 2, and opened as the second visit (countGoHome 1).
            ReturningPlayer(12, DateTime.Now, 3, 2);
            PlayerPrefs.SetInt("DayTotalPlay", 2);
            HomeScreen home = OpenHome(1);

            Assert.Empty(Engine.Errors);
            // The Multi panel is recommended, and the daily gift does not open on this visit.
            Assert.True(On(home.recommend) && On(home.recommend.panels[(int)TypeRecommendPlay.Multi]));
            Assert.False(On(home.recommend.panels[(int)TypeRecommendPlay.Clan]) || On(home.gift));

            // Once PvP was played, a level 20 player is sent to clans instead.
            Engine.Reset();
            // With PvP already played and level 20, the recommendation switches to Clan.
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_PVP, 1);
            Set(GAMESTATE.LEVEL, 20);
            home = OpenHome(1);
            Assert.True(On(home.recommend.panels[(int)TypeRecommendPlay.Clan]));
        }

        [Fact]
        public void HomeOffersTheBestSaleFromPlayDayFive()
        {
            ReturningPlayer(10, DateTime.Now, 3, 2);
            PlayerPrefs.SetInt("DayTotalPlay", 5);
            // Best sale of type 3. The flag is cleared in finally even when an assert fails.
            GAMESTATE.isBestSale = true;
            GAMESTATE.dataBestSale = new BestSaleInfo { type = 3 };
            try
            {
                HomeScreen home = OpenHome();

                Assert.Empty(Engine.Errors);
                Assert.Equal(3, ItemManager.packBestSaling);
                Assert.True(On(home.bestSale) && On(home.bestSale.packs[3]));
                // The remaining time starts with "19d ".
                Assert.StartsWith("19d ", home.bestSale.txtTime.text);
                // While the best sale runs, its Home button replaces the first-time one.
                Assert.True(On(home.controller.btnBestSale) && !On(home.controller.btnFirsttime));

                // A day on, while the ticket sale still runs, the next pack (the Terminator) is offered.
                Engine.Reset();
                Items.WriteTimestamp("TimeBestSale3", DateTime.UtcNow.AddDays(19));
                home = OpenHome();
                Assert.Equal((4, true), (ItemManager.packBestSaling, On(home.bestSale.packs[4])));
            }
            finally
            {
                GAMESTATE.isBestSale = false;
            }
        }

        [Fact]
        public void InappButtonBuysTheX2GoldPackOnlyWhenPaidAndGivesVipPoints()
        {
            // Here and below, Boot runs before the button is made, so the persistent singletons
            // exist when it starts.
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            // With x2Inapp1 set, the button's first Tick turns sku gold4000 into gold8000x2 and
            // keeps the 0.99$ price.
            PlayerPrefs.SetInt("x2Inapp1", 1);
            InappButton button = Make<InappButton>(true, 1, b => { b.coin = 4000; b.sku = "gold4000"; b.priceText = "0.99$"; b.oneTimeOffer = null; });
            Engine.Tick();
            Assert.Equal(("gold8000x2", "0.99$"), (button.sku, button.coinText.text));

            // Not marked paid: no gold and no VIP point, only the payment-fail dialog.
            button.ClickBuy();
            Assert.Equal((0, 0), (Gold, Get(GAMESTATE.VIP_POINT)));
            Assert.Equal((true, Text("msg_payment_fail")), (On(dialog), dialog.txtMessage.text));

            FakeStore.MarkPaid("gold8000x2");
            button.ClickBuy();
            Assert.Equal(8000, Gold);
            // A paid buy gives 8000 gold and 1 VIP point, which reaches VIP 1. It also sets the
            // first-buy flag and marks VIP 1's reward as collectable (CollectVip1 = 1).
            Assert.Equal((1, 1, 1), (Get(GAMESTATE.VIP_POINT), Get(GAMESTATE.VIP), Get(GAMESTATE.FIRST_BUY_INAPP)));
            Assert.Equal(1, Pref("CollectVip1"));

            // The paid mark served one purchase only.
            button.ClickBuy();
            Assert.Equal(8000, Gold);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InappButtonSkuRules()
        {
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);

            // The first crystal pack at the 2.99$ price gives 10 crystals and 3 VIP points (VIP 2).
            ItemManager.firstCrystalPrice = 3;
            ItemManager.isOneTimeOffer = false;
            InappButton first = Make<InappButton>(true, 1, b => { b.coin = 112; b.sku = "crystal6"; b.priceText = "1.99$"; });
            Engine.Tick();
            // The button shows 10 crystals for the first-price pack.
            Assert.Equal(("crystal299", "10"), (first.sku, first.txtValueOffer.text));
            FakeStore.MarkPaid("crystal299");
            first.ClickBuy();
            // 3 VIP points reach VIP 2, as the comment above states.
            Assert.Equal((10, 2), (Crystals, Get(GAMESTATE.VIP)));

            // A one-time offer sells the doubled pack once, then the button sells the base pack.
            ItemManager.isOneTimeOffer = true;
            InappButton offer = Make<InappButton>(true, 1, b => { b.coin = 110; b.sku = "crystal20"; b.priceText = "4.99$"; });
            Engine.Tick();
            Assert.Equal("crystal40x2", offer.sku);
            FakeStore.MarkPaid("crystal40x2");
            offer.ClickBuy();
            // 10 + 40 = 50 crystals. The button falls back to crystal20, and the offer for coin
            // 110 reads 1 afterwards.
            Assert.Equal((10 + 40, "crystal20", 1), (Crystals, offer.sku, Items.GetOneTimeOffer(110)));
            ItemManager.isOneTimeOffer = false;

            // The pack on sale sells its sale sku and shows the sale price.
            PlayerPrefs.SetInt("ItemSale", (int)SalePackType.MillionairePack);
            InappButton sale = Make<InappButton>(true, 1, b => { b.coin = 10; b.sku = "millionaire"; b.priceSale = "9.99$"; });
            Engine.Tick();
            Assert.Equal(("millionairesale", "9.99$"), (sale.sku, sale.coinText.text));
            Assert.True(On(sale.saleactive));

            // Without a network the store is not asked.
            Application.internetReachability = NetworkReachability.NotReachable;
            // Reachability is restored in finally, so later steps and tests see a network again.
            try
            {
                FakeStore.MarkPaid("crystal20");
                offer.ClickBuy();
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            // Although crystal20 is marked paid, the count stays at 50 without a network.
            Assert.Equal(50, Crystals);
            Assert.Equal(Text("msg_check_internet"), dialog.txtMessage.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SalePacksAreWeighedByShipsAndLevelAndNotRepeatedWithinThreeDays()
        {
            // A fixed seed makes the 400 draws below repeat the same way each run.
            UnityEngine.Random.InitState(7);
            SalePackRecommender recommender = Singleton<SalePackRecommender>.Instance;
            Set(GAMESTATE.LEVEL, 5);
            HashSet<SalePackType> offered = Draw(recommender.GetRecommendSalePack);
            // At level 5, every drawn pack lies within these three.
            Assert.Subset(offered, new HashSet<SalePackType> { SalePackType.FlowShip, SalePackType.PirateKing, SalePackType.X2InappCrystal });

            // Level 60 with ships 4..9 owned: no ship pack is offered any more.
            Set(GAMESTATE.LEVEL, 60);
            for (int ship = 4; ship <= 9; ship++)
            {
                // Owns ships 4 to 9, each through its new-style prefs key.
                Set(UpgradeWP.GetSpaceShipPrefsNew(ship), 1);
            }
            offered = Draw(recommender.GetRecommendSalePack);
            Assert.Empty(offered.Intersect(new[]
            {
                SalePackType.FlowShip, SalePackType.LaserShip, SalePackType.ArrangeShip, SalePackType.ThroughShip,
                SalePackType.PirateKing, SalePackType.Terminator, SalePackType.GunPack, SalePackType.SuperShip, SalePackType.UltraPack,
            }));

            // Day 12: the packs of days 9, 10 and 11 are not offered again.
            PlayerPrefs.SetInt("DayTotalPlay", 12);
            // Records the packs shown on days 11, 10 and 9.
            Items.SetDaySaleItem(11, (int)SalePackType.KingPack);
            Items.SetDaySaleItem(10, (int)SalePackType.LegendaryPack);
            Items.SetDaySaleItem(9, (int)SalePackType.SupplyPack);
            offered = Draw(Items.GetSalePackRandom);
            Assert.Empty(offered.Intersect(new[] { SalePackType.KingPack, SalePackType.LegendaryPack, SalePackType.SupplyPack }));
            // The pack drawn last is recorded as day 12's, ready to exclude on the days that
            // follow.
            Assert.Equal((int)ItemManager.showedPack, Items.GetDaySaleItem(12));

            // The first days offer fixed packs, by the ships owned.
            PlayerPrefs.SetInt("DayTotalPlay", 2);
            // The ships 4 to 9 set above are still owned here.
            Assert.Equal(SalePackType.ArrangeShip, Items.GetSalePackRandom());
            PlayerPrefs.SetInt("DayTotalPlay", 4);
            Assert.Equal(SalePackType.X2InappCrystal, Items.GetSalePackRandom());
        }

        [Fact]
        public void HomeShowsTheSalePackOnSaleByCooldownAndAtMostThreeTimes()
        {
            ReturningPlayer(10, DateTime.Now, 3, 2);
            // Play day 3 with 1 VIP point. The dialog has 25 pack slots, so every pack index below
            // 25 has one.
            PlayerPrefs.SetInt("DayTotalPlay", 3);
            Set(GAMESTATE.VIP_POINT, 1);
            HomeScreen home = OpenHome();
            DialogSaleItem dialog = Make<DialogSaleItem>(false, 25);

            // The same call is repeated below. The cooldown and the per-pack show counts decide
            // what it does each time.
            home.controller.ActiveSalePack(true);

            // Play day 3 offers the offer pack, on sale.
            int pack = (int)SalePackType.OfferPack;
            Assert.Equal(SalePackType.OfferPack, ItemManager.showedPack);
            Assert.True(On(dialog.packs[pack]) && On(dialog.saleTag) && On(dialog) && ItemManager.isShowSaleSession);
            // The pack is stored under ItemSale, and its show count rises to 1.
            Assert.Equal((pack, 1), (Pref("ItemSale"), Items.GetCountSaleShow(pack)));

            // Within the popup cooldown no sale shows; the home button opens the stored one.
            dialog.ClickClose();
            home.controller.ActiveSalePack(true);
            // Inside the cooldown, nothing opens and the count stays at 1.
            Assert.Equal((false, 1), (On(dialog), Items.GetCountSaleShow(pack)));
            home.controller.btnFirsttime.onClick.Invoke();
            Assert.True(On(dialog.packs[pack]) && On(dialog.saleTag) && On(dialog));

            // Once every pack was shown three times, none shows.
            dialog.ClickClose();
            // Every count is set to 3 and the last popup time moved an hour back, so only the
            // three-show cap can keep the dialog closed.
            Enumerable.Range(0, 25).ToList().ForEach(i => PlayerPrefs.SetInt("CountSaleShow" + i, 3));
            Items.timeShowPopupInapp = DateTime.Now.AddHours(-1);
            home.controller.ActiveSalePack(true);
            Assert.False(On(dialog));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void VipPointsRaiseTheLevelAndEachReachedRewardIsPaidOnce()
        {
            // 7 points reach VIP 3 at boot. Read from these asserts, CollectVip is 1 for a reached
            // level not yet paid, 2 once paid, and 0 for a level not reached.
            Set(GAMESTATE.VIP_POINT, 7);
            Boot();
            Assert.Equal((3, 1, 0), (Get(GAMESTATE.VIP), Pref("CollectVip3"), Pref("CollectVip4")));

            Make<UIRewardAll>();
            VipController vip = Make<VipController>();
            CollectVip claim3 = Claim(3);
            CollectVip claim5 = Claim(5);
            Engine.Tick();
            // Page 3 is open and there is no next page yet.
            Assert.True(On(vip.listReward[3]) && !On(vip.next));

            ItemManager.numSuper = 0;
            claim3.btnClaim.onClick.Invoke();
            // Two clicks, one payment: 4000 gold, 2 super items and CollectVip3 set to 2.
            claim3.btnClaim.onClick.Invoke();
            Assert.Equal((4000, 2, 2), (Gold, ItemManager.numSuper, Pref("CollectVip3")));
            Assert.True(claim3.txtClaim.text == Text("btn_done") && On(vip.next));

            // A level not reached pays nothing.
            claim5.btnClaim.onClick.Invoke();
            Assert.Equal((0, 4000, 0), (Pref("CollectVip5"), Gold, Crystals));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void VipPagesRunFromTheNextLevelUpToTwelveAndBack()
        {
            Set(GAMESTATE.VIP_POINT, 2);
            // Levels up to 2 are reached, and level 2's reward is already paid.
            PlayerPrefs.SetInt("CollectVip2", 2);
            Boot();
            VipController vip = Make<VipController>();
            Engine.Tick();
            // The first page shown is the level after the last one paid.
            Assert.Equal(3, vip.index);
            // Up to 20 clicks, stopping once the button hides. This bounds the loop if it never
            // hides.
            for (int i = 0; i < 20 && On(vip.next); i++)
            {
                vip.next.onClick.Invoke();
            }
            Assert.Equal(12, vip.index);
            Assert.True(On(vip._contentVip[12]) && !On(vip._contentVip[3]));
            for (int i = 0; i < 20 && On(vip.previous); i++)
            {
                vip.previous.onClick.Invoke();
            }
            // Going back stops at page 1.
            Assert.Equal(1, vip.index);

            // Points bought elsewhere show at once.
            Set(GAMESTATE.VIP_POINT, 4);
            // A single Tick refreshes the progress text from the stored points.
            Engine.Tick();
            Assert.StartsWith("4 / ", vip.txtProgress.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SubscriptionIsBoughtThroughBillingAndPaysDailyUntilExpiry()
        {
            Set(GAMESTATE.LEVEL, 10);
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            UiSubscription popup = Make<UiSubscription>(false);
            DialogGetVipPoint vipPoint = Make<DialogGetVipPoint>(false);
            UIRewardAll reward = Make<UIRewardAll>();
            // Three free-gift slots; 2.5 seconds let the subscription check pick the golden offer.
            Giftcontrol gift = Make<Giftcontrol>(true, 3);
            Engine.RunFor(2.5f);
            Assert.Equal(SubscriptionState.GoldenSubscription, ClientSubscriptionManager.showSubscription);
            Assert.True(On(gift.btnSubscription));

            gift.btnSubscription.onClick.Invoke();
            Engine.Tick();
            Assert.True(On(popup.Golden));
            popup.btnBuyGoldSub.onClick.Invoke();
            // Unpaid: the subscription flag stays 0 and no gold is paid.
            Assert.Equal((0, 0), (Pref("Golden_Subscription"), Gold));
            Assert.Equal(Text("msg_payment_fail"), dialog.txtMessage.text);

            FakeStore.MarkPaid("sub_gold_renewable");
            ItemManager.numPower = 0;
            gift.btnSubscription.onClick.Invoke();
            popup.btnBuyGoldSub.onClick.Invoke();
            // The paid buy sets the flag and pays 20000 + 3000 = 23000 gold plus one power item.
            // It also hides the offer button and shows +5 VIP points.
            Assert.Equal((1, 20000 + 3000, 1), (Pref("Golden_Subscription"), Gold, ItemManager.numPower));
            Assert.False(On(gift.btnSubscription));
            Assert.Equal("+5", vipPoint.txtVipPoint.text);

            // The same day pays no daily reward again; the next day pays it once.
            reward.isAllowShowSub = true;
            reward.ClickClaim();
            Assert.Equal(23000, Gold);
            // Backdating the last claim by a day makes the next claim due: 23000 + 3000 = 26000,
            // and a repeat pays nothing.
            Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("TimeGetGoldenSubscription", DateTime.Now.AddDays(-1));
            ClaimDailyRewards();
            Assert.Equal(26000, Gold);
            ClaimDailyRewards();
            Assert.Equal(26000, Gold);

            // After the expiry it stops and the subscription ends.
            Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("TimeGetGoldenSubscription", DateTime.Now.AddDays(-2));
            // The last claim is two days back, but the subscription ended yesterday, so nothing is
            // paid and the flag drops to 0.
            Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("GoldenSubscription", DateTime.Now.AddDays(-1));
            ClaimDailyRewards();
            Assert.Equal((26000, 0), (Gold, Pref("Golden_Subscription")));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SkinIsBoughtWithCrystalsOnlyWhenEnoughAndThenEquipped()
        {
            // Owns ship 4 and holds 100 crystals.
            Set(UpgradeWP.GetSpaceShipPrefsNew(4), 1);
            Set(GAMESTATE.CRYSTAl, 100);
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            UpgradeScreen();
            // Ship 4 with skin 1 on sale for 120. currentSpaceship is nulled after Fill.
            SkinController skins = Make<SkinController>(true, 4, c => { c.typeSpaceship = 4; c.sale = 1; c.priceSale = 120; c.currentSpaceship = null; });
            Engine.Tick();
            Assert.Equal(Text("title_inuse"), skins.txtBuy.text);

            skins.next.onClick.Invoke();
            // Skin 1 shows Get and the 120 price.
            Assert.Equal((Text("title_get"), "120"), (skins.txtBuy.text, skins.txtPrice.text));
            skins.btnBuy.onClick.Invoke();
            Assert.Equal(Text("msg_not_enough_crystal"), dialog.txtMessage.text);
            dialog.ClickClose();
            // The refusal leaves 100 crystals, and skin key "41" (ship 4, skin 1) unset.
            Assert.Equal((100, 0), (Crystals, Get(GAMESTATE.SKIN + "41")));

            // 100 + 50 = 150 crystals, added through the in-app path.
            Singleton<GoldInapp>.Instance.UpdateCrystal(50, CollectCrystal.Inapp);
            skins.btnBuy.onClick.Invoke();
            dialog.ClickOk();
            Assert.Empty(Engine.Errors);
            // 150 − 120 = 30 crystals. The skin is owned, active for ship 4 and selected.
            Assert.Equal((30, 1, 1, 1), (Crystals, Get(GAMESTATE.SKIN + "41"), Pref("SkinActive4"), ItemManager.indexSkinSpaceship4));
            Assert.Equal(Text("title_inuse"), skins.txtBuy.text);
            // Combat power is recomputed at once after equipping.
            Assert.Equal(new CombatPowerManager().CalculateTotalCP(), ItemManager.combatPower);

            // Skin 2 is not on sale: no buy button; back on skin 1 it is in use.
            skins.next.onClick.Invoke();
            Assert.False(On(skins.btnBuy));
            skins.back.onClick.Invoke();
            Assert.Equal(Text("title_inuse"), skins.txtBuy.text);
        }

        [Fact]
        public void UpgradeScreenStarsAndUnlockBadges()
        {
            Boot();
            UIUpgradeShip upgrade = UpgradeScreen();
            Engine.Tick();
            // Star counts read for each ship and skin via Stars: ship 4 has 2 with skin 0 and 4
            // with skin 2, and ship 9 has 5 with skin 1.
            Assert.Equal(2, Stars(upgrade, 4, 0));
            Assert.Equal(4, Stars(upgrade, 4, 2));
            Assert.Equal(5, Stars(upgrade, 9, 1));

            // Drone 2 is the first locked one: 20 tickets and 5000 gold buy it.
            Items.SetMiniShip(1);
            Items.SetTicketMiniship(20);
            Set(GAMESTATE.GOLD, 4999);
            upgrade.CheckNotiUnlockMini();
            // 4999 gold, one short of the 5000 the unlock badge needs.
            Assert.False(On(upgrade.notiUnlockMini[1]));
            Set(GAMESTATE.GOLD, 5000);
            upgrade.CheckNotiUnlockMini();
            Assert.True(On(upgrade.notiUnlockMini[1]) && On(upgrade.notiMiniTab));

            // A skin badge needs the ship, the crystals and a skin screen not yet opened.
            Set(GAMESTATE.CRYSTAl, 120);
            // 120 crystals, but ship 4 is not owned.
            Assert.False(upgrade.CheckNotiUnlockSkin(4));
            Set(UpgradeWP.GetSpaceShipPrefsNew(4), 1);
            Assert.True(upgrade.CheckNotiUnlockSkin(4));
            // Owning the ship and holding exactly 120 shows the badge; 119 does not.
            Set(GAMESTATE.CRYSTAl, 119);
            Assert.False(upgrade.CheckNotiUnlockSkin(4));
            Set(GAMESTATE.CRYSTAl, 120);
            // A skin screen already opened for ship 4 hides the badge.
            Items.SetClickSkin(4, 1);
            Assert.False(upgrade.CheckNotiUnlockSkin(4));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CombatPowerSumsShipsCardsDronesAndWings()
        {
            CombatPowerManager cp = new CombatPowerManager();
            // A new save totals 30000.
            Assert.Equal(30000, cp.CalculateTotalCP());

            Set(UpgradeWP.GetSpaceShipPrefsNew(1), 1);
            Set(GAMESTATE.POWER_UP_SHIP + "1", 5);
            // Ship 1 owned at power 5: 15000 + 15000 + (15000 + 9 × 10000) / 10 = 15000 + 15000 +
            // 10500 = 40500.
            Assert.Equal(15000 + 15000 + (15000 + 9 * 10000) / 10, cp.CalculateTotalCP());

            Set(GAMESTATE.CARD_DAMAGE, 2);
            Set(GAMESTATE.CARD_SHEILD_TIME, 1);
            Set(GAMESTATE.MINI_SHIP + "1", 1);
            Set(GAMESTATE.POWER_MINI_SHIP + "1", 12);
            Items.SetSuperWing(3, 1);
            // Two cards, drone 1 at power 12 and super wing 3 add 20000, 5000, 4000 and 15000 on
            // top of the 40500.
            Assert.Equal(40500 + 20000 + 5000 + 4000 + 15000, cp.CalculateTotalCP());

            // An owned skin raises the ship's base and adds its share.
            Set(GAMESTATE.SKIN + "11", 1);
            // With skin key "11" owned, the total is 42000 + 42000 + 13200 + 44000, and ship index
            // 0 alone is 42000 + 44000 = 86000.
            Assert.Equal(42000 + 42000 + 13200 + 44000, cp.CalculateTotalCP());
            Assert.Equal(42000 + 44000, cp.CalculateShipCP(0));
        }

        [Fact]
        public void GiftCodeAppliesItsRewards()
        {
            // The static list starts empty, so the assert sees only this award's entries. It is
            // cleared again at the end.
            HandleAward.ID_Set1.Clear();
            // The event coin key holds 5 before the award's 15 are added, giving 20.
            Set("coin" + GAMESTATE.nameEvent, 5);
            GAMESTATE.award = new Award
            {
                Set1 = "{\"coin\":5000,\"DanB\":20,\"SungLaser\":1,\"level\":7,\"Vip\":3,\"VipPoint\":6,\"Drone2\":4,\"eventCoin\":15}",
                Set2 = "{\"Data\":4}",
                Set3 = "{\"Data\":2}",
                Tit = "Welcome",
            };
            HandleAward award = Singleton<HandleAward>.Instance;

            // Level 7 marks campaign level 7 passed (3) and leaves level 8 at 0.
            award.OK_Start();

            // Level (every level up to it passed), VIP, the drone and event coins are saved at once.
            Assert.Equal((7, 7, 3, 0), (Get(GAMESTATE.LEVEL), Get(GAMESTATE.LEVEL_BOSS), Get(GAMESTATE.PASS_CAMPAIGN + 7), Get(GAMESTATE.PASS_CAMPAIGN + 8)));
            Assert.Equal((3, 6), (Get(GAMESTATE.VIP), Get(GAMESTATE.VIP_POINT)));
            Assert.Equal((0, 1, 20), (Get(GAMESTATE.MINI_SHIP + "1"), Get(GAMESTATE.MINI_SHIP + "2"), Get("coin" + GAMESTATE.nameEvent)));
            // The rest is listed to show (gold, crystals, ship 5) and paid on HandleSet1Final.
            Assert.Equal(new[] { (1, 5000), (3, 20), (12, 1) }, HandleAward.ID_Set1.Select(reward => (reward.id, reward.data)));
            Assert.Equal((4, 2, "Welcome"), (HandleAward.ID_Set2, HandleAward.ID_Set3, HandleAward.Tit));
            // Gold stays 0 until HandleSet1Final.
            Assert.Equal(0, Gold);

            // Pays the listed rewards: 5000 gold, 20 crystals and ship 5 owned.
            award.HandleSet1Final();
            Assert.Equal((5000, 20, 1), (Gold, Crystals, Get(UpgradeWP.GetSpaceShipPrefsNew(5))));
            HandleAward.ID_Set1.Clear();
        }

        [Fact]
        public void ShipRentalRunsUntilItsExpiryThenTheShipIsTakenBack()
        {
            // 60 crystals, enough for one rent at 50.
            Set(GAMESTATE.CRYSTAl, 60);
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            Rentmanager.instance.Handle_MiniRentPack(new Mini_RentPack { _reference = "RentShip5", index = 5 });
            // An offer for a ship not yet rented is flagged for showing.
            Assert.Equal(1, GAMESTATE._has_rentpack);
            // Ten ship slots, price 50, one hour of rent. Index 5 maps to slot 4.
            UIRentGun rent = Make<UIRentGun>(false, 10, r => { r.price = 50; r.timeRent = 3600; });
            rent.Show();
            Engine.Tick();
            Assert.True(On(rent.listShip[4]));

            rent.btnRent.onClick.Invoke();
            dialog.ClickOk();
            Engine.RunFor(1f);
            // 60 − 50 = 10 crystals. Ship 5's limit and power are raised, IS_RENT is set and the
            // rent timer runs.
            Assert.Equal((10, 3, 7, 2), (Crystals, Get(GAMESTATE.LIMIT_POWER + 5), Get(GAMESTATE.POWER_UP_SHIP + 5), Pref("IS_RENT")));
            Assert.True(Rentmanager._is_count_time);

            // A rented pack is not offered again, and a second rent needs the crystals.
            GAMESTATE._has_rentpack = 0;
            Rentmanager.instance.Handle_MiniRentPack(new Mini_RentPack { _reference = "RentShip5", index = 5 });
            // The ship already rented is not offered again.
            Assert.Equal(0, GAMESTATE._has_rentpack);
            rent.Show();
            rent.btnRent.onClick.Invoke();
            Assert.Equal(Text("msg_not_enough_crystal"), dialog.txtMessage.text);
            // 10 < 50, so the crystals stay at 10.
            Assert.Equal(10, Crystals);

            // The game starts again after the rental time has passed: the ship is taken back.
            Engine.Reset();
            // The rent is stamped as having ended a minute ago, and Boot then runs the start-up
            // checks afresh.
            Singleton<TimeFromToGoogle>.Instance.WriteTimeStamp("TimeForRent", DateTime.Now.AddMinutes(-1));
            Boot();
            Engine.RunFor(0.5f);
            Assert.Empty(Engine.Errors);
            // The flag, the raised power values and the rent mark are all cleared.
            Assert.Equal((0, 0, 0, 0), (Pref("IS_RENT"), Get(GAMESTATE.LIMIT_POWER + 5), Get(GAMESTATE.POWER_UP_SHIP + 5), Pref("RentShip5")));
            Assert.False(Rentmanager._is_count_time);
        }

        [Fact]
        public void LiveOpsOfferIsBoughtWithCrystalsOnce()
        {
            Set(GAMESTATE.CRYSTAl, 150);
            // Marks the offer's required ship as owned through its pref key.
            PlayerPrefs.SetInt("LiveOpsShip", 1);
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            LiveOps offer = new LiveOps { id = 2, price = 100, reference = "LiveOps2", referenceShip = "LiveOpsShip" };
            GAMESTATE.hasLiveOps = 0;
            Rentmanager.instance.HandleLiveOps(offer);
            // The offer qualifies and is flagged for showing.
            Assert.Equal(1, GAMESTATE.hasLiveOps);
            UILiveOps popup = Make<UILiveOps>(false, 1, p => p.listLiveOps = new[]
            {
                new FullLiveOps { _name = "Ship pack", _obj = new GameObject("pack1") },
                new FullLiveOps { _name = "Drone pack", _obj = new GameObject("pack2") },
            });
            popup.Show();
            Engine.Tick();
            // The popup shows the entry of offer id 2, the second in the list.
            Assert.Equal("Drone pack", popup.name.text);

            popup.BuyLiveOps();
            dialog.ClickOk();
            // 150 − 100 = 50 crystals, the offer is marked bought and the flag is cleared.
            Assert.Equal((50, 1, 0), (Crystals, Pref("LiveOps2"), GAMESTATE.hasLiveOps));
            Assert.Equal((false, Text("txt_success")), (On(popup), dialog.txtMessage.text));

            // Bought once: not offered again; an offer without its ship is not offered either.
            Rentmanager.instance.HandleLiveOps(offer);
            // Both are refused: offer 2 was already bought, and offer 1's ship key is unset.
            Rentmanager.instance.HandleLiveOps(new LiveOps { id = 1, price = 10, reference = "LiveOps1", referenceShip = "NoShip" });
            Assert.Equal(0, GAMESTATE.hasLiveOps);

            // Too few crystals: nothing is spent.
            popup.Show();
            popup.BuyLiveOps();
            Assert.Equal(Text("msg_not_enough_crystal"), dialog.txtMessage.text);
            dialog.ClickClose();
            // 50 < 100 crystals: nothing is spent.
            Assert.Equal(50, Crystals);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CrystalExchangeSpendsTheCrystalsItShows()
        {
            Set(GAMESTATE.CRYSTAl, 10);
            Set(UpgradeWP.GetSpaceShipPrefsNew(8), 1);
            Boot();
            DialogConfirm dialog = Make<DialogConfirm>(false);
            // Exchange slot 4, with an AudioSource for its click sound.
            ConvertCrystal exchange = Make<ConvertCrystal>(true, 1, c => { c.index = 4; c.sound.gameObject.AddComponent<AudioSource>(); });
            Assert.Equal("x10", exchange.txtCoutCrystal.text);

            // With the Pirate King owned, a click spends 4 at once: 10 to 6, with the label
            // following.
            exchange.OnMouseUpAsButton();
            Assert.Equal((6, "x6"), (Crystals, exchange.txtCoutCrystal.text));

            // Without the Pirate King the player confirms first.
            Set(UpgradeWP.GetSpaceShipPrefsNew(8), 0);
            // Without it, the click waits for OK; 6 to 2.
            exchange.OnMouseUpAsButton();
            Assert.Equal(6, Crystals);
            dialog.ClickOk();
            Assert.Equal((2, "x2"), (Crystals, exchange.txtCoutCrystal.text));

            // Too few crystals: nothing is spent, and OK opens the shop on its crystal tab.
            DialogInapp shop = Make<DialogInapp>(false);
            // 2 < 4, so the OK of the refusal opens the shop with the crystal group shown and the
            // coins group hidden.
            exchange.OnMouseUpAsButton();
            Assert.Equal(Text("msg_not_enough_crystal"), dialog.txtMessage.text);
            dialog.ClickOk();
            Engine.Tick();
            Assert.Equal(2, Crystals);
            Assert.True(On(shop) && On(shop.groupCrystal) && !On(shop.groupCoins));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FreeGoldLocksItsButtonOnceTheVideoEnds()
        {
            Boot();
            // A 600 cooldown keeps the button locked long after the half second the test waits.
            ItemManager.cooldown_FreeGold_Video = 600;
            DialogInapp shop = Make<DialogInapp>(true);
            Engine.RunFrames(3);
            Assert.True(shop.btnFreeGold.interactable);
            shop.ClickFreeGold();
            Engine.RunFor(0.5f);
            Assert.False(shop.btnFreeGold.interactable);
        }

        [Fact]
        public void FlagManagerFallsBackWithoutNetworkAndKeepsTheSavedCountry()
        {
            RegisterFlags();
            // With no saved country, the code falls back to "unknown" and saves it.
            FlagManager flags = TSingleton<FlagManager>.Instance;
            flags.LoadData();
            Engine.Tick();
            Assert.True(flags.GetIsReady());
            Assert.Equal(("unknown", "unknown"), (flags.GetMyContryCode(), PlayerPrefs.GetString("countryCode")));
            // Names and flags are looked up by country code.
            Assert.Equal(("Vietnam", "vn"), (flags.GetCountryNane("vn"), flags.GetCountryFlag("vn").name));

            // A saved country is used as it is, with its name and flag.
            Engine.Reset();
            RegisterFlags();
            // A saved code is used as it is, with its name and flag.
            PlayerPrefs.SetString("countryCode", "us");
            flags = TSingleton<FlagManager>.Instance;
            flags.LoadData();
            Engine.Tick();
            Assert.Equal(("us", "United States", "us"), (flags.GetMyContryCode(), flags.GetMyContryName(), flags.GetMyContryFlag().name));
            Assert.Empty(Engine.Errors);
        }

        // ---------- helpers ----------

        static int Gold => Get(GAMESTATE.GOLD);
        static int Crystals => Get(GAMESTATE.CRYSTAl);
        static ItemManager Items => Singleton<ItemManager>.Instance;
        /// <summary>
        /// Reads a value from the game's encoded store rather than PlayerPrefs.
        /// </summary>
        static int Get(string key) => DecodeData.Get(key);
        static void Set(string key, int value) => DecodeData.Set(key, value);
        static int Pref(string key) => PlayerPrefs.GetInt(key);
        /// <summary>
        /// Uses the object's own active flag, so a child under an inactive parent still counts as
        /// on.
        /// </summary>
        static bool On(Component component) => component.gameObject.activeSelf;
        static bool On(GameObject go) => go.activeSelf;
        static string Text(string key) => Localization.LocalizationManager.Instance.GetLocalizedValue(key);

        /// <summary>
        /// The Home controller and the popups it opens, kept together so tests can check which one
        /// shows.
        /// </summary>
        class HomeScreen
        {
            public HomeController controller;
            public UIDailyGiftNew gift;
            public UIRecommendPlay recommend;
            public UIBestSale bestSale;
        }

        /// <summary>A player of this level who last came on lastDay, at gift day dayReturn of a streak.</summary>
        static void ReturningPlayer(int level, DateTime lastDay, int dayReturn, int streak) =>
            ReturningPlayer(level, lastDay.DayOfYear, lastDay.Year, dayReturn, streak);

        /// <summary>
        /// The day and year of the last visit go to DayNew and YearNew. Play day 1 is the default,
        /// and tests override it afterwards.
        /// </summary>
        static void ReturningPlayer(int level, int dayNew, int yearNew, int dayReturn, int streak)
        {
            Set(GAMESTATE.LEVEL, level);
            PlayerPrefs.SetInt("ResetTimeFukUser2702", 1);
            PlayerPrefs.SetInt("DayNew", dayNew);
            PlayerPrefs.SetInt("YearNew", yearNew);
            PlayerPrefs.SetInt("DayReturn", dayReturn);
            PlayerPrefs.SetInt("AllDayReturn", streak);
            PlayerPrefs.SetInt("DayTotalPlay", 1);
        }

        /// <summary>The game starts, then Home holds its screen and popups and starts (visit visitsBefore + 1).</summary>
        static HomeScreen OpenHome(int visitsBefore = 0)
        {
            // The engine restart in some tests makes a second Boot necessary, so OpenHome always
            // boots first.
            Boot();
            // The visit count Home reads, so visitsBefore 1 makes this the second visit.
            ItemManager.countGoHome = visitsBefore;
            HomeScreen home = new HomeScreen();
            Make<UIRewardAll>();
            // 28 gift days, each day background given the Button and Animator it uses. The
            // recommendation gets 4 panels and the best sale 11 packs.
            home.gift = Make<UIDailyGiftNew>(false, 28);
            foreach (Image day in home.gift.listDayBg)
            {
                day.gameObject.AddComponent<Button>();
                day.gameObject.AddComponent<Animator>();
            }
            home.recommend = Make<UIRecommendPlay>(false, 4);
            home.bestSale = Make<UIBestSale>(false, 11);
            // The controller is made last, so the popups already exist when it wakes.
            home.controller = Make<HomeController>();
            // Three seconds of engine time let Home finish its start-up before the asserts.
            Engine.RunFor(3f);
            return home;
        }

        /// <summary>A new app run (old save converted): LoadStart makes the persistent objects, loads Home.</summary>
        static void Boot()
        {
            // Marks the old-save conversion as done and clears the per-session flags a previous
            // boot may have set.
            Set("FirsTimeConvertData", 1);
            ItemManager.isHome = false;
            ItemManager.isShowSaleSession = false;
            ItemManager.isBestSaleShowed = false;
            RegisterFlags();
            new GameObject("LoadStart").AddComponent<LoadStart>();
            Engine.Tick();
            // Waits up to 5 seconds of real time for the remote cooldown to read 600. The result
            // is not checked, so Boot continues either way.
            SpinWait.SpinUntil(() => TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.cooldown_Popup_Inapp) == 600,
                TimeSpan.FromSeconds(5));
            Engine.Tick();
        }

        /// <summary>The flags prefab of Resources: sprites named by country code.</summary>
        static void RegisterFlags()
        {
            GameObject flags = new GameObject("flags");
            // Kept inactive and marked DontDestroyOnLoad so it survives the scene loads of
            // booting.
            flags.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(flags);
            flags.AddComponent<Flags>().sprites = new[] { "vn", "us", "unknown" }.Select(code =>
            {
                Sprite sprite = Resources.Load<Sprite>(code);
                // Each sprite is named after its code, which is how flags are found and how the
                // tests check them.
                sprite.name = code;
                return sprite;
            }).ToArray();
            Resources.Register("flags", flags);
        }

        /// <summary>The reward panel of a new session, which pays the subscriptions' daily rewards on claim.</summary>
        static void ClaimDailyRewards() => Make<UIRewardAll>(true, 13, r => r.isAllowShowSub = true).ClickClaim();

        /// <summary>
        /// A VIP claim button for one level, with the Image it needs.
        /// </summary>
        static CollectVip Claim(int level) =>
            Make<CollectVip>(true, 1, c => { c.vipIndex = level; c.gameObject.AddComponent<Image>(); });

        static int Stars(UIUpgradeShip upgrade, int ship, int skin)
        {
            // Sets the public static skin index by name, updates the stars, then restores it to 0.
            // The count is taken from the sprites that UpdateStar set.
            typeof(ItemManager).GetField("indexSkinSpaceship" + ship).SetValue(null, skin);
            upgrade.UpdateStar(ship);
            typeof(ItemManager).GetField("indexSkinSpaceship" + ship).SetValue(null, 0);
            return upgrade.starMain.Count(star => star.sprite == upgrade.sprStarActive);
        }

        /// <summary>
        /// 400 draws collected into a set of the distinct packs offered.
        /// </summary>
        static HashSet<SalePackType> Draw(Func<SalePackType> draw) => Enumerable.Range(0, 400).Select(i => draw()).ToHashSet();

        /// <summary>The upgrade scene: the upgrade screen with its ship picker, drone buttons and tabs.</summary>
        static UIUpgradeShip UpgradeScreen()
        {
            // Ten of each list. Four names are given for ship 4's picker, two empty sprite slots
            // for each drone button and a Gradient child for each tab.
            return Make<UIUpgradeShip>(true, 10, u =>
            {
                u.iconPickUpgrade.nameShip4 = Enumerable.Repeat("txt_ship4", 4).ToArray();
                foreach (Button button in u.btnMiniShip)
                {
                    button.gameObject.AddComponent<ImageChange>().listSprite = new Sprite[2];
                }
                new GameObject("Gradient").AddComponent<Gradient>().transform.SetParent(u.tabMainShip.transform, false);
                new GameObject("Gradient").AddComponent<Gradient>().transform.SetParent(u.tabMiniShip.transform, false);
            });
        }

        /// <summary>A component whose serialized parts are filled as its prefab fills them (lists of `count`).</summary>
        static T Make<T>(bool active = true, int count = 13, Action<T> set = null) where T : Component
        {
            // The object stays inactive while the fields are filled and set runs, so the
            // component's Awake and OnEnable only run at activation, with its parts in place.
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            Fill(component, count, true);
            set?.Invoke(component);
            go.SetActive(active);
            return component;
        }

        static void Fill(Component target, int count, bool top)
        {
            // Walks the type and its base types as long as they belong to the game's assembly,
            // stopping at Unity's own base classes.
            for (Type t = target.GetType(); t.Assembly == typeof(HomeController).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                    object value = f.GetValue(target);
                    // Only fields Unity would serialize are filled: public ones or those marked
                    // [SerializeField].
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    // A single part is made when the field is null or holds a destroyed Unity
                    // object; the cast uses UnityEngine.Object's null test.
                    if (IsPart(type, top) && (value == null || !(UnityEngine.Object)value))
                    {
                        f.SetValue(target, Part(type, f.Name, target.transform, count));
                    }
                    else if (element != null && IsPart(element, top) && (value == null || ((ICollection)value).Count == 0))
                    {
                        Array parts = Array.CreateInstance(element, count);
                        for (int i = 0; i < count; i++)
                        {
                            parts.SetValue(Part(element, f.Name + i, target.transform, count), i);
                        }
                        // Arrays are set directly. Other collection types are built through a
                        // constructor that takes the array, such as List<T>.
                        f.SetValue(target, type.IsArray ? parts : Activator.CreateInstance(type, parts));
                    }
                }
            }
        }

        /// <summary>
        /// GameObjects, sprites and concrete components count as parts. Below the top level, only
        /// component types from the assembly that defines GameObject are made.
        /// </summary>
        static bool IsPart(Type type, bool top) => type == typeof(GameObject) || type == typeof(Sprite)
            || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (top || type.Assembly == typeof(GameObject).Assembly));

        /// <summary>
        /// Sprites are loaded by the field's name. Everything else lives on a new child of the
        /// host.
        /// </summary>
        static object Part(Type type, string name, Transform host, int count)
        {
            if (type == typeof(Sprite))
            {
                return Resources.Load<Sprite>(name);
            }
            GameObject go = new GameObject(name);
            go.transform.SetParent(host, false);
            if (type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type))
            {
                // For a Transform type, the new object's transform is returned.
                return type == typeof(GameObject) ? (object)go : go.transform;
            }
            if (type == typeof(Button))
            {
                // A Button gets an Image first, as its graphic.
                go.AddComponent<Image>();
            }
            Component part = go.AddComponent(type);
            if (type.Assembly == typeof(HomeController).Assembly)
            {
                // Game components are filled in turn, one level down, with top false.
                Fill(part, count, false);
            }
            return part;
        }
    }
}
