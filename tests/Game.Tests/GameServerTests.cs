/*
 * Drives the game's own screens and request behaviours against the in-process GameApi server, then
 * asserts on what they show and what the server stores. Each test seeds records with GameApi.Put
 * and boots the game through LoadStart or a request behaviour. It places screens with Place, which
 * builds a disabled object, fills its serialized fields through Wire and Part, runs a set-up and
 * only then activates it, so Awake sees the wired fields. Engine.Tick, RunFrames, RunFor and
 * RunUntil advance frames so that coroutines and server replies land before the asserts. Number
 * reads back a numeric field of a stored record, to check what the client posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace Game.Tests
{
    /// <summary>
    /// The game-server client: the game's screens and request behaviours post MessagePack to the
    /// in-process server stand-in and show what it answers.
    /// </summary>
    public partial class GameServerTests : Fresh
    {
        /// <summary>
        /// The base constructor has already restored the game's statics and cleared PlayerPrefs.
        /// This constructor then makes the player the signed-in user p1 with empty clan objects, so
        /// request behaviours have an id to send and the boss damage counters start from zero.
        /// </summary>
        public GameServerTests()
        {
            GAMESTATE.user_id = "p1";
            GAMESTATE.name = "Ace";
            GAMESTATE.isFirstTimeStart = false;
            GAMESTATE.isMaxTurnInBossWorld = false;
            GAMESTATE.memberInfo = new Clan.MemberInfo();
            GAMESTATE.clanInfo = new Clan.ClanInfo();
            // The damage counters are statics that the boss screens read and add to, so each test
            // starts them at zero.
            ItemManager.vip = 0;
            ItemManager.totalDameInTurn = 0;
            ItemManager.totalDameBossWorld = 0;
            // The confirm dialog is placed inactive and kept across scene loads, so tests that
            // change scene can still read the dialog after the load.
            Place<WaitScene>();
            UnityEngine.Object.DontDestroyOnLoad(Place<DialogConfirm>(null, false).gameObject);
            // Reading both singletons makes them exist before any screen is placed; the Tick then
            // lets the new objects run their first frame.
            Assert.NotNull(Singleton<SoundManager>.Instance);
            Assert.NotNull(TSingleton<Localization.LocalizationManager>.Instance);
            Engine.Tick();
        }

        /// <summary>
        /// Trace: the boss starts at 100000 HP and p2 has dealt 20000, so the read gives 80000 HP
        /// and one user. A win of 15000 and a loss of 10000 both post to p1's record, making 25000.
        /// After Home the screen shows 100000 - 20000 - 25000 = 55000.
        /// </summary>
        [Fact]
        public void WorldBossIsReadJoinedFoughtAndRanked()
        {
            // Records are keyed by table and key; a worldBossUser key joins the boss id and the
            // user id, so 7/p2 is p2's damage against boss 7 and 7/p1 is the player's.
            GameApi.Put("worldBoss", "7", new Map { { "id", 7 }, { "bossType", 0 }, { "startHp", 100000L } });
            GameApi.Put("worldBossUser", "7/p2", new Map { { "id", "p2" }, { "name", "Bo" }, { "bossId", 7 }, { "total", 20000L } });
            // Three stored turns: PlayBossWorld spends one, which the assert of 2 after it checks,
            // and a second play brings the screen's count down to 1.
            PlayerPrefs.SetInt("TotalTurnPlayBossMode", 3);

            ReadBoss();
            Assert.True(GAMESTATE.isBossWorldGoing);
            Assert.Equal(80000, GAMESTATE.bossWorld.currHp);
            Assert.Equal(1, GAMESTATE.bossWorld.userCount);
            GameManagerBossWord screen = BossScreen();
            // The HP text is the current and the starting HP, each with thousands separators,
            // joined by a slash.
            Assert.Equal("80,000/100,000", screen.txtHpBoss.text);
            Assert.Equal("3", screen.totalTurn.text);
            Assert.True(screen.play.activeSelf);

            screen.PlayBossWorld();
            Engine.Tick();
            Assert.Equal("BossWorldPlay", SceneManager.GetActiveScene().name);
            Assert.Equal(2, PlayerPrefs.GetInt("TotalTurnPlayBossMode"));

            // The turn's damage is set before the win screen is placed; the screen shows it after
            // its first frame and the server's total for p1 holds it.
            ItemManager.totalDameInTurn = 15000;
            UiWinBossWorld win = Place<UiWinBossWorld>();
            Engine.Tick();
            Assert.Equal("15,000", win.txtTotalDame.text);
            Assert.Equal(15000, Number("worldBossUser", "7/p1", "total"));

            screen.PlayBossWorld();
            Engine.Tick();
            // A lost turn still posts its damage: the server adds it to p1's total (15000 + 10000
            // = 25000), and the same sum is stored in PlayerPrefs under the key the game reads.
            ItemManager.totalDameInTurn = 10000;
            UiLoseBossWorld lose = Place<UiLoseBossWorld>();
            Engine.Tick();
            Assert.Equal(25000, Number("worldBossUser", "7/p1", "total"));
            Assert.Equal(25000f, PlayerPrefs.GetFloat("DamgeInBosWolrd"));

            lose.Home.onClick.Invoke();
            // Home loads the boss scene over later frames, so the test runs the engine until the
            // scene is active, for at most two seconds.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "BossWorldLoopy", 2f));
            screen = BossScreen();
            Assert.Equal("55,000/100,000", screen.txtHpBoss.text);
            Assert.Equal("1", screen.totalTurn.text);
            // The leaderboard popup gets three row slots before it wakes. With two players on the
            // server, the third row stays hidden, and p1 at 25000 is listed above p2 at 20000, so
            // the player's own rank is 1.
            UiLeadeboardEndLess top = Place<UiLeadeboardEndLess>(t => Fill(t.rows, t.txtNames, t.txtScores, 3), false);
            screen.ShowLeadBoard();
            Assert.True(Engine.RunUntil(() => top.gameObject.activeSelf, 2f));
            Assert.Equal(new[] { "Ace", "Bo" }, top.txtNames.Take(2).Select(t => t.text));
            Assert.Equal("25,000", top.txtScores[0].text);
            Assert.False(top.rows[2].activeSelf);
            Assert.Equal("1", top.txtMyRank.text);

            // Offline, Home leaves the boss world for Home, after the interstitial that the remote
            // config lets show.
            Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(new Map { { "is_accept_spam_show_inter", 1 }, { "spam_inter_rate", 100 } });
            // The time of the last interstitial is stored an hour back as DateTime.ToBinary text,
            // and the campaign level is set to 6, before the device goes offline.
            PlayerPrefs.SetString("TimeSpamInter", DateTime.Now.AddHours(-1).ToBinary().ToString());
            DecodeData.Set(GAMESTATE.LEVEL, 6);
            // Reachability is a static that the base class does not reset; the finally sets it
            // back even when an assert inside fails, so later tests are not left offline.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                lose = Place<UiLoseBossWorld>();
                Engine.Tick();
                lose.Home.onClick.Invoke();
                // A fixed second of engine time lets the interstitial and the scene change run,
                // instead of waiting on a condition.
                Engine.RunFor(1f);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Trace: with no turns and the refill time a minute past, two frames credit one turn and
        /// restart the wait; the countdown's minute part then reads timeWaitForOneTurn - 2. With
        /// isFirstTimeStart set and the time five minutes back, the count reads 2, the flag is
        /// cleared, and the minutes read timeWaitForOneTurn - 6.
        /// </summary>
        [Fact]
        public void WorldBossTurnsRefillOnTheirTimerAndPaidPlayCostsGold()
        {
            GameApi.Put("worldBoss", "7", new Map { { "id", 7 }, { "bossType", 0 }, { "startHp", 100000L } });
            ReadBoss();
            PlayerPrefs.SetInt("TotalTurnPlayBossMode", 0);
            // IntervalTime is stored as DateTime.ToBinary text; a time in the past means the next
            // turn is due.
            PlayerPrefs.SetString("IntervalTime", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
            GameManagerBossWord screen = BossScreen();
            Engine.RunFrames(2);
            Assert.Equal(1, PlayerPrefs.GetInt("TotalTurnPlayBossMode"));
            Assert.Equal("1", screen.totalTurn.text);
            Assert.True(screen.play.activeSelf);
            // Only the text before the first ':' is parsed, so the seconds of the countdown do not
            // affect the check.
            Assert.Equal(GAMESTATE.timeWaitForOneTurn - 2, int.Parse(screen.Time.text.Split(':')[0]));

            // Back after a while away, the turns due since are credited at once.
            GAMESTATE.isFirstTimeStart = true;
            PlayerPrefs.SetString("IntervalTime", DateTime.Now.AddMinutes(-5).ToBinary().ToString());
            screen = BossScreen();
            Engine.RunFrames(2);
            Assert.Equal("2", screen.totalTurn.text);
            Assert.False(GAMESTATE.isFirstTimeStart);
            Assert.Equal(GAMESTATE.timeWaitForOneTurn - 6, int.Parse(screen.Time.text.Split(':')[0]));

            // No turn left: only the paid play shows, and without the gold it is refused.
            PlayerPrefs.SetInt("TotalTurnPlayBossMode", 0);
            // A refill time 10.5 minutes ahead keeps the turn count at zero for the rest of the
            // test.
            PlayerPrefs.SetString("IntervalTime", DateTime.Now.AddMinutes(10.5).ToBinary().ToString());
            screen = BossScreen();
            Engine.Tick();
            Assert.False(screen.play.activeSelf);
            Assert.True(screen.playNow.gameObject.activeSelf);
            // A paid play costs 10000 gold. With no gold it opens the confirm dialog and the scene
            // stays BossWorldLoopy; with 25000 it takes 10000, leaving 15000, and loads
            // BossWorldPlay.
            Assert.Equal("10,000", screen.txtPricePlayNow.text);
            screen.PlayNow();
            Engine.Tick();
            Assert.True(DialogConfirm.Instance.gameObject.activeSelf);
            Assert.Equal("BossWorldLoopy", SceneManager.GetActiveScene().name);

            DecodeData.Set(GAMESTATE.GOLD, 25000);
            screen.PlayNow();
            Engine.Tick();
            Assert.Equal(15000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.Equal("BossWorldPlay", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// 12000 damage passes the 10000 target only. The first ClaimReward pays 3000 gold and the
        /// second pays nothing more, so gold stays 3000 and the claim button hides. The bar's 0.2
        /// matches the 2000 damage past 10000 over the 10000 gap up to 20000.
        /// </summary>
        [Fact]
        public void WorldBossDamageRewardsAreClaimedTierByTierAndADeadBossOffersNoPlay()
        {
            GameApi.Put("worldBoss", "7", new Map { { "id", 7 }, { "bossType", 0 }, { "startHp", 100000L } });
            ReadBoss();
            ItemManager.totalDameBossWorld = 12000;
            GameManagerBossWord screen = BossScreen();
            Assert.True(screen.claim.gameObject.activeSelf);
            screen.ClaimReward();
            screen.ClaimReward();
            Assert.Equal(3000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.False(screen.claim.gameObject.activeSelf);
            Assert.Equal(new[] { "10,000", "20,000", "+3,000" }, new[] { screen.txtCurentTarget.text, screen.txtNextTarget.text, screen.txtValueAward.text });
            Assert.Equal(0.2f, screen.frameReward.fillAmount, 3);

            // Putting the same key again replaces the boss record, now marked dead. The reread
            // clears isBossWorldGoing, and the screen offers neither free nor paid play and shows
            // the HP as 0/100000 without separators.
            GameApi.Put("worldBoss", "7", new Map { { "id", 7 }, { "bossType", 0 }, { "startHp", 100000L }, { "dead", true } });
            bool read = false;
            // The read answers asynchronously: its success callback sets the flag the test waits
            // on. The error callback is empty, so a failed read shows up as the wait timing out.
            DungRequestBehaviour.mReadDataBossWorld.RequestDataBoss(ok => read = ok, error => { });
            Assert.True(Engine.RunUntil(() => read, 2f));
            Assert.False(GAMESTATE.isBossWorldGoing);
            screen = BossScreen();
            Assert.True(screen.comingSoon.activeSelf);
            Assert.False(screen.play.activeSelf);
            Assert.False(screen.playNow.gameObject.activeSelf);
            Assert.Equal("0/100000", screen.txtHpBoss.text);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// With the start an hour ahead, the button shows a countdown and a press opens nothing.
        /// Once the start is past, a press without a Facebook login opens the login popup. After
        /// login, level 3 gets the pass-campaign message with 3, and level 4 loads the Event scene.
        /// </summary>
        [Fact]
        public void EventButtonWaitsForTheStartThenAsksForALoginAndLevelFour()
        {
            // now is Unix time in milliseconds, the unit of the event record's start, end and
            // close fields.
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds, hour = 3600000;
            GameApi.Put("event", "Halloween", new Map { { "name", "Halloween" }, { "start", now + hour }, { "end", now + 48 * hour }, { "close", now + 72 * hour } });
            new GameObject("LoadStart").AddComponent<LoadStart>();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Home", 2f));
            EventController home = Place<EventController>();
            PopupLoginFB login = Place<PopupLoginFB>(null, false);
            Engine.RunFrames(3);
            Assert.True(home.btnEvent.gameObject.activeSelf);
            Assert.Equal("00:59", home.txtMinute.text);
            home.btnEvent.onClick.Invoke();
            Assert.False(login.gameObject.activeSelf);

            // Moving the start an hour back and requesting the event info again opens the event
            // for the button.
            GameApi.Put("event", "Halloween", new Map { { "name", "Halloween" }, { "start", now - hour }, { "end", now + 48 * hour }, { "close", now + 72 * hour } });
            DungRequestBehaviour.mGetInforEvent.RequestEventInfoRequest(ok => { });
            Engine.RunFrames(3);
            home.btnEvent.onClick.Invoke();
            Assert.True(login.gameObject.activeSelf);

            Facebook.Unity.FB.LogInWithReadPermissions(new[] { "public_profile" }, result => { });
            Engine.Tick();
            DecodeData.Set(GAMESTATE.LEVEL, 3);
            home.btnEvent.onClick.Invoke();
            Assert.Equal(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 3), DialogConfirm.Instance.txtMessage.text);
            DecodeData.Set(GAMESTATE.LEVEL, 4);
            home.btnEvent.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Event", 2f));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The event began a day ago and ends two days and an hour from now, so the day counter
        /// starts with 2. The eventAward record of 2 for p1 is read into CheckClamGive when the
        /// Event scene opens.
        /// </summary>
        [Fact]
        public void EventIsOpenedItsCoinsPushedAndExchanged()
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds, day = 86400000;
            GameApi.Put("event", "Halloween", new Map { { "name", "Halloween" }, { "start", now - day }, { "end", now + 2 * day + 3600000 }, { "close", now + 3 * day } });
            GameApi.Put("eventAward", "Halloween/p1", new Map { { "award", 2 } });
            GameApi.Put("eventUser", "Halloween/p2", new Map { { "eventName", "Halloween" }, { "userId", "p2" }, { "name", "Bo" }, { "coin", 5000 } });
            DecodeData.Set(GAMESTATE.LEVEL, 5);
            Facebook.Unity.FB.LogInWithReadPermissions(new[] { "public_profile" }, result => { });
            Assert.NotNull(DungRequestBehaviour.Instance);
            EventController home = Place<EventController>();
            Engine.RunFrames(3);
            Assert.True(home.btnEvent.gameObject.activeSelf);
            Assert.Equal("2", home.txtDay.text.Substring(0, 1));
            home.btnEvent.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Event", 2f));
            Assert.Equal("Halloween", GAMESTATE.nameEvent);
            Assert.Equal(2, GAMESTATE.CheckClamGive);

            // A won level 3 adds its 200 bonus; the coins held go to the event's ranking.
            Place<UIGameplay>(u => u.enabled = false);
            Place<UIRewardAll>(u =>
            {
                // Two image slots, two item rows and 50 sprites are set before the reward screen
                // wakes.
                u.imgItem = Enumerable.Range(0, 2).Select(i => (Image)Part(typeof(Image), u.transform)).ToList();
                u.itemReward = Enumerable.Range(0, 2).Select(i => Place<ItemRewardAll>()).ToList();
                u.sprItem = Enumerable.Range(0, 50).Select(i => new Sprite()).ToList();
            });
            GameManager.goldMake = 1000;
            GameManager.levelScene = 3;
            DialogEventGAme dialog = Place<DialogEventGAme>(d => d.isWin = true);
            Engine.RunFrames(3);
            Assert.Equal("1,200", dialog.total.text);
            Assert.Equal(1200, Number("eventUser", "Halloween/p1", "coin"));
            Assert.Equal("2", DungRequestBehaviour.mGetTopEvent.rank);

            // The shop trades the coins held for a reward, and leaves a dearer one alone.
            Manager shop = Place<Manager>(m =>
            {
                m.listAward.Add(Place<ExchangeAward>(a => { a.acoinexchange = 1000; a.task = 1; }));
                m.listAward.Add(Place<ExchangeAward>(a => { a.acoinexchange = 6000; a.task = 6; }));
            });
            Engine.Tick();
            Assert.True(shop.listAward[1].deactive.activeSelf);
            shop.listAward[1].ClickExchange();
            Assert.False(DialogConfirm.Instance.gameObject.activeSelf);
            shop.listAward[0].ClickExchange();
            DialogConfirm.Instance.btnOk.onClick.Invoke();
            // The held coins are stored under the key "coin" followed by the event's name.
            Assert.Equal(200, DecodeData.Get("coinHalloween", 0));
            Assert.Equal("200", shop.txtCoin.text);
            Assert.Equal(1000, DecodeData.Get(GAMESTATE.GOLD, 0));
            Assert.True(shop.listAward[0].exchageDone.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Global rank 3 is p2's place by pvpPoint among p3 1500, p4 1200 and p2 900; country rank
        /// 2 is its place among the VN players p4 1200 and p2 900.
        /// </summary>
        [Fact]
        public void AvatarClickShowsAPlayersProfileAndRanks()
        {
            GameApi.Put("user", "p2", new Map { { "id", "p2" }, { "name", "Bo" }, { "level", 42 }, { "pvpPoint", 900 }, { "country", "VN" }, { "clanName", "Falcons" } });
            GameApi.Put("user", "p3", new Map { { "id", "p3" }, { "pvpPoint", 1500 }, { "country", "US" } });
            GameApi.Put("user", "p4", new Map { { "id", "p4" }, { "pvpPoint", 1200 }, { "country", "VN" } });
            UIFriendLeaderboard profile = Place<UIFriendLeaderboard>(null, false);
            // ProfileBehaviour and the avatar's Button are added in the set-up, before the row
            // wakes, so the click on the avatar reaches the profile request.
            UIPlayerElement row = Place<UIPlayerElement>(e =>
            {
                e.gameObject.AddComponent<BraroTo.ProfileBehaviour>();
                e.imgAvatar.gameObject.AddComponent<Button>();
                e.facebookId = "p2";
            });
            Engine.Tick();
            row.imgAvatar.GetComponent<Button>().onClick.Invoke();
            Assert.True(Engine.RunUntil(() => profile.gameObject.activeSelf, 2f));
            Assert.Equal(new[] { "Bo", "42", "900", "Falcons", "3", "2" },
                new[] { profile.txtName, profile.txtLevel, profile.txtPvPPoint, profile.txtClanName, profile.txtRankGlobal, profile.txtRankCountry }.Select(t => t.text));

            // A player the server does not know only takes the waiting spinner away.
            Engine.Tick();
            profile.btnClose.onClick.Invoke();
            // An id that no server record has: the request ends with the waiting spinner hidden
            // and the profile popup left closed.
            row.facebookId = "nobody";
            row.imgAvatar.GetComponent<Button>().onClick.Invoke();
            Engine.RunFrames(3);
            Assert.False(UIWating.Instance.gameObject.activeSelf);
            Assert.False(profile.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Five analytics behaviours each report a result code through results.Add; the test waits
        /// until all five have answered and requires each code to be 0. In the server's log, the
        /// entries with delayMs carry types 0 to 4 in the order they were sent, the engagement
        /// entry carries the 7 passed in, and the press entry carries its product and level under
        /// USER_PRESS_IAP_GOOGLE.
        /// </summary>
        [Fact]
        public void AnalyticsReportSuccessAndIapPressesAreLogged()
        {
            var results = new List<int>();
            var analytics = new GameObject("analytics");
            analytics.AddComponent<FirstOpenBehaviour>().Send("p1", "android", "VN", null, results.Add);
            analytics.AddComponent<SessionStartBehaviour>().Send("p1", "android", "VN", null, results.Add);
            analytics.AddComponent<UserEngagementBehaviour>().Send("p1", "android", "VN", null, 7, results.Add);
            analytics.AddComponent<UserRetentionBehaviour>().Send("p1", "android", "VN", null, results.Add);
            analytics.AddComponent<UserActivityBehaviour>().Send("p1", "android", "VN", null, "admob", 0, ActivityType.IAP, 0.99f, "USD", results.Add);
            analytics.AddComponent<PressLog>().PostRequest(new UserPressIAPGoogleRequest { userId = "p1", level = 12, productId = "gold_pack_1" });
            Assert.True(Engine.RunUntil(() => results.Count == 5, 2f));
            Assert.All(results, r => Assert.Equal(0, r));

            // The log table holds every request the server received, in the order they arrived.
            List<Map> log = GameApi.All("log");
            Assert.Equal(Enumerable.Range(0, 5), log.Where(c => c.ContainsKey("delayMs")).Select(c => Convert.ToInt32(c["type"])));
            Assert.Equal(7, Convert.ToInt32(log.Single(c => c.ContainsKey("engageId"))["engageId"]));
            Map press = log.Single(c => c.ContainsKey("productId"));
            Assert.Equal((int)BraroTo.Message.AbiRequestType.USER_PRESS_IAP_GOOGLE, Convert.ToInt32(press["type"]));
            Assert.Equal("gold_pack_1", press["productId"]);
            Assert.Equal(12, Convert.ToInt32(press["level"]));
        }

        /// <summary>The game's client posting an IAP press log, as its store buttons would.</summary>
        class PressLog : RequestBehaviour<UserPressIAPGoogleRequest, UserPressIAPGoogleResponse> { }

        /// <summary>The game starts (LoadStart); its server client reads the world boss.</summary>
        void ReadBoss()
        {
            new GameObject("LoadStart").AddComponent<LoadStart>();
            Assert.True(Engine.RunUntil(() => GAMESTATE.bossWorld != null, 2f));
            Engine.RunFrames(5);
        }

        GameManagerBossWord BossScreen()
        {
            SceneManager.LoadScene("BossWorldLoopy");
            Engine.Tick();
            return Place<GameManagerBossWord>(g =>
            {
                g.listAvatarReward = Enumerable.Range(0, 10).Select(i => new Sprite()).ToList();
                g.listTargetAward = Enumerable.Range(0, 10).Select(i => new GameObject().AddComponent<Image>()).ToList();
            });
        }

        /// <summary>A number of a record the server stand-in holds.</summary>
        static long Number(string table, string key, string field)
        {
            return Convert.ToInt64(GameApi.Get(table, key)[field]);
        }

        // --- scene building

        /// <summary>
        /// A scene object with T on it and its fields wired as its prefab holds them: a child object
        /// for each object, UI or game component field left empty (the game's own parts hidden until
        /// the game shows them); the set-up runs before Awake, and the object starts active or, as a
        /// hidden popup, inactive.
        /// </summary>
        static T Place<T>(Action<T> setup = null, bool active = true) where T : MonoBehaviour
        {
            // The object is made inactive first, so AddComponent does not run Awake or OnEnable
            // until Wire and the set-up have filled the fields. SetActive(active) then wakes it,
            // or leaves it asleep for a popup that the game opens.
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            Wire(component, 0);
            setup?.Invoke(component);
            go.SetActive(active);
            return component;
        }

        /// <summary>
        /// Only fields Unity serializes are filled: public fields, or fields marked SerializeField.
        /// A field that already holds a live object is skipped; the cast to UnityEngine.Object with
        /// != null also counts destroyed objects as empty. depth limits how deep game components
        /// are wired inside each other.
        /// </summary>
        static void Wire(Component component, int depth)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                if (field.GetValue(component) as UnityEngine.Object != null) continue;
                object part = Part(field.FieldType, component.transform, depth);
                if (part != null) field.SetValue(component, part);
            }
        }

        /// <summary>A new child object, or its component, for a field of that type; null for other types.</summary>
        static object Part(Type type, Transform parent, int depth = 2)
        {
            // ui is any concrete component from UnityEngine.UI. own is one of the game's
            // MonoBehaviours, built only while depth is below 2: Place wires at 0, its game parts
            // at 1 and their parts at 2, where game components are no longer made. A direct call
            // uses the default depth of 2, so it never builds a game component.
            bool ui = type.Namespace == "UnityEngine.UI" && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
            bool own = depth < 2 && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == typeof(GAMESTATE).Assembly;
            if (type != typeof(GameObject) && type != typeof(Transform) && !ui && !own) return null;
            var child = new GameObject(type.Name);
            child.transform.SetParent(parent);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            // A Button gets an Image first, so the button has a graphic on its own object.
            if (type == typeof(Button)) child.AddComponent<Image>();
            // UI parts are added to an active child. A game component instead goes on an inactive
            // child, is wired one level deeper and stays hidden until the game shows it.
            if (!own) return child.AddComponent(type);
            child.SetActive(false);
            Component component = child.AddComponent(type);
            Wire(component, depth + 1);
            return component;
        }

        /// <summary>A game component on an object that is not running, only read from.</summary>
        static T Idle<T>() where T : Component
        {
            // The object is never activated, so the component's Awake, Start and Update never run.
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        static string Text(object key)
        {
            // The key's ToString() is the lookup key, so an enum value is looked up by its name.
            return Localization.LocalizationManager.Instance.GetLocalizedValue(key.ToString());
        }

        /// <summary>Fills a popup's rows: each a row object with its name and score texts.</summary>
        static void Fill(List<GameObject> rows, List<Text> names, List<Text> scores, int count)
        {
            // The lists are appended to, so rows[i] lines up with names[i] and scores[i] only when
            // all three start empty.
            for (int i = 0; i < count; i++)
            {
                rows.Add(new GameObject("row" + i));
                names.Add((Text)Part(typeof(Text), rows[i].transform));
                scores.Add((Text)Part(typeof(Text), rows[i].transform));
            }
        }
    }
}
