// Stand-in for the game's own servers (the game server, the clan server and the analytics server)
// that RequestBehaviour, ClanRequestBehaviour and ARRequestBehaviour post MessagePack to. It
// registers itself in the server registry for the client's URLs when the stand-ins load. A request
// is a contractless MessagePack map keyed by member name whose "type" picks the call (the code of
// the game's own AbiRequestType or ARRequestType, read by name); the answer is a map of the response's members, "status" 0 for success. The server keeps
// what the write calls send (clans, members, join requests, donations, sign-ins, boss damage, event
// coins, histories, every call in the log) as records in tables, and answers the read calls from
// them; a call it has nothing for answers an empty success. What the real servers are set up with
// (the world boss, a clan's boss, the event, players' profiles, reward histories, clan battles,
// PvP seasons) a test puts in with Put. No server rules beyond that and a tournament round's top
// list, which keeps each player's best game; nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Resolvers;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
    public static partial class GameApi
    {
        public static readonly string[] GameUrls =
        {
            "http://test.game-server.example/api1/as/pack",
            "http://as1.game-server.example/api1/as/pack",
            "http://as2.game-server.example/api1/as/pack",
            "http://test.game-server.example/api1/clan/pack",
            "http://clan1.game-server.example/api1/clan/pack",
            "http://clan2.game-server.example/api1/clan/pack",
        };

        public static readonly string[] ArUrls =
        {
            "http://test.game-server.example/api1/ar/pack",
            "http://ar1.game-server.example/api1/ar/pack",
            "http://ar2.game-server.example/api1/ar/pack",
        };

        // Status codes of the clan calls, as the client's Clan.ClanStt.
        const int NOT_FOUND = 1;
        const int NOT_ENOUGH_GOLD = 3;

        static readonly MessagePackSerializerOptions byName = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);
        static readonly Dictionary<string, Dictionary<string, Map>> tables = new Dictionary<string, Dictionary<string, Map>>();
        static int nextId;

        /// <summary>The server's clock (UTC); a test may set another.</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

#pragma warning disable CA2255 // the stand-ins are the application's part here: the servers are up when they load
        [ModuleInitializer]
        internal static void Start()
        {
            foreach (string url in GameUrls) Server.Register(url, request => Handle(request, false));
            foreach (string url in ArUrls) Server.Register(url, request => Handle(request, true));
        }
