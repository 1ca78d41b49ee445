/*
 * Drives the clan screens end to end the way a player would: tests click buttons, step the engine
 * with Engine.Tick, RunFrames and RunUntil, and check the screen text, the gold held in DecodeData
 * and the records read back through GameApi. Two players share one device by rewriting
 * GAMESTATE.user_id and name with SwitchPlayer. OpenClanHome copies that identity into PlayerPrefs
 * and enters through Home's clan button. ClanHomeAfterLoad then waits for the previous scene's
 * object to be destroyed and builds a ClanHomeManager with the rows and panels its scene would
 * hold. PutClan seeds a two-member clan for the tests that skip founding.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace Game.Tests
{
    /// <summary>The clan screens over the clan server stand-in, with two players taking turns on one device.</summary>
    public partial class GameServerTests
    {
        /// <summary>
        /// The whole life of one clan in a single test. Ace founds Falcons with a 500 join fee. Bo
        /// is refused at first, then joins once he holds 800 gold and is accepted. He donates,
        /// claims points, buys in the clan shop and finally leaves.
        /// </summary>
        [Fact]
        public void ClanIsFoundedJoinedGivenGoldShoppedInAndLeft()
        {
            ClanHomeManager home = OpenClanHome();
            Assert.True(home.noClan.activeSelf);
            home.ShowCreatClan();
            Engine.Tick();
            home.popupCreatClan.inputName.text = "Falcons";
            home.popupCreatClan.inputFee.text = "500";
            // Creating a clan reloads the clan home scene, so the old home object serves as the
            // marker that ClanHomeAfterLoad waits to see destroyed.
            home.popupCreatClan.btnCreate.onClick.Invoke();
            home = ClanHomeAfterLoad(home.gameObject);
            Assert.True(home.myClan.activeSelf);
            Assert.Equal("Falcons", home.clanName.text);
            // The founder alone: 1 member out of a cap of 30.
            Assert.Equal("1/30", home.memberInfor.text);

            // A second player finds the clan and asks to join; the fee is beyond the gold held at first.
            SwitchPlayer("p2", "Bo");
            home = OpenClanHome();
            home.btnMainSearch.onClick.Invoke();
            home.nameSearch.text = "fal";
            home.btnSearch.onClick.Invoke();
            // The search result row is filled through the server call, so the test waits up to 2
            // seconds of engine time instead of a single frame.
            Assert.True(Engine.RunUntil(() => home.ListClanSearch.rows[0].txtName.text == "Falcons", 2f));
            Assert.True(home.ListClanSearch.rows[0].root.activeSelf);
            home.ListClanSearch.rows[0].btnShow.onClick.Invoke();
            ShowClanDetailInfor page = home.popupTopMemberOtherClan;
            Assert.True(Engine.RunUntil(() => page.gameObject.activeSelf, 2f));
            Engine.Tick();
            page.btnJoin.onClick.Invoke();
            Engine.RunFrames(3);
            // The refusal shows only the not-enough-gold dialog, and no join request reaches the
            // server.
            Assert.Equal(Text(LocalizationKey.msg_not_enough_gold), DialogConfirm.Instance.txtMessage.text);
            Assert.Empty(GameApi.All("joinReq"));
            DecodeData.Set(GAMESTATE.GOLD, 800);
            page.btnJoin.onClick.Invoke();
            // 800 gold minus the 500 fee leaves 300. The wait ends only when both the request
            // record and the deduction are in place.
            Assert.True(Engine.RunUntil(() => GameApi.All("joinReq").Count == 1 && DecodeData.Get(GAMESTATE.GOLD, 0) == 300, 2f));

            // Back as the leader, whose join-request list holds the single row placed by
            // ClanHomeAfterLoad.
            SwitchPlayer("p1", "Ace");
            home = OpenClanHome();
            home.btnShowListAskJoinClan.onClick.Invoke();
            ShowRequestJoinClan request = home.popupListAskJoinClan.listReq[0];
            Assert.True(Engine.RunUntil(() => request.gameObject.activeSelf, 2f));
            Assert.Equal("Bo", request.name.text);
            Engine.Tick();
            request.btnAccept.onClick.Invoke();
            // Accepting hides the request row once the server has answered.
            Assert.True(Engine.RunUntil(() => !request.gameObject.activeSelf, 2f));

            // The new member donates, signs in and spends clan gold in the clan shop.
            SwitchPlayer("p2", "Bo");
            home = OpenClanHome();
            // "2/30" confirms that Bo's acceptance reached the server.
            Assert.Equal("2/30", home.memberInfor.text);
            home.btnDonate.onClick.Invoke();
            Engine.Tick();
            home.popupDonate.inputGold.text = "200";
            home.popupDonate.btnDonate.onClick.Invoke();
            // A 200 donation out of 300 gold: the clan gold shows 200 and Bo keeps 100.
            Assert.True(Engine.RunUntil(() => home.clanGoldInfor.text == "200", 2f));
            Assert.Equal("Success", DialogConfirm.Instance.txtMessage.text);
            Assert.Equal(100, DecodeData.Get(GAMESTATE.GOLD, 0));
            // After the reward claim the clan point reads 100, while Bo's own point reads 200 both
            // on screen and in his member record.
            home.btnRewardClan.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => home.clanPointInfor.text == "100", 2f));
            Assert.Equal("200", home.myClanPoint.text);
            Assert.Equal(200, Number("member", "p2", "point"));

            home.btnShopClan.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => home.popupShop.gameObject.activeSelf, 2f));
            // The shop item is placed by hand, priced at 150 and holding the Gold500 pack, then
            // put under the shop popup.
            ExchangeIteClan item = Place<ExchangeIteClan>(e => { e.price = 150; e.typePack = ClanMarket.Gold500; });
            item.transform.SetParent(home.popupShop.transform);
            Buy(item);
            // The first buy takes 150 of the member's 200 clan gold, leaving 50, and raises
            // personal gold from 100 to 600.
            Assert.True(Engine.RunUntil(() => home.clanGoldMarket.text == "50", 2f));
            Assert.Equal(600, DecodeData.Get(GAMESTATE.GOLD, 0));
            // The second buy would need 150 with only 50 left. It is refused, and both counters
            // stay as they were.
            Buy(item);
            Engine.RunFrames(3);
            Assert.Equal("Not enough gold", DialogConfirm.Instance.txtMessage.text);
            Assert.Equal(50, Number("member", "p2", "gold"));
            Assert.Equal(600, DecodeData.Get(GAMESTATE.GOLD, 0));

            // Leaving clears Bo's clanId and drops the clan's memberCount back to 1.
            home.btnLeaveClan.onClick.Invoke();
            DialogConfirm.Instance.btnOk.onClick.Invoke();
            home = ClanHomeAfterLoad(home.gameObject);
            Assert.True(home.noClan.activeSelf);
            Assert.Equal(0, Number("member", "p2", "clanId"));
            Assert.Equal(1, Number("clan", "1", "memberCount"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Picks avatar (2, 0), then turns the picker with Next before Select. The clan record must
        /// still hold the pair picked first, not the one shown after turning.
        /// </summary>
        [Fact]
        public void AnAvatarPickedBeforeThePickerIsTurnedIsTheOneTheClanGets()
        {
            ClanHomeManager home = OpenClanHome();
            home.ShowCreatClan();
            Engine.Tick();
            home.popupCreatClan.inputName.text = "Falcons";
            PopupChooseAvatar chooser = home.PopupChooseAvatar;
            // Links the chooser to this creation popup, so Select reports back to the popup whose
            // Create button follows.
            chooser.creatClan = home.popupCreatClan;
            home.popupCreatClan.btnAvatar.onClick.Invoke();
            chooser.ActionChooseAvatar(2, 0);
            chooser.Next();
            chooser.Select();
            home.popupCreatClan.btnCreate.onClick.Invoke();
            ClanHomeAfterLoad(home.gameObject);
            // The first clan on an empty server is stored under id "1".
            Map clan = GameApi.Get("clan", "1");
            Assert.Equal((2, 0), (System.Convert.ToInt32(clan["avatar"]), System.Convert.ToInt32(clan["avatarVip"])));
        }

        /// <summary>
        /// With 300 gold, a donation of 500 is refused. A donation of 300 fills the daily counter
        /// to 100/100, and after that the Donate button no longer opens the popup.
        /// </summary>
        [Fact]
        public void ClanRefusesADonationBeyondTheGoldHeldAndASecondOneADay()
        {
            PutClan();
            DecodeData.Set(GAMESTATE.GOLD, 300);
            ClanHomeManager home = OpenClanHome();
            Assert.Equal("0/100", home.donateCP.text);
            home.btnDonate.onClick.Invoke();
            Engine.Tick();
            home.popupDonate.inputGold.text = "500";
            home.popupDonate.btnDonate.onClick.Invoke();
            Engine.RunFrames(3);
            Assert.Equal(Text(LocalizationKey.msg_not_enough_gold), DialogConfirm.Instance.txtMessage.text);
            // The refused donation leaves the clan gold at 0.
            Assert.Equal(0, Number("clan", "1", "clanGold"));

            home.popupDonate.inputGold.text = "300";
            home.popupDonate.btnDonate.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => home.donateCP.text == "100/100", 2f));
            Assert.Equal(300, Number("clan", "1", "clanGold"));
            Assert.Equal(0, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.False(home.popupDonate.gameObject.activeSelf);
            home.btnDonate.onClick.Invoke();
            Engine.Tick();
            Assert.False(home.popupDonate.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The leader cannot leave while another member remains. The refusal dialog hides OK, so
        /// there is nothing to confirm.
        /// </summary>
        [Fact]
        public void ClanLeaderLeavesOnlyWhenAloneAndThenTheClanIsGone()
        {
            PutClan();
            ClanHomeManager home = OpenClanHome();
            home.btnLeaveClan.onClick.Invoke();
            Assert.Equal("Hand over leadership before leaving the clan", DialogConfirm.Instance.txtMessage.text);
            Assert.False(DialogConfirm.Instance.btnOk.gameObject.activeSelf);

            // The leader sees the kick button on the other member's row only, and kicks Bo.
            home.btnLeaderBoard.onClick.Invoke();
            // These are the two member rows that ClanHomeAfterLoad placed, so index 0 is Ace and
            // index 1 is Bo.
            List<ShowMemberInfor> rows = home.popupTopMember.listMember.listMember;
            Assert.True(Engine.RunUntil(() => rows[1].gameObject.activeSelf, 2f));
            Engine.Tick();
            Assert.Equal(new[] { "Ace", "Bo" }, rows.Select(r => r.name.text));
            // The leader's own row offers no kick button.
            Assert.False(rows[0].kich.gameObject.activeSelf);
            rows[1].kich.onClick.Invoke();
            DialogConfirm.Instance.btnOk.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => !rows[1].gameObject.activeSelf, 2f));
            Assert.Equal(0, Number("member", "p2", "clanId"));

            // Now alone, the leader can leave, and the clan record is removed from the server.
            home.btnLeaveClan.onClick.Invoke();
            DialogConfirm.Instance.btnOk.onClick.Invoke();
            home = ClanHomeAfterLoad(home.gameObject);
            Assert.True(home.noClan.activeSelf);
            Assert.Null(GameApi.Get("clan", "1"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Seeds a boss with two parts of 5000 HP and 2 free turns, plus an earlier hit by Bo of
        /// 3000 on part 0. The scene therefore opens with HP 2000 and 5000.
        /// </summary>
        [Fact]
        public void ClanBossIsJoinedFoughtAndRanked()
        {
            PutClan();
            GameApi.Put("clanBoss", "1", new Map { { "bossId", 1 }, { "clanId", 1 }, { "startHp", new List<object> { 5000L, 5000L } }, { "freeTurn", 2 } });
            GameApi.Put("clanBossDamage", "earlier", new Map { { "userId", "p2" }, { "name", "Bo" }, { "bossId", 1 }, { "damage", new List<object> { 3000L, 0L } } });
            ClanHomeManager home = OpenClanHome();
            home.btnBossClan.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "ClanBoss", 2f));
            Assert.Equal(2, GAMESTATE.freeTurn);
            Assert.Equal(new long[] { 2000, 5000 }, GAMESTATE.clanBoss.currHp);

            // The request is made from an object named ClanBoss. Fight then places the play
            // scene's boss with the damage each part took this round.
            var bossScene = new GameObject("ClanBoss");
            bossScene.AddComponent<JoinClanBoss>().Request();
            Fight(1200, 800);
            UiWinClanBoss win = Place<UiWinClanBoss>();
            Engine.RunFrames(3);
            // The win screen totals 1200 + 800 = 2000 and shows it with a thousands separator.
            Assert.Equal("2,000", win.txtTotalDame.text);
            win.Home.onClick.Invoke();
            // Going Home spends one free turn, 2 to 1. Afterwards HP is 2000 − 1200 = 800 and 5000
            // − 800 = 4200, and the score is 2000.
            Assert.True(Engine.RunUntil(() => GAMESTATE.freeTurn == 1, 2f));
            Engine.RunFrames(5);
            Assert.Equal(new long[] { 800, 4200 }, GAMESTATE.clanBoss.currHp);
            Assert.Equal(2000, GAMESTATE.mScore);

            // A second, losing fight does 500 to part 0 and nothing to part 1.
            Fight(500, 0);
            UiLoseClanBoss lose = Place<UiLoseClanBoss>();
            Engine.RunFrames(3);
            Assert.Equal("500", lose.txtTotalDame.text);
            // The top board gets three inactive rows; ReadTopClanBoss fills them and shows the
            // board.
            UiTopClanBoss top = Place<UiTopClanBoss>(t => t.listUser.AddRange(Enumerable.Range(0, 3).Select(i => Place<TopClanBoss>(null, false))), false);
            new GameObject("ClanBoss").AddComponent<ReadTopClanBoss>().Request(top.Show, error => { });
            Assert.True(Engine.RunUntil(() => top.gameObject.activeSelf, 2f));
            // Bo ranks first with 3000 and Ace second with 2000 + 500 = 2500. The third row stays
            // hidden because only two players dealt damage.
            Assert.Equal(new[] { "Bo", "Ace" }, top.listUser.Take(2).Select(r => r.txtName.text));
            Assert.Equal(new[] { "3,000", "2,500" }, top.listUser.Take(2).Select(r => r.txtScore.text));
            Assert.False(top.listUser[2].gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>The end of a clan boss fight: the play scene's boss with the damage each part took.</summary>
        static void Fight(params float[] damage)
        {
            // The game manager is disabled so its own update logic does not run; only its boss
            // controller is read.
            GameManager game = Place<GameManager>(g => g.enabled = false);
            game.clanBossController.childModules = damage.Select(d =>
            {
                // One module per damage value, in order, so damage[i] is what boss part i took.
                MGBaseModule part = Idle<MGBaseModule>();
                part.damageTaken = d;
                return part;
            }).ToArray();
        }

        /// <summary>The clan Falcons on the server, led by Ace (p1) with Bo (p2) in it.</summary>
        static void PutClan()
        {
            // memberCount 2 matches the two member records below, and both are in clan 1.
            GameApi.Put("clan", "1", new Map { { "clanId", 1 }, { "name", "Falcons" }, { "leaderId", "p1" }, { "leaderName", "Ace" }, { "memberCount", 2 }, { "maxSize", 30 }, { "clanGold", 0L }, { "clanPoint", 0L } });
            GameApi.Put("member", "p1", new Map { { "userId", "p1" }, { "name", "Ace" }, { "clanId", 1 }, { "point", 0L }, { "gold", 0L } });
            GameApi.Put("member", "p2", new Map { { "userId", "p2" }, { "name", "Bo" }, { "clanId", 1 }, { "point", 0L }, { "gold", 0L } });
        }

        /// <summary>
        /// Opens the clan home with Home's clan button, as a named player of level 25: the member is
        /// read, then the scene loads.
        /// </summary>
        ClanHomeManager OpenClanHome()
        {
            // A plain object of the current scene, whose destruction by the scene load tells
            // ClanHomeAfterLoad that the load happened.
            var marker = new GameObject("scene before");
            DecodeData.Set(GAMESTATE.LEVEL, 25);
            // The identity is copied from GAMESTATE at each opening, so SwitchPlayer takes effect
            // here.
            PlayerPrefs.SetString("currentID", GAMESTATE.user_id);
            PlayerPrefs.SetString("NameUser", GAMESTATE.name);
            Place<HomeController>(null, false).ClickClan();
            return ClanHomeAfterLoad(marker);
        }

        /// <summary>The clan home of the scene loaded once the object of the scene before is gone.</summary>
        ClanHomeManager ClanHomeAfterLoad(GameObject before)
        {
            // The assertion fails if the old scene's object survives 2 seconds of engine time.
            Assert.True(Engine.RunUntil(() => before == null, 2f));
            Assert.Equal("ClanHome", SceneManager.GetActiveScene().name);
            // Builds the parts the clan scene holds: three main panels with the clan panel first,
            // three tab images, one search row, one join-request row and two member rows.
            ClanHomeManager home = Place<ClanHomeManager>(c =>
            {
                c.listObjectMain = new List<GameObject> { c.myClan, new GameObject("search"), new GameObject("clans") };
                c.listBtnMain = Enumerable.Range(0, 3).Select(i => (Image)Part(typeof(Image), c.transform)).ToList();
                c.avatarClanInfor.gameObject.AddComponent<_2dxFX_Shiny_Reflect>();
                c.btnRewardClan.transform.SetParent(new GameObject("reward").transform);
                c.btnRewardClan.gameObject.AddComponent<Animator>();
                c.ListClanSearch.rows.Add(new HandleListClanInfor.ClanRow
                {
                    root = new GameObject("row"), avatar = (Image)Part(typeof(Image), null), txtName = (Text)Part(typeof(Text), null),
                    txtMember = (Text)Part(typeof(Text), null), txtPoint = (Text)Part(typeof(Text), null), txtFee = (Text)Part(typeof(Text), null),
                    btnShow = (Button)Part(typeof(Button), null),
                });
                ShowRequestJoinClan row = Place<ShowRequestJoinClan>(null, false);
                row.transform.SetParent(c.popupListAskJoinClan.transform);
                c.popupListAskJoinClan.listReq.Add(row);
                // Two member rows, enough for a leader and one member.
                for (int i = 0; i < 2; i++)
                {
                    ShowMemberInfor member = Place<ShowMemberInfor>(m => m.avatar.gameObject.AddComponent<Button>(), false);
                    member.transform.SetParent(c.popupTopMember.transform);
                    c.popupTopMember.listMember.listMember.Add(member);
                }
            });
            // Three frames let the new home start and apply what it read.
            Engine.RunFrames(3);
            return home;
        }

        /// <summary>
        /// Changes only GAMESTATE; PlayerPrefs follow at the next OpenClanHome.
        /// </summary>
        static void SwitchPlayer(string id, string name)
        {
            GAMESTATE.user_id = id;
            GAMESTATE.name = name;
        }

        /// <summary>
        /// Confirms the purchase dialog at once; callers then wait for the result.
        /// </summary>
        static void Buy(ExchangeIteClan item)
        {
            item.btnBuy.onClick.Invoke();
            DialogConfirm.Instance.btnOk.onClick.Invoke();
        }
    }
}
