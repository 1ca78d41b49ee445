/*
 * Plays online PvP through the game's flow handler and room screens, with more flow handlers in
 * the same process acting as the other devices on the room server. Boot starts the game; NewPeer
 * adds a handler per device and registers a Peer that records the events and level data it gets.
 * Tests open a menu or popup, wait for the room with EnterRoom, and have peers join and fire
 * LoadRoomCompleted. Play then starts the match, and Wave reports the player's progress. Asserts
 * read gold, PvP points, RoomManager's static point results and the server's log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using BraroTo.Data;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Rooms = RealtimeRooms.Server;

namespace Game.Tests
{
    /// <summary>
    /// Online PvP. The player's device is the game: PvPGameFlowHandler.Instance with the screens of
    /// its scenes. Every other device is a second flow handler on the same in-process room server,
    /// with a screen that records what it is told (PlayerPrefs are one store for all of them).
    /// </summary>
    public class PvPTests : Fresh
    {
        public PvPTests()
        {
            // The game's static fields that earlier tests may have changed.
            ItemManager.pvpMode = PvPMode.None;
            ItemManager.pvpRandomShip = -1;
            ItemManager.isPvpFullSkill = false;
            ItemManager.isReplayPvP = false;
            ItemManager.fromChat = false;
            ItemManager.combatPower = 0;
            GameManager.state = GameManager.State.Playing;
            RoomManager.winPointEnd = RoomManager.losePointEnd = 0;
            // "me" is the player's id, the one the pvpScore record and the history's owner use
            // below.
            GAMESTATE.user_id = "me";
        }

        /// <summary>
        /// Trace: with 8000 gold, the 5000 stake opens a room with a code. B joins asking for 0 and
        /// is given the room's 5000. Both pay at the countdown (8000 - 5000 = 3000), and A's win
        /// pays both stakes (3000 + 10000 = 13000) while the player's PvP points stay 0.
        /// </summary>
        [Fact]
        public void OneVsOneByCodeTakesBothStakesAndPaysTheWinner()
        {
            PvPGameFlowHandler a = Boot();
            DecodeData.Set(GAMESTATE.GOLD, 8000);
            Peer b = NewPeer();

            // A opens a room with a code for a 5000 gold stake.
            OpenMenu(2);
            UIQuickPlay1vs1 popup = QuickPlayPopup();
            popup.Show(true);
            // btnGoldBets[1] is the 5000 stake, as the room's bet text shows.
            popup.btnGoldBets[1].onClick.Invoke();
            RoomManager room = EnterRoom("RoomPVP2", 2);
            string code = a.Config.password;
            Assert.Equal(code, room.roomCode.text);

            // B joins with the code and takes the room's stake.
            PvPGameConfig join = PvPGameConfig.CreateGameConfig(2, 0, BetType.Gold, code, PVPType.PvP1vs1, 3);
            b.handler.JoinRoomWithCode(join);
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            Engine.Tick();
            Assert.Equal(5000, join.bet);
            Assert.Equal("Rival", room.playerProfiles[1].nickname.text);
            Assert.Equal("5000", room.betAmount.text);
            Assert.Equal("10000", room.winAmount.text);
            Assert.Equal(0, RoomManager.winPointEnd); // a room with a code moves no points

            // A, the master, sends the level; both count down and pay the stake.
            Play("LoadingEndLessMulti", 2, b);
            // B received exactly A's level JSON; parsed again, it holds TARGET_MAX_WAVE levels.
            Assert.Equal(3000, GoldInapp.Instance.Gold);
            Assert.Equal(PvPLevelGenerator.Instance.ToJsonString(), b.level);
            PvPLevelGenerator.Instance.ParseLevelData(b.level);
            Assert.Equal(PvPLevelGenerator.TARGET_MAX_WAVE, PvPLevelGenerator.Instance.Levels.Length);
            // A's league is the first: its first boss, on wave 6, starts at 3000 HP, 2000 more a boss.
            Assert.Equal(new[] { 3000f, 5000f }, new[] { 5, 11 }.Select(i => PvPLevelGenerator.Instance.Levels[i].H));

            // A reaches wave 3; B is shot down on wave 2: A takes both stakes.
            Wave(3);
            // Game data with life 0 marks B as shot down on wave 2; three seconds of engine time
            // let the end of the match run on both handlers.
            b.handler.FireGameEvent(PvPSyncDataCode.GameDataChange, Opponent(wave: 2, life: 0));
            Engine.RunFor(3f);

            Assert.Equal(GameManager.State.WinMulti, GameManager.state);
            Assert.Contains(PvPGameFlowEvent.LoseGame, b.events);
            // CalculateWinAmount on the room's config gives 10000, both stakes, and A's gold
            // becomes 3000 + 10000.
            Assert.Equal(10000, GameManager.CalculateWinAmount(a.Config, false));
            Assert.Equal(13000, GoldInapp.Instance.Gold);
            Assert.Equal(0, DecodeData.Get(GAMESTATE.PVP_POINT, 0));
            AssertNoErrors();
        }

        /// <summary>
        /// After two seconds the countdown shows and the leave button is hidden. Once B leaves, six
        /// more seconds show the countdown stopped, the leave button back, B's seat showing "...",
        /// the room open again and gold still 8000, with no stake paid.
        /// </summary>
        [Fact]
        public void AnOpponentLeavingInTheCountdownStopsItAndNoStakeIsTaken()
        {
            PvPGameFlowHandler a = Boot();
            DecodeData.Set(GAMESTATE.GOLD, 8000);
            Peer b = NewPeer();
            OpenMenu(2);
            UIQuickPlay1vs1 popup = QuickPlayPopup();
            popup.Show(true);
            popup.btnGoldBets[1].onClick.Invoke();
            RoomManager room = EnterRoom("RoomPVP2", 2);
            b.handler.JoinRoomWithCode(PvPGameConfig.CreateGameConfig(2, 0, BetType.Gold, a.Config.password, PVPType.PvP1vs1, 3));
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            Engine.RunFor(2f);
            Assert.True(room.countDownStartGameText.gameObject.activeSelf);
            Assert.False(room.leaveButton.activeSelf);

            b.handler.LeaveRoom();
            Engine.RunFor(6f);
            Assert.False(room.countDownStartGameText.gameObject.activeSelf);
            Assert.True(room.leaveButton.activeSelf);
            Assert.Equal("...", room.playerProfiles[1].nickname.text);
            Assert.True(Rooms.Rooms.Single().IsOpen);
            Assert.Equal("RoomPVP2", SceneManager.GetActiveScene().name);
            Assert.Equal(8000, GoldInapp.Instance.Gold);
            AssertNoErrors();
        }

        [Fact]
        public void AStakeAboveTheGoldHeldIsRefused()
        {
            Boot();
            // 3000 gold is below the 5000 stake of btnGoldBets[1].
            DecodeData.Set(GAMESTATE.GOLD, 3000);
            Peer b = NewPeer();
            OpenMenu(2);
            DialogConfirm dialog = Dialog();

            // A's own stake of 5000 opens no room.
            UIQuickPlay1vs1 popup = QuickPlayPopup();
            popup.Show(true);
            popup.btnGoldBets[1].onClick.Invoke();
            Assert.Empty(Rooms.Rooms);
            Assert.Equal(Loc(LocalizationKey.msg_not_enough_gold), dialog.txtMessage.text);

            // Nor does A get into B's room of 5000 by its code, nor into a room no one opened: the
            // waiting room says so and goes back to the PvP home.
            b.handler.CreateRoomWithCode(PvPGameConfig.CreateGameConfig(2, 5000, BetType.Gold, "246810", PVPType.PvP1vs1, 3));
            // The first code is B's room of 5000 and the second belongs to no room. Each join
            // still loads RoomPVP2, where the dialog reports the failure and Close returns to
            // EndLessChose, leaving B alone in the only room.
            foreach (string code in new[] { "246810", "135790" })
            {
                OpenMenu(2);
                // The join dialog starts inactive; Show opens it and a Tick lets it wake before
                // its input is set.
                UIDialogJoin join = Make<UIDialogJoin>(active: false);
                join.Show();
                Engine.Tick();
                join.inputCode.text = code;
                join.btnJoin.onClick.Invoke();
                // A fresh dialog is made after the scene load, so the message checked is the one
                // shown in the room scene.
                Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "RoomPVP2", 5f));
                dialog = Dialog();
                EnterRoom("RoomPVP2", 2);
                Assert.Equal(Loc(LocalizationKey.msg_join_room_failed), dialog.txtMessage.text);
                dialog.btnClose.onClick.Invoke();
                Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EndLessChose", 5f));
                Assert.Equal(1, Rooms.Rooms.Single().PlayerCount);
            }
            Assert.Equal(3000, GoldInapp.Instance.Gold);
            AssertNoErrors();
        }

        /// <summary>
        /// A at 95000 and B at 96000 get the same room filters, so B joins A's room. C at 50000
        /// gets other filters and opens a room of its own. That gives two rooms: two actors in A's
        /// and one in C's.
        /// </summary>
        [Fact]
        public void QuickPlayPairsWaitingPlayersOfTheSameCPBand()
        {
            PvPGameFlowHandler a = Boot();
            DecodeData.Set(GAMESTATE.GOLD, 5000);
            CP(95000);
            Peer b = NewPeer(), c = NewPeer();

            OpenMenu(2);
            UIQuickPlay1vs1 popup = QuickPlayPopup();
            popup.Show(false);
            popup.btnGoldBets[0].onClick.Invoke();
            RoomManager room = EnterRoom("RoomPVP2", 2);

            // C's power is of a lower band: C waits in a room of its own. B's is of A's: B joins A.
            c.handler.QuickPlay(QuickConfig(2, 1000, PVPType.PvP1vs1, 50000));
            b.handler.QuickPlay(QuickConfig(2, 1000, PVPType.PvP1vs1, 96000));
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            Engine.Tick();

            Assert.Equal(2, Rooms.Rooms.Length);
            Assert.Equal(2, a.PVPController.Actors.Count);
            Assert.Equal(1, c.handler.PVPController.Actors.Count);
            Assert.Equal("Rival", room.playerProfiles[1].nickname.text);
            Assert.Equal("1000", room.betAmount.text);

            // Full skill sets power aside: every player looks in one filter.
            ItemManager.isPvpFullSkill = true;
            // The check uses 2vs2 crazy with a 7-crystal stake; the mode and stake play no part in
            // the single filter.
            Assert.Single(QuickConfig(4, 7, PVPType.PvP2vs2Crazy, 50000).roomFilters);
            AssertNoErrors();
        }

        /// <summary>
        /// The 20000 stake taken from 30000 gold leaves 10000. The room shows a win amount of
        /// 40000, moves to Loading4PlayerTeamGame within ten seconds, and every peer gets
        /// StartLoadingGameScene.
        /// </summary>
        [Fact]
        public void TwoVsTwoSeatsTwoTeamsAndTakesTheStake()
        {
            PvPGameFlowHandler a = Boot();
            DecodeData.Set(GAMESTATE.LEVEL, 9);
            DecodeData.Set(GAMESTATE.GOLD, 30000);
            CP(80000);
            Peer[] others = { NewPeer(PVPMode.PVPTeam), NewPeer(PVPMode.PVPTeam), NewPeer(PVPMode.PVPTeam) };

            OpenMenu(4);
            // OpenMenu set the player's handler to single-mode events; this switches it to team
            // events before the popup is used.
            a.SetPhotoEventCallback(PVPMode.PVPTeam);
            UIQickPlay2vs2 popup = Make<UIQickPlay2vs2>(active: false);
            popup.Show();
            popup.btnGold20000.onClick.Invoke();
            // team set to true places a PVPTeamRoomManager. The three peers then quick-play with
            // the same stake and power, so they fill A's room in the order they come.
            RoomManager room = EnterRoom("RoomPvPTeam", 4, true);
            for (int i = 0; i < others.Length; i++)
            {
                others[i].handler.QuickPlay(QuickConfig(4, 20000, PVPType.PvP2vs2, 80000));
                others[i].handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent("P" + (i + 1)));
            }
            Engine.Tick();

            // The first two to come are a team: A and P1 against P2 and P3.
            Assert.Equal(new[] { "Ace", "P1", "P2", "P3" }, room.playerProfiles.Select(p => p.nickname.text));
            Assert.Equal("40000", room.winAmount.text);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading4PlayerTeamGame", 10f));
            Assert.Equal(10000, GoldInapp.Instance.Gold);
            Assert.All(others, p => Assert.Contains(PvPGameFlowEvent.StartLoadingGameScene, p.events));
            AssertNoErrors();
        }

        [Fact]
        public void OneVsThreeFillsFourSeatsAndPaysTheLastOneStanding()
        {
            Boot();
            DecodeData.Set(GAMESTATE.LEVEL, 9);
            DecodeData.Set(GAMESTATE.GOLD, 8000);
            DecodeData.Set(GAMESTATE.PVP_POINT, 500);
            CP(95000);
            Peer[] others = { NewPeer(), NewPeer(), NewPeer() };

            // The 1v3 popup is opened through the menu's button after one Tick has let the menu
            // wake; it is not opened by calling Show.
            Make<PvPModeManager>();
            UIMultiplayer menu = Make<UIMultiplayer>();
            UIQuickPlay1vs3 popup = Make<UIQuickPlay1vs3>(p =>
            {
                // Two gold stake buttons and no crystal ones; btnGoldBets[0] is the 5000 stake, as
                // the gold left after the countdown shows.
                p.btnGoldBets = new[] { new GameObject("bet").AddComponent<Button>(), new GameObject("bet").AddComponent<Button>() };
                p.btnCrystalBets = new Button[0];
            }, false);
            Engine.Tick();
            menu.btnQuickMatch1vs3.onClick.Invoke();
            popup.btnGoldBets[0].onClick.Invoke();
            RoomManager room = EnterRoom("RoomPvP", 4);
            for (int i = 0; i < others.Length; i++)
            {
                others[i].handler.QuickPlay(QuickConfig(4, 5000, PVPType.PvP1vs3, 95000));
                others[i].handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent("P" + (i + 1)));
            }
            Engine.Tick();

            // League 2 stakes 20 points, less one for every 25 A is ahead (200): a win takes half of 12
            // from each of the three; a loss costs 20 + 8 against their average.
            Assert.Equal(new[] { "Ace", "P1", "P2", "P3" }, room.playerProfiles.Select(p => p.nickname.text));
            Assert.Equal("20000", room.winAmount.text);
            // The point results are static on RoomManager, so they are read without a room
            // instance.
            Assert.Equal((18, 28), (RoomManager.winPointEnd, RoomManager.losePointEnd));
            PvPGameManager game = Play("Loading4PlayerGame", 4, others);
            // The leader layout gets one position per player slot, taken from the slots'
            // transforms.
            game.leaderPlayerLayoutPositions = game.playerInGames.Select(p => p.transform).ToArray();
            Assert.Equal(3000, GoldInapp.Instance.Gold);

            // A reaches wave 3; the three others are shot down on wave 1.
            Wave(3, 1);
            for (int i = 0; i < others.Length; i++)
            {
                others[i].handler.FireGameEvent(PvPSyncDataCode.GameDataChange, Opponent("P" + (i + 1), wave: 1, life: 0));
            }
            Engine.RunFor(3f);

            Assert.Equal(GameManager.State.Win4Pvp, GameManager.state);
            Assert.All(others, p => Assert.Contains(PvPGameFlowEvent.LoseGame, p.events));
            // 23000 is 3000 plus the room's win amount of 20000; 518 is 500 plus winPointEnd's 18.
            Assert.Equal(23000, GoldInapp.Instance.Gold);
            Assert.Equal(518, DecodeData.Get(GAMESTATE.PVP_POINT, 0));
            AssertNoErrors();
        }

        /// <summary>
        /// At level 4 the 1v1 button refuses, with the pass-campaign message carrying 4. At level 9
        /// it opens. 69900 power is short of 2v2's 70000, and at 150000 the 7-crystal crazy entry
        /// still asks for 200000.
        /// </summary>
        [Fact]
        public void TheMenuGatesModesByCampaignLevelAndPower()
        {
            Boot();
            DialogConfirm dialog = Dialog();
            UIMultiplayer menu = Make<UIMultiplayer>();
            UIQuickPlay1vs1 oneVsOne = QuickPlayPopup();
            UIQickPlay2vs2 twoVsTwo = Make<UIQickPlay2vs2>(active: false);
            Engine.Tick();

            DecodeData.Set(GAMESTATE.LEVEL, 4);
            menu.btnQuickMatch1vs1.onClick.Invoke();
            Assert.False(oneVsOne.gameObject.activeSelf);
            Assert.Equal(Loc(LocalizationKey.msg_pass_x_lv_campaign_first, 4), dialog.txtMessage.text);

            DecodeData.Set(GAMESTATE.LEVEL, 9);
            ItemManager.combatPower = 69900;
            menu.btnQuickMatch1vs1.onClick.Invoke();
            Assert.True(oneVsOne.gameObject.activeSelf);
            menu.btnQuickMatch2vs2.onClick.Invoke();
            Assert.False(twoVsTwo.gameObject.activeSelf);
            Assert.Equal(Loc(LocalizationKey.txt_cp_at_least_x, 70000), dialog.txtMessage.text);

            // With the power, 2v2 opens; its 7-crystal crazy entry still wants 200000.
            ItemManager.combatPower = 150000;
            DecodeData.Set(GAMESTATE.CRYSTAl, 10);
            menu.btnQuickMatch2vs2.onClick.Invoke();
            Assert.True(twoVsTwo.gameObject.activeSelf);
            twoVsTwo.btnCrystal7.onClick.Invoke();
            Assert.Equal(Loc(LocalizationKey.txt_cp_at_least_x, 200000), dialog.txtMessage.text);
            // The refused crazy entry neither turned full skill on nor opened a room.
            Assert.False(ItemManager.isPvpFullSkill);
            Assert.Empty(Rooms.Rooms);
            AssertNoErrors();
        }

        /// <summary>
        /// Stored are 4 wins and 2 hearts, so the first two of the three heart objects show. The
        /// loss takes one heart, leaves wins at 4, logs a record whose lose count is 2 and goes
        /// back to ArenaHome.
        /// </summary>
        [Fact]
        public void ArenaShowsTheRunFindsAMatchAndALossTakesAHeart()
        {
            Boot();
            PlayerPrefs.SetInt("ArenaTotalWin", 4);
            PlayerPrefs.SetInt("ArenaRemainHeart", 2);
            Peer b = NewPeer();
            Make<PvPModeManager>();
            UIArenaProgress arena = Make<UIArenaProgress>(p => p.hearts = Enumerable.Range(0, 3).Select(i => new GameObject("heart")).ToArray());
            Engine.Tick();
            Assert.Equal("4", arena.win.text);
            Assert.Equal(new[] { true, true, false }, arena.hearts.Select(h => h.activeSelf));

            arena.playButton.onClick.Invoke();
            EnterRoom("RoomArena", 2);
            // B's arena config sets roomFilters to { 0 } directly, not from a power filter, so it
            // finds A's arena room.
            PvPGameConfig config = PvPGameConfig.CreateGameConfig(2, 0, BetType.Crystal, string.Empty, PVPType.PVPArena, 3);
            config.roomFilters = new[] { 0 };
            b.handler.QuickPlay(config);
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            Play("LoadingEndLessMulti", 2, b);

            // B reaches wave 4; A is shot down on wave 2 and loses a heart.
            b.handler.FireGameEvent(PvPSyncDataCode.GameDataChange, Opponent(wave: 4));
            Engine.Tick();
            // Wave 2 with no lives left ends A's run after B reached wave 4.
            Wave(2, 0);
            Engine.RunFor(1f);
            Assert.Equal(1, PlayerPrefs.GetInt("ArenaRemainHeart"));
            Assert.Equal(4, PlayerPrefs.GetInt("ArenaTotalWin"));
            Assert.Contains(GameApi.All("log"), call => call.TryGetValue("record", out object r) && Convert.ToInt32(((Dictionary<string, object>)r)["lose"]) == 2);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "ArenaHome", 10f));
            AssertNoErrors();
        }

        /// <summary>
        /// A quick 1000 stake at 95000 power against B. B reaches wave 5 and A is shot down on wave
        /// 3, so A loses: 500 - 28 = 472 points and 5000 - 1000 = 4000 gold.
        /// </summary>
        [Fact]
        public void ALostMatchCostsItsPointsAndIsListedInTheHistory()
        {
            Boot();
            DecodeData.Set(GAMESTATE.GOLD, 5000);
            DecodeData.Set(GAMESTATE.PVP_POINT, 500);
            CP(95000);
            Peer b = NewPeer();
            OpenMenu(2);
            UIQuickPlay1vs1 quick = QuickPlayPopup();
            quick.Show(false);
            quick.btnGoldBets[0].onClick.Invoke();
            EnterRoom("RoomPVP2", 2);
            b.handler.QuickPlay(QuickConfig(2, 1000, PVPType.PvP1vs1, 95000));
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            Play("LoadingEndLessMulti", 2, b);

            b.handler.FireGameEvent(PvPSyncDataCode.GameDataChange, Opponent(wave: 5));
            Engine.Tick();
            Wave(3, 0);
            Engine.RunFor(3f);

            // League 2 (95000 power) stakes 20 points, one more for every 25 A is ahead (200): 28.
            Assert.Equal(GameManager.State.LoseMulti, GameManager.state);
            Assert.Equal(28, RoomManager.losePointEnd);
            Assert.Equal(472, DecodeData.Get(GAMESTATE.PVP_POINT, 0));
            Assert.Equal(4000, GoldInapp.Instance.Gold);
            // The calculator counts one play against "rival", the id that Opponent makes by
            // lowering the name.
            Assert.Equal(1, new PVPPointCalculator().GetPlayCountThisOpponent("rival"));

            // The server keeps the match, and the history popup lists it.
            PvPUserHistory history = GameApi.All("pvpHistory").Select(h => JObject.FromObject(h).ToObject<PvPUserHistory>()).Single();
            // One opponent row, whose avatar gets a Button before the row wakes.
            ShowUserPvPHistory row = Make<ShowUserPvPHistory>(r => r.listOpponent = new List<DetailUserPvPHistory>
            {
                Make<DetailUserPvPHistory>(d => d.avatar.gameObject.AddComponent<Button>())
            });
            UiUserPvPHistory list = Make<UiUserPvPHistory>(p => p.listShow = new List<ShowUserPvPHistory> { row }, false);
            list.Show(new List<PvPUserHistory> { history }, new User { n = "Ace", k = "me" });
            Engine.Tick();
            // The change is shown with its sign, the stake with thousands separators.
            Assert.Equal("-28", row.txtChange.text);
            Assert.Equal("1,000", row.txtBet.text);
            Assert.Equal("Rival", row.listOpponent[0].txtName.text);
            Assert.True(row.listOpponent[0].obWin.activeSelf);
            AssertNoErrors();
        }

        /// <summary>
        /// The server record gives the player 250 points, the first season tier as claimed, and an
        /// open claim window with an hour left. The first stage pays 1000 gold, the season claim
        /// pays 1000 more, and once ontime is false a claim pays nothing and shows the res_stt02
        /// message.
        /// </summary>
        [Fact]
        public void RewardStagesAndSeasonTiersAreClaimedOnce()
        {
            Boot();
            GameApi.Put("pvpScore", "me", new Dictionary<string, object>
            {
                { "mine", new Dictionary<string, object> { { "id", "me" }, { "pvpPoint", 250 } } },
                { "claimed", 1 }, { "enable", true }, { "ontime", true }, { "tillEndMs", 3600000L }
            });
            Make<UIRewardAll>(r =>
            {
                r.sprItem = Enumerable.Range(0, 60).Select(i => new Sprite()).ToList();
                r.itemReward = new List<ItemRewardAll> { Make<ItemRewardAll>() };
            });
            DialogConfirm dialog = Dialog();
            // The combat list is set before the popup wakes; the popup starts inactive until Show.
            UIPVPReward reward = Make<UIPVPReward>(r => r.combatList = new float[] { 90000, 127000, 147000, 161000 }, false);
            reward.Show();
            Engine.Tick();
            // The popup's loading object stays active while it waits for the server, so each wait
            // ends when it hides.
            Assert.True(Engine.RunUntil(() => !reward.loading.activeSelf, 5f));

            // 250 points open the stages of 100 and 200 and the season tier of 200 (the first is taken).
            Assert.Equal(250, DecodeData.Get(GAMESTATE.PVP_POINT, 0));
            Assert.Equal(new[] { true, true, false }, reward.btnClaimStage.Take(3).Select(s => s.activeSelf));
            Assert.True(reward.btnClaimSeason[1].activeSelf);

            // Claiming stage 0 pays at once; its button is swapped for the claimed mark.
            reward.ClickClaimProgress(0);
            Assert.Equal(1000, GoldInapp.Instance.Gold);
            Assert.False(reward.btnClaimStage[0].activeSelf);
            Assert.True(reward.claimed[0].activeSelf);

            // The season claim goes to the server and is only paid when the answer comes, hence
            // the wait on loading.
            reward.ClickClaimSeason();
            Assert.True(Engine.RunUntil(() => !reward.loading.activeSelf, 5f));
            Assert.Equal(2000, GoldInapp.Instance.Gold);
            Assert.True(reward.claimedSeason[1].activeSelf);
            Assert.False(reward.btnClaimSeason[2].activeSelf); // the next tier wants 350

            // Once the reward window is over the server refuses a claim, and nothing is given.
            GameApi.Get("pvpScore", "me")["ontime"] = false;
            reward.ClickClaimSeason();
            Assert.True(Engine.RunUntil(() => !reward.loading.activeSelf, 5f));
            Assert.Equal(2000, GoldInapp.Instance.Gold);
            Assert.Equal(Loc(LocalizationKey.res_stt02), dialog.txtMessage.text);
            AssertNoErrors();
        }

        /// <summary>
        /// Players 1 to 55 send i × 10 points, then player10 sends again with 1000, which replaces
        /// its 100. Of the 55 entries the board keeps 50, dropping 10 to 50, so the lowest left is
        /// 60. Late's 20 is below that and is not let in, and player10 leads with Gold and 1 star.
        /// </summary>
        [Fact]
        public void TheLeaderboardKeepsTheTopFiftyByPointsWithBadges()
        {
            FiBPvPLeaderBoard board = FiBPvPLeaderBoard.Instance;
            Engine.Tick();

            // 55 players send their points; the board keeps the best 50, and a player's new
            // points replace the old.
            for (int i = 1; i <= 56; i++)
            {
                // The board takes the sender's id from PlayerPrefs currentID, so each send is made
                // under its own id, and the 56th is made under player10 again.
                PlayerPrefs.SetString("currentID", i <= 55 ? "player" + i : "player10");
                int points = i <= 55 ? i * 10 : 1000;
                // Badge and stars come from the points, through GetLevelPvP and
                // PvPBadgeInfo.Parse.
                PvPBadgeInfo badge = PvPBadgeInfo.Parse(PVPPointCalculator.GetLevelPvP(points));
                Send(callback => board.AddOrUpdatePvPLeaderBoard(new PvPRankUser(null, "P" + i, "", points, badge.stars, badge.badge), true, callback));
            }
            // A player below the lowest of a full board is not let in.
            PlayerPrefs.SetString("currentID", "late");
            Send(callback => board.AddOrUpdatePvPLeaderBoard(new PvPRankUser(null, "Late", "", 20, 1, PvPBadge.Bronze), true, callback));

            PvPRankUser[] top = null;
            PlayerPrefs.SetString("currentID", "player10");
            // The read's callback is wrapped, so the list is kept before Send's counter sees the
            // answer.
            Send(callback => board.ReadPvPLeaderboard(new PvPRankUser(null, "P10", "", 1000, 1, PvPBadge.Gold), true, true, (users, min) => { top = users; callback(users, min); }));

            Assert.Equal(50, top.Length);
            Assert.Equal(top.OrderByDescending(u => u.pvpPoint).Select(u => u.id), top.Select(u => u.id));
            Assert.Equal(("player10", 1000, PvPBadge.Gold, 1), (top[0].id, top[0].pvpPoint, top[0].badge, top[0].stars));
            Assert.Equal(60, top.Last().pvpPoint);
            Assert.DoesNotContain(top, u => u.id == "late");
            Assert.Equal((PvPBadge.Diamond, 3), (PvPBadgeInfo.Parse(15).badge, PvPBadgeInfo.Parse(15).stars));
            Assert.Equal((PvPBadge.Silver, 2), (PvPBadgeInfo.Parse(5).badge, PvPBadgeInfo.Parse(5).stars));
        }

        /// <summary>
        /// Four creates in a row, one for each turn count, check the stake chosen. The last room,
        /// clan-3, asks for 10000 gold, which B is given though it asked for 4 crystals. Paying it
        /// at the start leaves 15000 - 10000 = 5000.
        /// </summary>
        [Fact]
        public void ClanRoomsAreMadeByCodeWithTheStakeOfTheTurnsLeft()
        {
            PvPGameFlowHandler a = Boot();
            DecodeData.Set(GAMESTATE.GOLD, 15000);
            Peer b = NewPeer();
            ClanRoomManager clan = Make<ClanRoomManager>();

            // 2 turns left: 2 crystals; 1 or none: 4; 3 or more: 10000 gold.
            foreach ((int turns, int bet, BetType type) in new[] { (2, 2, BetType.Crystal), (1, 4, BetType.Crystal), (0, 4, BetType.Crystal), (3, 10000, BetType.Gold) })
            {
                GAMESTATE.turnPlayClanPvP = turns;
                clan.OnClickCreate("clan-" + turns);
                Assert.Equal((bet, type, PVPType.PvP1vs1Clan), (a.Config.bet, a.Config.betType, a.Config.pvpType));
            }
            // A single room is left, with the last code, clan-3, which B joins.
            Assert.Single(Rooms.Rooms);
            Assert.Equal(3, PvPGameManager.playerData.life);

            // The other clan's player joins by the code and takes its stake.
            PvPGameConfig join = PvPGameConfig.CreateGameConfig(2, 4, BetType.Crystal, "clan-3", PVPType.PvP1vs1Clan, 3);
            b.handler.JoinRoomWithCode(join);
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());
            // The room's stake and its type both replace what B's config asked for.
            Assert.Equal((10000, BetType.Gold), (join.bet, join.betType));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "LoadingClanEndLessMulti", 10f));
            Assert.Equal(5000, GoldInapp.Instance.Gold);
            Assert.Equal(PvPLevelGenerator.Instance.ToJsonString(), b.level);
            AssertNoErrors();
        }

        /// <summary>
        /// B makes the tour room by code. A, with isPvpClanTour set on the mode manager, joins
        /// through the join dialog and lands in RoomClanTour. There the room shows txt_power_tour,
        /// and starting play logs a BEGIN_CLAN_TOUR request with the server.
        /// </summary>
        [Fact]
        public void AClanTourRoomIsJoinedByCodeAndLoadsTheTourMatch()
        {
            Boot();
            Peer b = NewPeer();
            Make<PvPModeManager>(m => m.isPvpClanTour = true);
            ItemManager.maxPlayer = 2;
            PvPGameFlowHandler.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
            b.handler.CreateRoomWithCode(PvPGameConfig.CreateGameConfig(2, 0, BetType.Gold, "tour-5", PVPType.PVP1vs1ClanTour, 3));
            b.handler.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, Opponent());

            UIDialogJoin join = Make<UIDialogJoin>(active: false);
            join.Show();
            Engine.Tick();
            join.inputCode.text = "tour-5";
            join.btnJoin.onClick.Invoke();
            RoomManager room = EnterRoom("RoomClanTour", 2, tour: true);

            Assert.Equal(Loc("txt_power_tour"), room.champions.text);
            Assert.Equal(PVPType.PVP1vs1ClanTour, PvPGameFlowHandler.Instance.Config.pvpType);
            Play("LoadingMultiClanTour", 2, b);
            Assert.Contains(GameApi.All("log"), call => Convert.ToInt32(call["type"]) == (int)BraroTo.Message.AbiRequestType.BEGIN_CLAN_TOUR);
            AssertNoErrors();
        }

        // ---- the other devices: a second flow handler each, with a screen that records

        class Peer : PvPGameMonoBehaviour
        {
            /// <summary>
            /// The peer's own flow handler, on the same object; NewPeer sets it.
            /// </summary>
            public PvPGameFlowHandler handler;
            /// <summary>
            /// Every flow event this device is told about, in order; tests look for LoseGame,
            /// StartGame and StartLoadingGameScene here.
            /// </summary>
            public readonly List<PvPGameFlowEvent> events = new List<PvPGameFlowEvent>();
            /// <summary>
            /// The last level JSON synced to this device.
            /// </summary>
            public string level;

            /// <summary>
            /// The empty override keeps the base OnEnable from running; NewPeer registers the peer
            /// with its own handler instead.
            /// </summary>
            public override void OnEnable() { }
            public override void OnGameFlowEvent(PvPGameFlowEvent eventType) { events.Add(eventType); }
            public override void OnReceivedSyncLevelDataEvent(string jsonLevelData) { level = jsonLevelData; }

            /// <summary>
            /// Builds a level for CPRange.Range_2 with PvPLevelGenerator.Instance and returns that
            /// level as JSON.
            /// </summary>
            public override string CreateLevelData()
            {
                PvPLevelGenerator.Instance.CreateLevelData(CPRange.Range_2);
                return PvPLevelGenerator.Instance.ToJsonString();
            }
        }

        static Peer NewPeer(PVPMode mode = PVPMode.PVPSingle)
        {
            GameObject go = new GameObject("OtherDevice");
            // The peer survives the scene loads that the player's flow triggers.
            UnityEngine.Object.DontDestroyOnLoad(go);
            Peer peer = go.AddComponent<Peer>();
            peer.handler = go.AddComponent<PvPGameFlowHandler>();
            // The handler gets the event mode before the peer registers with it.
            peer.handler.SetPhotoEventCallback(mode);
            peer.handler.Register(peer);
            return peer;
        }

        static PvPPlayerData Opponent(string name = "Rival", int wave = 0, int life = 3)
        {
            // The id is the name in lower case, so the default opponent is "rival". Life defaults
            // to 3 and wave to 0; life 0 is what the tests send when a ship is shot down.
            return new PvPPlayerData { id = name.ToLower(), name = name, countryCode = "VN", cp = 90000, pvpPoint = 300, life = life, wave = wave, ownedShip = 2 };
        }

        static PvPGameConfig QuickConfig(int players, int bet, PVPType type, int cp)
        {
            PvPGameConfig config = PvPGameConfig.CreateGameConfig(players, bet, BetType.Gold, string.Empty, type, 3);
            // The same room filter the 1v1 popup uses is worked out from the given power. The
            // config is returned right after the call, so it holds only filters from a callback
            // that has already run.
            UIQuickPlay1vs1.GetQuickRoomFilter(config, cp, filters => config.roomFilters = filters);
            return config;
        }

        // ---- the player's device

        /// <summary>Starts the game; answers its flow handler (made first, so it is the game's Instance).</summary>
        static PvPGameFlowHandler Boot()
        {
            new GameObject("LoadStart").AddComponent<LoadStart>();
            // Reading the localization singleton makes it exist; NameUser is the nickname "Ace"
            // seen in the room's first seat, and two Ticks let LoadStart run.
            TSingleton<Localization.LocalizationManager>.Instance.GetType();
            PlayerPrefs.SetString("NameUser", "Ace");
            Engine.Tick();
            Engine.Tick();
            return PvPGameFlowHandler.Instance;
        }

        static void CP(int combatPower)
        {
            // The power is written both to PlayerPrefs under CheatCP and to the static, so code
            // reading either sees the same value.
            PlayerPrefs.SetInt("CheatCP", combatPower);
            ItemManager.combatPower = combatPower;
        }

        static string Loc(LocalizationKey key, object value = null)
        {
            return TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(key, value);
        }

        static string Loc(string key)
        {
            return TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(key);
        }

        /// <summary>The PvP menu scene's room screen, for a room of the size picked there.</summary>
        static void OpenMenu(int players)
        {
            Make<PvPModeManager>();
            // maxPlayer sets the size of the room the popups open.
            ItemManager.maxPlayer = players;
            PvPGameFlowHandler.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);
        }

        static UIQuickPlay1vs1 QuickPlayPopup()
        {
            return Make<UIQuickPlay1vs1>(p =>
            {
                // Three gold and two crystal bet buttons, each on its own object; the popup starts
                // inactive until Show.
                p.btnGoldBets = Enumerable.Range(0, 3).Select(i => new GameObject("bet").AddComponent<Button>()).ToArray();
                p.btnCrystalBets = Enumerable.Range(0, 2).Select(i => new GameObject("bet").AddComponent<Button>()).ToArray();
            }, false);
        }

        static DialogConfirm Dialog()
        {
            return Make<DialogConfirm>(active: false);
        }

        /// <summary>Waits for the room scene and puts its room screen in.</summary>
        static RoomManager EnterRoom(string scene, int players, bool team = false, bool tour = false)
        {
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == scene, 5f));
            // One profile per seat is made first, so the set-up can hand them to the room manager
            // before it wakes.
            PvPPlayerProfile[] profiles = Enumerable.Range(0, players).Select(i => Make<PvPPlayerProfile>()).ToArray();
            RoomManager room = team
                ? Make<PVPTeamRoomManager>(r => { r.playerProfiles = profiles; r.isPvPTeam = true; })
                : Make<RoomManager>(r => { r.playerProfiles = profiles; r.isClanTour = tour; });
            Engine.Tick();
            return room;
        }

        /// <summary>Waits for the match scene, puts the match screen in, and starts play once every side loaded it.</summary>
        static PvPGameManager Play(string loadingScene, int players, params Peer[] peers)
        {
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == loadingScene, 10f));
            // One slot per player. The manager gets the arena push behaviour, the HUD and the
            // gameplay UI before it wakes.
            PVPPlayerInGame[] slots = Enumerable.Range(0, players).Select(i => Make<PVPPlayerInGame>()).ToArray();
            PvPGameManager game = Make<PvPGameManager>(g =>
            {
                g.gameObject.AddComponent<BraroTo.PushPvPArenaBehaviour>();
                g.playerInGames = slots;
                g.multiPlayer = true;
                g.endless = true;
                g.hud = Make<MGCanvasHUD>();
                g.uiGameplayController = Make<UIGameplay>();
            });
            Engine.Tick();
            // Every side's level is loaded, as LevelManager reports it.
            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.LoadGamePlayCompleted);
            foreach (Peer peer in peers)
            {
                peer.handler.FireGameEvent(PvPSyncDataCode.LoadGamePlayCompleted);
            }
            // Waits until every peer has seen StartGame; with no peers, All is true at once.
            Assert.True(Engine.RunUntil(() => peers.All(p => p.events.Contains(PvPGameFlowEvent.StartGame)), 10f));
            Engine.Tick();
            return game;
        }

        /// <summary>The player's ship reaches a wave, as LevelManager sends it.</summary>
        static void Wave(int wave, int life = 3)
        {
            // The static playerData is changed in place, so the data sent carries the player's
            // other fields as they are.
            PvPGameManager.playerData.wave = wave;
            PvPGameManager.playerData.life = life;
            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
        }

        /// <summary>Runs a Firebase call and waits for its answer, which comes on the thread pool.</summary>
        static void Send(Action<OnReceivedLeaderBoardUserEvent> call)
        {
            int answers = 0;
            // The counter is bumped on the thread pool and read with Volatile.Read. SpinUntil
            // blocks the test thread for up to five seconds and ticks no engine frames.
            call((users, min) => Interlocked.Increment(ref answers));
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref answers) > 0, TimeSpan.FromSeconds(5)));
        }

        static void AssertNoErrors()
        {
            // The waves are prefabs (art), which are not here: LevelManager fails to load them.
            Assert.Empty(Engine.Errors.Where(e => !e.StackTrace.Contains("LevelManager._HandleLoadLevel")));
        }

        // ---- scene objects, wired as their prefabs are

        /// <summary>A component on a new object whose empty UI fields hold new UI objects, as its prefab's do.</summary>
        static T Make<T>(Action<T> set = null, bool active = true) where T : Component
        {
            // As with Place, the object stays inactive while fields are wired and set, so Awake
            // sees them. With active false it is left for Show to open.
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            Wire(component);
            set?.Invoke(component);
            if (active)
            {
                go.SetActive(true);
            }
            return component;
        }

        /// <summary>
        /// Field types that Wire fills with a new child; the match is on the exact type, so a field
        /// of a subtype is left alone.
        /// </summary>
        static readonly Type[] uiTypes = { typeof(Text), typeof(Image), typeof(Button), typeof(Toggle), typeof(InputField), typeof(TextMesh), typeof(RectTransform), typeof(Transform), typeof(ImageChange) };

        static void Wire(Component component)
        {
            // Only public instance fields are looked at, unlike the SerializeField-aware wiring in
            // the server tests.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                object value = field.GetValue(component);
                // A GameObject or listed UI field is filled only when it holds no live Unity
                // object.
                if ((type == typeof(GameObject) || uiTypes.Contains(type)) && !(value is UnityEngine.Object o && o != null))
                {
                    field.SetValue(component, Part(component.transform, type, field.Name));
                }
                else if ((type == typeof(GameObject[]) || type == typeof(ImageChange[])) && ((Array)value).Length == 0)
                {
                    // Empty GameObject and ImageChange arrays get 16 children each, named after
                    // the field and the index.
                    Array parts = Array.CreateInstance(type.GetElementType(), 16);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        parts.SetValue(Part(component.transform, type.GetElementType(), field.Name + i), i);
                    }
                    field.SetValue(component, parts);
                }
                else if (type == typeof(Sprite[]) && ((Array)value).Length == 0)
                {
                    // An empty Sprite array gets 16 new sprites.
                    field.SetValue(component, Enumerable.Range(0, 16).Select(i => new Sprite()).ToArray());
                }
            }
        }

        /// <summary>A child object: a label, or hidden when it is a GameObject (a panel shown on demand).</summary>
        static object Part(Transform parent, Type type, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            // Every child gets a Text first. A Text field returns that label, and any other part
            // shares its object with it.
            Text label = go.AddComponent<Text>();
            if (type == typeof(GameObject))
            {
                // A GameObject field gets the child back inactive.
                go.SetActive(false);
                return go;
            }
            if (type == typeof(Text) || type == typeof(Transform) || type == typeof(RectTransform))
            {
                return type == typeof(Text) ? label : (object)go.transform;
            }
            if (type == typeof(ImageChange))
            {
                // An ImageChange gets an Image and 16 sprites on the same object.
                go.AddComponent<Image>();
                ImageChange change = go.AddComponent<ImageChange>();
                change.listSprite = Enumerable.Range(0, 16).Select(i => new Sprite()).ToArray();
                return change;
            }
            // Any other listed type is added to the labelled object.
            return go.AddComponent(type);
        }
    }
}