#pragma warning restore CA2255

        /// <summary>Forgets everything the server holds.</summary>
        public static void Reset()
        {
            lock (tables)
            {
                tables.Clear();
                nextId = 0;
            }
        }

        /// <summary>Puts a record in a table under a key, in place of the one there.</summary>
        public static void Put(string table, string key, Map record)
        {
            lock (tables) Table(table)[key] = record;
        }

        /// <summary>The record of a table under a key, or null.</summary>
        public static Map Get(string table, string key)
        {
            lock (tables)
            {
                Map record;
                return key != null && Table(table).TryGetValue(key, out record) ? record : null;
            }
        }

        /// <summary>The records of a table, in the order they came.</summary>
        public static List<Map> All(string table)
        {
            lock (tables) return Table(table).Values.ToList();
        }

        static Dictionary<string, Map> Table(string name)
        {
            Dictionary<string, Map> table;
            if (!tables.TryGetValue(name, out table)) tables[name] = table = new Dictionary<string, Map>();
            return table;
        }

        static Response Handle(Request request, bool analytics)
        {
            Map call;
            try { call = Normalize(MessagePackSerializer.Deserialize<object>(request.Body, byName)) as Map; }
            catch (MessagePackSerializationException) { call = null; }
            if (call == null) return new Response(400, new byte[0]);
            // The save-game calls are answered by the save-game stand-in (SaveGames) on the same URLs.
            string api = CallName(analytics ? "ARRequestType" : "BraroTo.Message.AbiRequestType", Int(call, "type"));
            if (!analytics && (api == "LINK_DEVICE_TO_SOCIAL" || api == "LOAD_GAME_VERSIONED" || api == "SAVE_GAME_VERSIONED")) return null;

            Map answer;
            lock (tables)
            {
                string type = api;
                Add("log", type, call);
                answer = analytics ? null : Answer(api, call);
            }
            answer = answer == null ? new Map() : new Map(answer);
            if (!answer.ContainsKey("status")) answer["status"] = 0;
            return new Response(200, MessagePackSerializer.Serialize<object>(answer, byName));
        }

        /// <summary>The name of a call's code in the game's own enum of codes (read by name, as the client sends them).</summary>
        static string CallName(string codes, int code)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(codes);
                if (type != null && type.IsEnum) return Enum.GetName(type, code) ?? code.ToString();
            }
            return code.ToString();
        }

        static Map Answer(string type, Map call)
        {
            TouchMember(Str(call, "userId"));
            switch (type)
            {
                case "GET_USER_SCORE": return UserScore(Str(call, "id"));
                case "READ_WORLD_BOSS_CONFIG": return Ok("boss", WorldBoss());
                case "JOIN_WORLD_BOSS": return JoinWorldBoss(call);
                case "READ_TOP_WORLD_BOSS": return TopWorldBoss(Str(call, "bossId"), Str(call, "id"), Int(call, "size"));
                case "DAMAGE_WORLD_BOSS": return DamageWorldBoss(call);
                case "PLAY_TOURNAMENT": return PlayTournament(call);
                case "UPDATE_TOP_TOURNAMENT": return UpdateTournament(call);
                case "READ_EVENT_INFO": return CurrentEvent();
                case "READ_AWARD_EVENT": return Get("eventAward", Str(call, "eventName") + "/" + Str(call, "userId"));
                case "PUSH_EVENT": return PushEvent(call);
                case "READ_TOP_EVENT": return TopEvent(call);
                case "CHECK_VERSION": return Get("version", Str(call, "platform"));
                case "TRANSFER_ACCOUNT": return TransferAccount(Str(call, "oldId"), Str(call, "newId"));
                case "PUSH_USER_PVP_HISTORY": Add("pvpHistory", null, MapOf(call, "history")); return null;
                case "READ_PVP_USER_SCORE": return Get("pvpScore", Str(call, "id"));
                case "CLAIM_PVP_REWARD": return ClaimPvPReward(Str(call, "id"));
                default: return AnswerClan(type, call);
            }
        }

        // --- profiles

        /// <summary>A profile ("user", by id) with its rank by PvP points among all and in its country.</summary>
        static Map UserScore(string id)
        {
            Map user = Get("user", id);
            if (user == null) return null;
            List<Map> users = All("user");
            long points = Long(user, "pvpPoint");
            int global = 1 + users.Count(u => Long(u, "pvpPoint") > points);
            int country = 1 + users.Count(u => Str(u, "country") == Str(user, "country") && Long(u, "pvpPoint") > points);
            return Ok("user", user, "rankGlobal", global.ToString(), "rankCountry", country.ToString());
        }

        static Map TransferAccount(string oldId, string newId)
        {
            foreach (string table in new[] { "user", "member" })
            {
                Map record = Get(table, oldId);
                if (record == null || newId == null) continue;
                Table(table).Remove(oldId);
                record[table == "user" ? "id" : "userId"] = newId;
                Put(table, newId, record);
            }
            return null;
        }

        // --- PvP seasons: "pvpScore" records by player id (mine: the player's score, claimed,
        // enable, ontime, tillEndMs, tillNextMs) put by a test; a claim takes the next season
        // reward while the reward window is on (ontime).

        static Map ClaimPvPReward(string id)
        {
            Map score = Get("pvpScore", id);
            if (!Bool(score, "ontime")) return Ok("accept", false, "claimed", Int(score, "claimed"));
            score["claimed"] = Int(score, "claimed") + 1;
            return Ok("accept", true, "claimed", score["claimed"]);
        }

        // --- world boss: "worldBoss" records (id, bossType, startHp, dead) put by a test, the one
        // with the highest id is on now; each player's damage is kept in "worldBossUser".

        static Map WorldBoss()
        {
            Map boss = All("worldBoss").OrderByDescending(b => Long(b, "id")).FirstOrDefault();
            if (boss == null) return null;
            string id = Str(boss, "id");
            long damage = All("worldBossUser").Where(u => Str(u, "bossId") == id).Sum(u => Long(u, "total"));
            Map state = new Map(boss);
            state["currHp"] = Math.Max(0, Long(boss, "startHp") - damage);
            state["dead"] = Bool(boss, "dead") || Long(state, "currHp") == 0;
            state["userCount"] = Int(Get("worldBossJoin", id), "count");
            return state;
        }

        /// <summary>Counts the players fighting the boss: a join adds one, a leave takes one off.</summary>
        static Map JoinWorldBoss(Map call)
        {
            string id = Str(call, "bossId");
            int count = Math.Max(0, Int(Get("worldBossJoin", id), "count") + (Bool(call, "left") ? -1 : 1));
            Put("worldBossJoin", id, Ok("count", count));
            return Ok("boss", WorldBoss());
        }

        static Map DamageWorldBoss(Map call)
        {
            Map user = MapOf(call, "user");
            if (user == null) return null;
            Put("worldBossUser", Str(user, "bossId") + "/" + Str(user, "id"), user);
            Map answer = TopWorldBoss(Str(user, "bossId"), Str(user, "id"), Int(call, "size"));
            answer["boss"] = WorldBoss();
            return answer;
        }

        /// <summary>The boss's players by total damage, the first size of them, and the asker's rank.</summary>
        static Map TopWorldBoss(string bossId, string userId, int size)
        {
            List<Map> users = All("worldBossUser").Where(u => Str(u, "bossId") == bossId).OrderByDescending(u => Long(u, "total")).ToList();
            return Ok("records", users.Take(size).Cast<object>().ToList(), "rank", Rank(users, u => Str(u, "id") == userId));
        }

        // --- tournaments: who entered each round ("tourPlay") and each player's best score ("tourUser").

        static Map PlayTournament(Map call)
        {
            string round = Str(call, "date") + "/" + Str(call, "start");
            Put("tourPlay", round + "/" + Str(call, "userId"), call);
            return null;
        }

        /// <summary>
        /// Keeps the player's best game of the round (the higher wave, on an equal wave the longer
        /// time) and answers the round's ranking by wave; rewards is what a test put in "tournament"
        /// for the round.
        /// </summary>
        static Map UpdateTournament(Map call)
        {
            string round = Str(call, "date") + "/" + Str(call, "start");
            Map user = MapOf(call, "user");
            Map best = user == null ? null : Get("tourUser", round + "/" + Str(user, "id"));
            if (user != null && (best == null || Long(user, "wave") > Long(best, "wave")
                || Long(user, "wave") == Long(best, "wave") && Seconds(Str(user, "maTime")) > Seconds(Str(best, "maTime"))))
            {
                Put("tourUser", round + "/" + Str(user, "id"), new Map(user) { { "round", round } });
            }
            List<Map> records = All("tourUser").Where(u => Str(u, "round") == round).OrderByDescending(u => Long(u, "wave")).ToList();
            int players = Math.Max(records.Count, All("tourPlay").Count(p => Str(p, "date") + "/" + Str(p, "start") == round));
            Map detail = Ok("players", players, "rewards", Int(Get("tournament", round), "rewards"), "records", records.Cast<object>().ToList());
            return Ok("detail", detail);
        }

        /// <summary>A game's time, "mm:ss", in seconds.</summary>
        static int Seconds(string time)
        {
            string[] parts = time.Split(':');
            return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
        }

        // --- events: "event" records (name, start, end, close in ms) put by a test, the one that
        // starts last is on now; "eventAward" records (award) by event and player; the coins each
        // player pushes are kept in "eventUser".

        static Map CurrentEvent()
        {
            return All("event").OrderByDescending(e => Long(e, "start")).FirstOrDefault();
        }

        static Map PushEvent(Map call)
        {
            Put("eventUser", Str(call, "eventName") + "/" + Str(call, "userId"), call);
            return null;
        }

        static Map TopEvent(Map call)
        {
            string eventName = Str(call, "eventName");
            List<Map> users = All("eventUser").Where(u => Str(u, "eventName") == eventName).OrderByDescending(u => Long(u, "coin"))
                .Select(u => Ok("userId", Str(u, "userId"), "name", Str(u, "name"), "coin", Int(u, "coin"), "level", Int(u, "level"))).ToList();
            string userId = Str(call, "userId");
            return Ok("records", users.Take(Int(call, "size")).Cast<object>().ToList(), "rank", Rank(users, u => Str(u, "userId") == userId));
        }

        // --- helpers

        static void Add(string table, string key, Map record)
        {
            if (record == null) return;
            Table(table)[key == null ? "" + ++nextId : key + "#" + ++nextId] = record;
        }

        /// <summary>The 1-based place of the first record that matches, or null.</summary>
        static string Rank(List<Map> ordered, Func<Map, bool> match)
        {
            int index = ordered.FindIndex(r => match(r));
            return index < 0 ? null : (index + 1).ToString();
        }

        static Map Ok(params object[] pairs)
        {
            Map map = new Map();
            for (int i = 0; i + 1 < pairs.Length; i += 2) map[(string)pairs[i]] = pairs[i + 1];
            return map;
        }

        static Map Fail(int status)
        {
            return Ok("status", status);
        }

        static long NowMs()
        {
            return (long)(Clock() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        static string Today()
        {
            return Clock().ToString("yyyy-MM-dd");
        }

        static object Normalize(object value)
        {
            var dict = value as Dictionary<object, object>;
            if (dict != null) return dict.ToDictionary(kv => kv.Key.ToString(), kv => Normalize(kv.Value));
            var array = value as object[];
            if (array != null) return array.Select(Normalize).ToList();
            return value;
        }

        static string Str(Map map, string key)
        {
            object value;
            return map != null && map.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }

        static long Long(Map map, string key)
        {
            object value;
            return map != null && map.TryGetValue(key, out value) && value != null && !(value is string) ? Convert.ToInt64(value) : 0;
        }

        static int Int(Map map, string key)
        {
            return (int)Long(map, key);
        }

        static bool Bool(Map map, string key)
        {
            object value;
            return map != null && map.TryGetValue(key, out value) && value is bool && (bool)value;
        }

        static Map MapOf(Map map, string key)
        {
            object value;
            return map != null && map.TryGetValue(key, out value) ? value as Map : null;
        }

        static List<long> Longs(Map map, string key)
        {
            object value;
            var list = map != null && map.TryGetValue(key, out value) ? value as List<object> : null;
            return list == null ? new List<long>() : list.Select(Convert.ToInt64).ToList();
        }
    }
}
