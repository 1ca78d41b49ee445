/*
 * Drives FBManager and the screens built on it against the Facebook test users and
 * GameServer.GameApi records. The tests cover login with profile, friends and global rank, score
 * packing, taking over an account, invite rewards and the leaderboard tabs. Tests log in through
 * LogIn or OnLoginClick and advance frames until the callback answers. The helpers build the
 * reward popup and the leaderboard inactive, wire their references by hand, then activate them.
 * Score packs the two score fields the leaderboard tests need, and every test ends by asserting
 * that Engine recorded no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FacebookTests : Fresh
    {
        /// <summary>
        /// Packs a friend's score, fills the store for the local player and logs in. It checks the
        /// profile, friends and rank that were read, then the score posted back.
        /// </summary>
        [Fact]
        public void LoginReadsProfileAndFriendsAndScoresPackTheProgress()
        {
            // Ann's score: ship 2, power 3, limit 1, level 40, endless stage 12, combat power 5000.
            int annScore = (2 << 28) | (3 << 25) | (1 << 23) | (40 << 16) | (12 << 8) | 50;
            FB.TestUsers.AddFriend("300", "Ann").score = annScore;
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(5), 1);
            DecodeData.Set(GAMESTATE.POWER_UP_SHIP + 5, 2);
            DecodeData.Set(GAMESTATE.LIMIT_POWER + 5, 1);
            DecodeData.Set(GAMESTATE.LEVEL, 10);
            PlayerPrefs.SetInt("maxStagePassEndless", 20);
            // AchivermentManager is created before CombatPower is written, and EndCode later reads
            // that 3000 as 30.
            _ = Singleton<AchivermentManager>.Instance;
            PlayerPrefs.SetInt("CombatPower", 3000);
            // The server records give rank points of 100 to the player and 900 to Ann, so the
            // global rank read at login is 2.
            GameServer.GameApi.Put("user", FB.TestUsers.Me.id, new Dictionary<string, object> { { "id", FB.TestUsers.Me.id }, { "pvpPoint", 100 } });
            GameServer.GameApi.Put("user", "300", new Dictionary<string, object> { { "id", "300" }, { "pvpPoint", 900 } });
            // Cleared so the rank asserted below can only come from this login.
            GAMESTATE.rankGlobal = null;
            FBManager fb = SingletonGame<FBManager>.Instance;
            Engine.Tick();

            bool? answered = null;
            fb.OnLoginClick(ok => answered = ok);
            Assert.True(Engine.RunUntil(() => answered != null, 5));
            Engine.Tick();

            Assert.True(answered);
            Assert.True(fb.isLogin);
            Assert.Equal(FB.TestUsers.Me.id, GAMESTATE.user_id);
            Assert.Equal("Test User", GAMESTATE.name);
            Assert.Equal(FB.TestUsers.Me.id, PlayerPrefs.GetString("currentID"));
            Assert.Equal("2", GAMESTATE.rankGlobal);
            Assert.Equal(1, fb.countFriend);
            Assert.Contains("300", GAMESTATE.ListIdFriend);
            User ann = Assert.Single(GAMESTATE.friend);
            // Ann's fields unpack in the order h, g, f, c, b, e: ship, power, limit, level, stage
            // and combat power.
            Assert.Equal(new[] { 2, 3, 1, 40, 12, 50 }, new[] { ann.h, ann.g, ann.f, ann.c, ann.b, ann.e });

            fb.Postscore(fb.EndCode());
            Engine.Tick();
            // The player's score word: ship 5 (0101), power 2 (010), limit 1 (01), level 10
            // (0001010), endless stage 20 (00010100) and combat power 3000 as 30 (00011110).
            Assert.Equal(0b0101_010_01_0001010_00010100_00011110, FB.TestUsers.Me.score);

            // Reading the scores back only has to run without logging errors.
            fb.getscore();
            Engine.Tick();
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnotherAccountTakesOverTheProgressAndAFailedProfileKeepsTheAccount()
        {
            _ = Singleton<AchivermentManager>.Instance;
            FBManager fb = SingletonGame<FBManager>.Instance;
            // A fresh store packs only ship 3 and level 1.
            Assert.Equal((3 << 28) | (1 << 16), fb.EndCode());
            // An earlier account id with its own server record. Logging in as another user moves
            // that record's rank points to the new id and deletes the old record.
            PlayerPrefs.SetString("currentID", "old-player");
            GameServer.GameApi.Put("user", "old-player", new Dictionary<string, object> { { "id", "old-player" }, { "pvpPoint", 70 } });
            Engine.Tick();
            LogIn();
            Engine.RunFrames(3);
            Assert.Null(GameServer.GameApi.Get("user", "old-player"));
            Assert.Equal(70, System.Convert.ToInt32(GameServer.GameApi.Get("user", FB.TestUsers.Me.id)["pvpPoint"]));

            // After logout a new login starts with a null callback, and the Facebook session is
            // dropped before that login finishes. The saved currentID stays the id that took over
            // above.
            fb.Logout();
            Assert.False(fb.isLogin);
            Assert.False(FB.IsLoggedIn);
            fb.OnLoginClick(null);
            Engine.Tick();
            FB.LogOut();
            Engine.RunFrames(3);
            Assert.Equal(FB.TestUsers.Me.id, PlayerPrefs.GetString("currentID"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InviteRewardsPayEachReachedTierOnce()
        {
            // Twenty friends reach every tier. Pressing all four claim buttons twice pays each
            // tier only once, and the invite sends one request to all twenty friends.
            for (int i = 0; i < 20; i++) FB.TestUsers.AddFriend("40" + i, "Friend " + i);
            LogIn();
            UILoginFBReward popup = RewardPopup();
            int gold = DecodeData.Get(GAMESTATE.GOLD);

            popup.Show();
            Engine.Tick();
            Assert.Equal("20", popup.txtFriend.text);
            foreach (Button claim in popup.listBtnClaim) claim.onClick.Invoke();
            foreach (Button claim in popup.listBtnClaim) claim.onClick.Invoke();

            // The gold from all four tiers added together. Crystals and chests add up the same
            // way, and each tier's GoldInvite flag is set to 1.
            Assert.Equal(gold + 1000 + 3000 + 10000 + 30000, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(2 + 10 + 20, DecodeData.Get(GAMESTATE.CRYSTAl));
            Assert.Equal(3, ItemManager.Instance.ReadCode("NormalChest"));
            Assert.Equal(1, ItemManager.Instance.ReadCode("EpicChest"));
            for (int tier = 1; tier <= 4; tier++) Assert.Equal(1, PlayerPrefs.GetInt("GoldInvite" + tier));
            Assert.All(popup.listImgClaim, image => Assert.Same(popup.sprDisable, image.sprite));

            // The invite count is read before the press, so the check is one more than whatever
            // value it already held.
            int invites = AchivermentManager.getFBFriend;
            popup.btnLogin.onClick.Invoke();
            Engine.Tick();
            Assert.Equal(20, Assert.Single(FB.TestUsers.Requests).to.Count);
            Assert.Equal(invites + 1, AchivermentManager.getFBFriend);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InviteRewardsRefuseTiersNotReachedClaimedOrLoggedOut()
        {
            UILoginFBReward popup = RewardPopup();
            popup.Show();
            Engine.Tick();
            // While logged out with no friends, claiming tier 1 pays nothing and the count shows
            // 0.
            popup.listBtnClaim[0].onClick.Invoke();
            Assert.Equal(0, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal("0", popup.txtFriend.text);

            for (int i = 0; i < 5; i++) FB.TestUsers.AddFriend("50" + i, "Friend " + i);
            // Five friends, with tier 1 already marked claimed. After login only tier 2 is reached
            // and unclaimed, so pressing every claim button adds just 3000 gold and tier 3 stays
            // unflagged.
            PlayerPrefs.SetInt("GoldInvite1", 1);
            popup.btnLogin.onClick.Invoke();
            Engine.RunFrames(3);
            // After login the button label changes to the invite text.
            Assert.Equal(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_invite_fr), popup.txtLogin.text);
            int gold = DecodeData.Get(GAMESTATE.GOLD);
            popup.CheckFriendReward();
            foreach (Button claim in popup.listBtnClaim) claim.onClick.Invoke();

            Assert.Equal(gold + 3000, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(0, PlayerPrefs.GetInt("GoldInvite3"));
            // The gold icons show enabled up to tier 2, the highest tier reached, and disabled
            // from tier 3.
            Assert.Same(popup.sprGoldEnable, popup.listImgGold[1].sprite);
            Assert.Same(popup.sprGoldDisable, popup.listImgGold[2].sprite);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeaderboardTabsFillFromTheScores()
        {
            // Score puts only the ship and level into the word, and the levels 30, 40 and 12
            // decide the row order.
            FB.TestUsers.Me.score = Score(5, 30);
            FB.TestUsers.AddFriend("300", "Ann").score = Score(2, 40);
            FB.TestUsers.AddFriend("301", "Bob").score = Score(7, 12);
            LogIn();
            LeaderBoardManager board = LeaderBoard(3);
            Engine.Tick();

            board.friends.SendMessage("OnMouseUpAsButton");
            // The friends tab lists only friends, in rising level: Bob at 12 before Ann at 40.
            Assert.Equal(new[] { "Bob", "Ann" }, Rows(board).Select(row => row.name.text));
            Assert.Equal(new[] { "12", "40" }, Rows(board).Select(row => row.Level.text));
            Assert.True(board.spriteFriends.enabled);
            Assert.False(board.spriteGlobal.enabled);

            board.global.SendMessage("OnMouseUpAsButton");
            Engine.Tick();
            // The global tab adds the player, still in rising level, and each row keeps its user
            // id.
            Assert.Equal(new[] { "Bob", "Test User", "Ann" }, Rows(board).Select(row => row.name.text));
            Assert.Equal(new[] { "12", "30", "40" }, Rows(board).Select(row => row.Level.text));
            Assert.Equal(new[] { "301", "100000000000001", "300" }, Rows(board).Select(row => row.id));
            Assert.True(board.spriteGlobal.enabled);
            Engine.Tick();
            // After another tick, no row's avatar texture is the 8 by 8 one the rows were built
            // with.
            Assert.All(Rows(board), row => Assert.Equal(111, row.avatar.sprite.texture.width));

            // In this test the local tab only switches which tab sprite is highlighted.
            board.local.SendMessage("OnMouseUpAsButton");
            Assert.True(board.spriteLocal.enabled);
            Assert.False(board.spriteGlobal.enabled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeaderboardAsksForALoginFirst()
        {
            // Before login, the entry shows its login button and the global tab leaves the rows
            // empty. After login, the entry opens the leaderboard scene. Loginfacebook then fills
            // an inactive board from the scores.
            FB.TestUsers.AddFriend("300", "Ann").score = Score(2, 40);
            LeaderboardNew entry = new GameObject("Leaderboard").AddComponent<LeaderboardNew>();
            entry.NewBotton = new GameObject("Login");
            entry.NewBotton.SetActive(false);
            WaitScene.Instance.contentLoading = new GameObject("Loading");
            LeaderBoardManager board = LeaderBoard(2);
            Engine.Tick();

            entry.SendMessage("OnMouseUpAsButton");
            board.global.SendMessage("OnMouseUpAsButton");
            Engine.Tick();
            Assert.True(entry.NewBotton.activeSelf);
            // Without a login, the global tab leaves the name empty on every row.
            Assert.All(board.a.listLD, row => Assert.Equal("", row.name.text));

            LogIn();
            entry.SendMessage("OnMouseUpAsButton");
            Engine.Tick();
            Assert.Equal("NewLeaderBoard", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // Its login check opens the board and asks for the global scores; the rows keep them.
            new GameObject("FBManager").AddComponent<FBManager>().InitFacebook = true;
            // A new FBManager flagged as initialised and a Loginfacebook pointing at an inactive
            // board. After three frames the board's rows show the only friend.
            Loginfacebook login = new GameObject("Login").AddComponent<Loginfacebook>();
            login.parent = new GameObject("LoginButton");
            login.manager = LeaderBoard(2, false).gameObject;
            Engine.RunFrames(3);
            Assert.Equal(new[] { "Ann" }, Rows(login.manager.GetComponent<LeaderBoardManager>()).Select(row => row.name.text));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A score as FBManager.EndCode packs it, with the ship and the level given.</summary>
        static int Score(int ship, int level)
        {
            // Other fields stay 0. For example, Score(5, 30) is 5·2^28 + 30·2^16.
            return (ship << 28) | (level << 16);
        }

        static IEnumerable<leaderboad> Rows(LeaderBoardManager board)
        {
            // Rows the board left inactive are skipped.
            return board.a.listLD.Where(row => row.gameObject.activeSelf);
        }

        /// <summary>The leaderboard scene: tab buttons and sprites, the scroll view and its rows.</summary>
        static LeaderBoardManager LeaderBoard(int rows, bool active = true)
        {
            // Built inactive so every reference is in place before LeaderBoardManager wakes.
            // Passing active as false keeps it inactive for the login test, which hands the board
            // to Loginfacebook.
            GameObject go = new GameObject("LeaderBoardManager");
            go.SetActive(false);
            LeaderBoardManager board = go.AddComponent<LeaderBoardManager>();
            board.friends = Child<EventClickButton>(board);
            board.global = Child<EventClickButton>(board);
            board.local = Child<EventClickButton>(board);
            board.spriteFriends = Child<SpriteRenderer>(board);
            board.spriteGlobal = Child<SpriteRenderer>(board);
            board.spriteLocal = Child<SpriteRenderer>(board);
            board.scrollrect = Child<ScrollRect>(board);
            board.scrollrect.content = (RectTransform)new GameObject("Content").transform;
            board.scrollrect.content.SetParent(board.scrollrect.transform);
            board.a = Child<demo>(board);
            board.a.listLD = Enumerable.Range(0, rows).Select(i =>
            {
                leaderboad row = Child<leaderboad>(board.a);
                row.name = Child<TextMesh>(row);
                row.star = Child<TextMesh>(row);
                row.Endlesss = Child<TextMesh>(row);
                row.Level = Child<TextMesh>(row);
                row.avatar = Child<SpriteRenderer>(row);
                // Each row starts with its own 8 by 8 sprite.
                row.ava = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
                row.avatar.sprite = row.ava;
                return row;
            }).ToArray();
            go.SetActive(active);
            return board;
        }

        static void LogIn()
        {
            // Logs in through FBManager and fails the test if no answer comes within RunUntil's
            // limit of 5. It then ticks once so the answer is handled.
            bool? answered = null;
            SingletonGame<FBManager>.Instance.OnLoginClick(ok => answered = ok);
            Assert.True(Engine.RunUntil(() => answered != null, 5));
            Engine.Tick();
        }

        /// <summary>The invite reward popup as its prefab holds it, with the sound and reward panel of the scene.</summary>
        static UILoginFBReward RewardPopup()
        {
            // The scene's SoundManager, AchivermentManager and LocalizationManager exist before
            // the popup is built, and one tick lets them start.
            new GameObject("SoundManager").AddComponent<SoundManager>();
            _ = Singleton<AchivermentManager>.Instance;
            _ = TSingleton<Localization.LocalizationManager>.Instance;
            Engine.Tick();
            UIRewardAll reward = new GameObject("UIRewardAll").AddComponent<UIRewardAll>();
            reward.btnVideoX2 = Child<Button>(reward);
            reward.uiReward = new GameObject("Reward");
            reward.uiRewardResult = new GameObject("Result");
            reward.topSub = new GameObject("TopSub");
            // Thirty item sprites; the popup's four state sprites are the first four of them.
            reward.sprItem = Enumerable.Range(1, 30).Select(i => Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero)).ToList();
            reward.imgItem = Enumerable.Range(0, 3).Select(i => Child<Image>(reward)).ToList();
            reward.itemReward = Enumerable.Range(0, 3).Select(i =>
            {
                ItemRewardAll row = Child<ItemRewardAll>(reward);
                row.imgItem = Child<Image>(row);
                row.txtValue = Child<Text>(row);
                return row;
            }).ToList();

            GameObject go = new GameObject("UILoginFBReward");
            go.SetActive(false);
            UILoginFBReward popup = go.AddComponent<UILoginFBReward>();
            // Four tiers, each with a claim button, a claim image and a gold image at the same
            // index.
            popup.listBtnClaim = Enumerable.Range(0, 4).Select(i => Child<Button>(popup)).ToList();
            popup.listImgClaim = Enumerable.Range(0, 4).Select(i => Child<Image>(popup)).ToList();
            popup.listImgGold = Enumerable.Range(0, 4).Select(i => Child<Image>(popup)).ToList();
            popup.btnLogin = Child<Button>(popup);
            popup.btnClose = Child<Button>(popup);
            popup.goldFB = new GameObject("GoldFB");
            popup.goldFB.transform.SetParent(go.transform);
            popup.txtFriend = Child<Text>(popup);
            popup.txtLogin = Child<Text>(popup);
            popup.sprEnable = reward.sprItem[0];
            popup.sprDisable = reward.sprItem[1];
            popup.sprGoldEnable = reward.sprItem[2];
            popup.sprGoldDisable = reward.sprItem[3];
            return popup;
        }

        static T Child<T>(Component parent) where T : Component
        {
            // Adds the component on a new child of parent, named after the type.
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }
    }
}
