/*
 * Runs the tournament handler against the game API stub GameServer.GameApi and the Firebase
 * database, driving time forward with Engine. JoinRound writes a config and a round that is
 * already in play, then initialises the TournamentHandler singleton. Every state change goes into
 * states, and the last round info goes into shown. Send posts one result and waits for its
 * callback, while RunUntil advances time until a given state is reached. The tests cover keeping
 * the best result, ranking and rewards, claiming only once, the all-time top, the level generator,
 * and the timetable with its countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace Game.Tests
{
    public class TournamentTests : Fresh
    {
        [Fact]
        public void ARoundRanksTheWavesAndPaysThePlayersShareOnceWhenItsRewardsOpen()
        {
            TournamentHandler handler = JoinRound();
            // The round started 30 to 89 seconds ago and has two minutes of play, so the handler
            // starts out in OnGoing.
            Assert.Equal(EventState.OnGoing, states.Last());
            GAMESTATE.user_id = "u-me";
            handler.JoinTournament();
            Engine.Tick();
            // Joining records the config's entry requirement of 100 under the user id u-me.
            // Results, by contrast, are stored under the id "me".
            Assert.Equal(100, Convert.ToInt32(GameServer.GameApi.Get("tourPlay", round + "/u-me")["req"]));

            Send(handler, 12, "03:10");
            Assert.Equal(12, PlayerPrefs.GetInt("wave"));
            Assert.Equal("03:10", PlayerPrefs.GetString("matchTime"));
            Assert.Equal("03:10", GameServer.GameApi.Get("tourUser", round + "/me")["maTime"]);
            // With Ann on wave 20, the player on 12 and Bob on 5, the player ranks second. That
            // rank pays 30% of the 1000 pool, which is 300, plus 20 score and the NORMAL_CHEST
            // reward, read here as NormalChess.
            Assert.Equal(2, handler.MyTopPosition);
            Assert.Equal(300, handler.MyClaimReward);
            Assert.Equal(20, handler.MyClaimScore);
            Assert.Equal(RewardType.NormalChess, handler.MyClaimRewardChessType);

            // The servers publish the round's results in the database.
            Put("Tournament/Detail/" + round + "/1/PlayerInfo/me", Score("me", "Me", 12, null));
            // Play lasts two minutes, after which the round moves into its reward period.
            RunUntil(EventState.OnRewarding);
            // The displayed players come from the Detail entries and are ordered by wave: 20, 12,
            // 5.
            Assert.Equal(new[] { "a", "me", "b" }, shown.players.Select(p => p.id));
            Assert.Equal(1000, shown.totalRewards);
            Assert.True(handler.IsShowClaimButton());

            handler.Claim();
            Assert.Equal(20, PlayerPrefs.GetInt("ttscore"));
            // The database returns the stored number as a long.
            Assert.Equal(20L, ((Map)Read("Tournament/TopAll/me"))["score"]);

            // A second claim of the same round pays nothing.
            Assert.False(handler.IsShowClaimButton());
            // The pref still holds 20, so the second call added nothing.
            handler.Claim();
            Assert.Equal(20, PlayerPrefs.GetInt("ttscore"));
        }

        [Fact]
        public void AWorseGameKeepsTheBestWaveAndARewardNotClaimedBeforeTheEndIsLost()
        {
            TournamentHandler handler = JoinRound();
            Send(handler, 12, "03:10");
            // Wave 8 is below the stored 12, so neither the prefs nor the API entry change.
            Send(handler, 8, "05:00");
            Assert.Equal(12, PlayerPrefs.GetInt("wave"));
            Assert.Equal("03:10", PlayerPrefs.GetString("matchTime"));
            Assert.Equal(12, Convert.ToInt32(GameServer.GameApi.Get("tourUser", round + "/me")["wave"]));
            Assert.Equal(2, handler.MyTopPosition);
            // On an equal wave the longer game is the better one.
            Send(handler, 12, "03:40");
            // 03:20 is shorter than the stored 03:40 on the same wave, so it is ignored.
            Send(handler, 12, "03:20");
            Assert.Equal("03:40", GameServer.GameApi.Get("tourUser", round + "/me")["maTime"]);
            Assert.Equal("03:40", PlayerPrefs.GetString("matchTime"));

            RunUntil(EventState.OnRewarding);
            // Rewards run for two minutes before the round ends. After that, claiming writes
            // nothing to the database and the wave pref is back to 0.
            RunUntil(EventState.Ended);
            Assert.False(handler.IsShowClaimButton());
            handler.Claim();
            Assert.Equal(0, PlayerPrefs.GetInt("ttscore"));
            Assert.Null(Read("Tournament/TopAll"));
            Assert.Equal(0, PlayerPrefs.GetInt("wave"));
        }

        [Fact]
        public void ALastPlaceBeyondTheRewardsOfANewRoundPaysNothing()
        {
            // The stored round id differs from the id of the round that JoinRound creates.
            PlayerPrefs.SetString("currentTourId", "00:00:00");
            TournamentHandler handler = JoinRound();
            // Cy joins on wave 3, so a player on wave 1 comes fourth. That is past the three paid
            // ranks, and the handler reports position 0 with no reward.
            GameServer.GameApi.Put("tourUser", round + "/c", Score("c", "Cy", 3, round));
            Assert.True(Engine.RunUntil(() => states.Count > 0, 5f));
            Send(handler, 1, "01:00");
            Assert.Equal(0, handler.MyTopPosition);
            Assert.Equal(0, handler.MyClaimReward);
        }

        [Fact]
        public void AClaimEntersAFullAllTimeTopInPlaceOfTheLowestScore()
        {
            for (int i = 0; i < FirebaseTournament.MAX_TOP_ALL_USER; i++)
            {
                // The entries score 100, 110, 120 and so on, which makes p0 the lowest at 100.
                Put("Tournament/TopAll/p" + i, new Map { { "id", "p" + i }, { "nickname", "P" + i }, { "score", 100 + i * 10 }, { "totalMatchs", 1 } });
            }
            // Adding the 20 score for second place to this 94 gives 114. That beats p0 and p1
            // (110) but no other entry, so p0 is dropped and the player ranks second from the
            // bottom.
            PlayerPrefs.SetInt("ttscore", 94);
            TournamentHandler handler = JoinRound();
            Send(handler, 12, "03:10");
            RunUntil(EventState.OnRewarding);

            handler.Claim();

            Map topAll = (Map)Read("Tournament/TopAll");
            Assert.Equal(FirebaseTournament.MAX_TOP_ALL_USER, topAll.Count);
            Assert.False(topAll.ContainsKey("p0"));
            Assert.Equal(114L, ((Map)topAll["me"])["score"]);
            string myRank = null;
            handler.ReadTopAllTournamentUser((top, rank) => myRank = rank, true);
            Assert.Equal("49", myRank);
        }

        [Fact]
        public void TheGeneratorGivesFiveHundredStagesWithABossEveryFifthAndRisingHP()
        {
            // A fixed seed makes the generator's random choices the same on every run.
            UnityEngine.Random.InitState(9);
            TournamentLevelGenerator generator = new GameObject("TourLevels").AddComponent<TournamentLevelGenerator>();

            // Instance is expected to be the component added above, since the assertions read
            // generator.Levels.
            TournamentLevelGenerator.Instance.Init(CPRange.Range_1);
            TournamentLevelGenerator.Instance.GenerateLevel();

            List<TourLevelInfo> levels = generator.Levels.Cast<TourLevelInfo>().ToList();
            Assert.Equal(500, levels.Count);
            // The first three stages are easy: waves 1, 2 and 3 of levels up to 30.
            Assert.Equal(new[] { "-1", "-2", "-3" }, levels.Take(3).Select(l => l.levelName.Substring(l.levelName.IndexOf('-'))));
            // Substring(5, …) skips the five-letter "Level" prefix and reads the level number that
            // comes before the '-'.
            Assert.All(levels.Take(3), l => Assert.InRange(int.Parse(l.levelName.Substring(5, l.levelName.IndexOf('-') - 5)), 10, 30));
            // Bosses come every fifth stage and do not repeat while unplayed ones are left.
            Assert.Equal(25, levels.Where((l, i) => i % 5 == 0 && i > 0).Take(25).Select(l => l.levelName).Distinct().Count());
            List<TourLevelInfo> bosses = levels.Where((l, i) => i % 5 == 0 && i > 0).ToList();
            List<TourLevelInfo> waves = levels.Where((l, i) => i % 5 != 0 || i == 0).ToList();
            Assert.All(bosses, b => Assert.True(b.levelName.StartsWith("DataBossCampaign/LevelBoss") && b.bossHP > 0 && b.enemyHP == 0));
            Assert.All(waves, w => Assert.True(w.levelName.StartsWith("Level") && w.enemyHP > 0 && w.bossHP == 0));
            Assert.Equal(new[] { 2000f, 3000f, 4000f }, bosses.Take(3).Select(b => b.bossHP));
            Assert.Equal(new[] { 7f, 8f, 9f }, waves.Take(3).Select(w => w.enemyHP));
            // Each HP is at least the one before it; equal steps are allowed.
            Assert.All(waves.Zip(waves.Skip(1)), p => Assert.True(p.Second.enemyHP >= p.First.enemyHP));
            Assert.All(bosses.Zip(bosses.Skip(1)), p => Assert.True(p.Second.bossHP >= p.First.bossHP));
            Assert.Equal(50, waves.Take(50).Select(w => w.levelName).Distinct().Count());
            Assert.Equal(15, bosses.Take(15).Select(b => b.levelName).Distinct().Count());
        }

        [Fact]
        public void TheTimetableLaysOutTheRoundsAndTheClockCountsDownToTheNextOne()
        {
            ItemManager.tournamentLeague = 1;
            // Three rounds, each with 1 minute of play, 1 minute of rewards and 2 minutes of wait,
            // repeat every 4 minutes. Starting 4 minutes early puts the second round at the next
            // whole minute, 30 to 90 seconds away.
            DateTime first = NextMinute().AddMinutes(-4);
            string date = first.ToString("yyyy/MM/dd");
            PutConfig(date, first.ToString("HH:mm:ss"), 3, 1, 1, 2);

            TournamentTimeInfo[] rounds = TournamentTimeInfo.ParseList(TournamentConfig.Parse((Map)Read("Tournament/Config")));
            Assert.Equal(new[] { 0, 4, 8 }.Select(m => first.AddMinutes(m).ToString("HH:mm:ss")), rounds.Select(r => r.start));
            Assert.Equal(first.AddMinutes(1).ToString("HH:mm:ss"), rounds[0].reward);
            Assert.Equal(first.AddMinutes(2).ToString("HH:mm:ss"), rounds[0].end);

            TournamentHandler handler = TournamentHandler.Instance;
            var ticks = new List<string>();
            var fired = new List<EventFireState>();
            handler.onStartTimeTickEvent += ticks.Add;
            handler.OnTournamentEvent += fired.Add;
            handler.OnTournamentStateChange += (state, info) => states.Add(state);
            handler.Init("me", "u-me", "Me", LeagueType.League_1);

            // The countdown ticks until the second round starts, which fires StartTournament. The
            // limit of 90 matches the furthest that start can be.
            Assert.True(Engine.RunUntil(() => fired.Count > 0, 90f, 0.25f));
            Assert.Equal(EventFireState.StartTournament, fired.Single());
            Assert.True(ticks.Count > 1);
            // "HH:mm:ss" strings have a fixed width, so ordinal comparison orders them by time.
            Assert.True(string.CompareOrdinal(ticks[0], "00:01:30") <= 0);
            Assert.Equal(ticks.OrderByDescending(t => t, StringComparer.Ordinal), ticks);
            Assert.Equal("00:00:00", ticks.Last());
            Assert.Equal(EventState.OnGoing, states.Last());
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so these start empty every time.
        /// </summary>
        readonly List<EventState> states = new List<EventState>();
        UITourInfo shown;
        string round;

        /// <summary>
        /// Puts a round on that has 30 to 90 seconds of play left (then 2 minutes of rewards), with
        /// a pool of 1000 gold, Ann (wave 20) and Bob (wave 5) in it, and lets the player in; ranks
        /// 1 to 3 get 50, 30 and 20% of the pool and 30, 20 and 10 score.
        /// </summary>
        TournamentHandler JoinRound()
        {
            ItemManager.tournamentLeague = 1;
            ItemManager.activeTourCP = CPRange.Range_1;
            DateTime start = NextMinute().AddMinutes(-2);
            string date = start.ToString("yyyy/MM/dd"), time = start.ToString("HH:mm:ss");
            round = date + "/" + time;
            // One round, with 2 minutes of play, 2 minutes of rewards and 1 minute of wait.
            PutConfig(date, time, 1, 2, 2, 1);
            GameServer.GameApi.Put("tournament", round, new Map { { "rewards", 1000 } });
            GameServer.GameApi.Put("tourUser", round + "/a", Score("a", "Ann", 20, round));
            GameServer.GameApi.Put("tourUser", round + "/b", Score("b", "Bob", 5, round));
            // The published results repeat Ann and Bob without a round field; the player's own
            // entry is added later by a test.
            Put("Tournament/Detail/" + round + "/1", new Map
            {
                { "players", 3 }, { "rewards", 1000 },
                { "PlayerInfo", new Map { { "b", Score("b", "Bob", 5, null) }, { "a", Score("a", "Ann", 20, null) } } },
            });
            TournamentHandler handler = TournamentHandler.Instance;
            // Records every state and keeps the info of the latest change for the tests to
            // inspect.
            handler.OnTournamentStateChange += (state, info) => { states.Add(state); shown = info; };
            handler.Init("me", "u-me", "Me", LeagueType.League_1);
            return handler;
        }

        static void Send(TournamentHandler handler, int wave, string time)
        {
            bool sent = false;
            handler.SendUserMatchInfo(wave, time, () => sent = true);
            // The callback is what proves the result was sent, so the helper waits for it with a
            // limit of 5.
            Assert.True(Engine.RunUntil(() => sent, 5f));
        }

        void RunUntil(EventState state)
        {
            Assert.True(Engine.RunUntil(() => states.Last() == state, 150f, 0.25f));
        }

        /// <summary>
        /// The whole minute 30 to 90 seconds ahead of the game's clock. The rounds keep only their
        /// time of day, so a round of a test must not cross midnight: near it, the clock is run
        /// past it.
        /// </summary>
        static DateTime NextMinute()
        {
            DateTime now = AsynDateTime.Now;
            // A round kept only by time of day must not wrap past midnight, so the clock is moved
            // out of the window from 23:45 to 00:05.
            if (now.TimeOfDay > new TimeSpan(23, 45, 0) || now.TimeOfDay < new TimeSpan(0, 5, 0))
            {
                // From the 23:00 hour this targets 00:05 of the next day; just after midnight it
                // targets 00:05 of the same day.
                DateTime safe = now.Date.AddDays(now.Hour == 23 ? 1 : 0).AddMinutes(5);
                Engine.RunFor((float)(safe - now).TotalSeconds, 1f);
            }
            DateTime time = AsynDateTime.Now.AddSeconds(90);
            // Dropping the seconds from a time 90 seconds ahead leaves a minute 31 to 90 seconds
            // away.
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, DateTimeKind.Utc);
        }

        static void PutConfig(string date, string startTime, int numTour, int playDur, int rewardDur, int waitDur)
        {
            Put("Tournament/Config", new Map
            {
                { "date", date }, { "startTime", startTime }, { "numTour", numTour }, { "playDur", playDur },
                { "rewardDur", rewardDur }, { "waitDur", waitDur }, { "bonusType", "Gold" }, { "req", 100 },
                { "rankRewards", new List<object> { Rank(50, 30, "EPIC_CHEST"), Rank(30, 20, "NORMAL_CHEST"), Rank(20, 10, "NORMAL_CHEST") } },
            });
        }

        static Map Rank(int percentGold, int score, string chest)
        {
            return new Map { { "rewards", new List<object> { Reward("PERCENT_GOLD", percentGold), Reward("SCORE", score), Reward(chest, 1) } } };
        }

        static Map Reward(string type, int amount)
        {
            return new Map { { "rewardType", type }, { "amount", amount } };
        }

        static Map Score(string id, string nickname, int wave, string round)
        {
            Map score = new Map { { "id", id }, { "nickname", nickname }, { "wave", wave }, { "maTime", "04:00" } };
            // Only entries written to the game API carry the round.
            if (round != null) score["round"] = round;
            return score;
        }

        static void Put(string path, object value)
        {
            // The transaction sets the value whatever was stored there before.
            FirebaseDatabase.DefaultInstance.RootReference.Child(path).RunTransaction(data =>
            {
                data.Value = value;
                return TransactionResult.Success(data);
            });
        }

        static object Read(string path)
        {
            // Blocks until the read completes. It returns null when nothing is stored at the path,
            // which the ended-round test relies on.
            return FirebaseDatabase.DefaultInstance.RootReference.Child(path).GetValueAsync().Result.Value;
        }
    }
}
