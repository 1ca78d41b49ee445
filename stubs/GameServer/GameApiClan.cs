// Stand-in for the game's clan server (part of GameApi, see there): clans ("clan", by clan id) and
// their members ("member", by player id), join requests, donations, sign-ins, clan points, the clan
// shop's gold, clan battle requests and histories, the clan tour and the clan bosses. A test puts in
// what the real server is set up with: "clanBoss" records by clan id (bossId, startHp a part,
// freeTurn a day), "clanHistory" reward histories (userId, time, rank, point), "clanPvPReq" battle
// requests (reqId, fromClanId, toClanId, status), "clanPvPMatch" battles by clan id, "clanMarket"
// shop settings by player id (resetRemain) and "clanAccum" claims by player id (accum).
using System;
using System.Collections.Generic;
using System.Linq;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace GameServer
{
    public static partial class GameApi
    {
        /// <summary>The members a new clan has room for.</summary>
        public static int ClanMaxSize = 30;

        // Join request status, as the client's Clan.JoinClanReqStatus.
        const int PENDING = 0;
        const int APPROVED = 1;
        const int REJECTED = 2;

        static Map AnswerClan(string type, Map call)
        {
            string userId = Str(call, "userId");
            Map member = Get("member", userId);
            Map clan = member == null ? null : Get("clan", Str(member, "clanId"));
            switch (type)
            {
                case "READ_MEMBER_INFO":
                    return member == null ? null : Ok("member", member, "clan", clan, "rank", ClanRank(clan), "pvpMatch", clan == null ? null : Get("clanPvPMatch", Str(clan, "clanId")));
                case "CREATE_CLAN": return CreateClan(userId, Str(call, "name"), MapOf(call, "clan"));
                case "EDIT_CLAN": return EditClan(clan, MapOf(call, "clan"));
                case "SEARCH_CLAN":
                    string text = (Str(call, "name") ?? "").ToLowerInvariant();
                    return Clans(All("clan").Where(c => (Str(c, "name") ?? "").ToLowerInvariant().Contains(text)));
                case "READ_TOP_CLAN": return Clans(ByPoint(All("clan"), "clanPoint").Take(Int(call, "size")));
                case "FETCH_RANDOM_CLAN": return Clans(All("clan"));
                case "ASK_JOIN_CLAN": return AskJoinClan(call);
                case "FETCH_JOIN_CLAN":
                    return Reqs(All("joinReq").Where(r => clan != null && Str(r, "clanId") == Str(clan, "clanId") && Int(r, "status") == PENDING));
                case "FETCH_SENT_JOIN_CLAN": return Reqs(All("joinReq").Where(r => Str(r, "userId") == userId));
                case "APPROVE_JOIN_CLAN": return ApproveJoinClan(Str(call, "reqId"), Bool(call, "approve"));
                case "DONATE_CLAN": return DonateClan(member, clan, Long(call, "gold"));
                case "CHECK_DONATE_CLAN": return Ok("canDonate", !Done("donate", userId));
                case "LEAVE_CLAN": return LeaveClan(member, clan);
                case "DELETE_CLAN": return DeleteClan(clan);
                case "KICK_MEMBER": return LeaveClan(Get("member", Str(call, "memberId")), clan);
                case "RELINQUISH_LEADER": return RelinquishLeader(clan, Get("member", Str(call, "memberId")));
                case "READ_TOP_MEMBER":
                    Map shown = Int(call, "clanId") == 0 ? clan : Get("clan", Str(call, "clanId"));
                    if (shown == null) return Fail(NOT_FOUND);
                    List<Map> members = ByPoint(All("member").Where(m => Str(m, "clanId") == Str(shown, "clanId")), "point").ToList();
                    return Ok("members", members.Cast<object>().ToList(), "rank", ClanRank(shown));
                case "READ_HISTORY_TOP_MEMBER":
                    return Ok("histories", All("clanHistory").Where(h => Str(h, "userId") == userId).OrderByDescending(h => Long(h, "time")).Cast<object>().ToList());
                case "CHECK_ATTEND": return Ok("attend", Done("attend", userId) ? 0 : 1);
                case "ATTEND_CLAN": return AttendClan(member, clan);
                case "CHECK_CLAIM_ACCUM": return Get("clanAccum", userId);
                case "READ_CLAN_MARKET": return Get("clanMarket", userId);
                case "CONSUME_CLAN_GOLD": return ConsumeClanGold(member, Long(call, "gold"));
                case "CONTRIBUTE_CLAN_POINT": return ContributeClanPoint(member, clan, Int(call, "supply"), Long(call, "point"));
                case "VIP_BENEFIT_CLAN":
                    if (member != null) member["vip"] = Int(call, "vip");
                    return null;
                case "FETCH_SENT_CLAN_PVP": return ClanPvPReqs(clan, "fromClanId", "toClanId");
                case "FETCH_RECEIVED_CLAN_PVP": return ClanPvPReqs(clan, "toClanId", "fromClanId");
                case "CANCEL_SENT_CLAN_PVP":
                    return Table("clanPvPReq").Remove(Str(call, "reqId") ?? "") ? null : Fail(NOT_FOUND);
                case "STORE_CLAN_PVP_HISTORY": Add("clanPvPHistory", userId, MapOf(call, "history")); return null;
                case "READ_CLAN_TOUR":
                    return Ok("mine", TourRecord("user/" + userId, userId), "myClan", clan == null ? null : TourRecord("clan/" + Str(clan, "clanId"), Str(clan, "clanId")));
                case "BEGIN_CLAN_TOUR": return CountTour(userId, clan, "playCount");
                case "PUSH_CLAN_TOUR_RESULT": return Bool(call, "win") ? CountTour(userId, clan, "winCount") : null;
                case "READ_CLAN_BOSS_CONFIG": return ClanBossConfig(userId, member, clan);
                case "MODIFY_CLAN_BOSS": return ModifyClanBoss(clan, Int(call, "hour"));
                case "JOIN_CLAN_BOSS": Add("clanBossJoin", userId, new Map(call) { { "day", Today() } }); return null;
                case "DAMAGE_CLAN_BOSS": Add("clanBossDamage", userId, call); return null;
                case "READ_TOP_CLAN_BOSS": return Ok("records", TopClanBoss(Str(call, "clanId")).Cast<object>().ToList());
                default: return null;
            }
        }

        /// <summary>A member's last activity is the time of the member's last clan call.</summary>
        static void TouchMember(string userId)
        {
            Map member = Get("member", userId);
            if (member != null) member["actTime"] = NowMs();
        }

        static Map NewMember(string userId, string name, string clanId)
        {
            Map member = Ok("userId", userId, "name", name, "clanId", int.Parse(clanId), "point", 0L, "gold", 0L, "actTime", NowMs(), "contribute", new List<object> { 0, 0, 0, 0, 0 });
            Put("member", userId, member);
            return member;
        }

        static Map CreateClan(string userId, string name, Map settings)
        {
            if (settings == null) return Fail(NOT_FOUND);
            string clanId = (All("clan").Select(c => Int(c, "clanId")).DefaultIfEmpty(0).Max() + 1).ToString();
            Map clan = new Map(settings);
            clan["clanId"] = int.Parse(clanId);
            clan["clanPoint"] = 0L;
            clan["clanGold"] = 0L;
            clan["memberCount"] = 1;
            clan["maxSize"] = ClanMaxSize;
            clan["leaderId"] = userId;
            clan["leaderName"] = name;
            Put("clan", clanId, clan);
            NewMember(userId, name, clanId);
            return Ok("clan", clan);
        }

        static Map EditClan(Map clan, Map settings)
        {
            if (clan == null || settings == null) return Fail(NOT_FOUND);
            foreach (string key in new[] { "name", "description", "reqLevel", "joinFee", "avatar", "avatarVip" })
            {
                if (settings.ContainsKey(key)) clan[key] = settings[key];
            }
            return Ok("clan", clan);
        }

        static Map AskJoinClan(Map call)
        {
            Map clan = Get("clan", Str(call, "clanId"));
            if (clan == null) return Fail(NOT_FOUND);
            string reqId = "req" + (Table("joinReq").Count + 1);
            Put("joinReq", reqId, Ok("reqId", reqId, "userId", Str(call, "userId"), "name", Str(call, "name"), "cp", Int(call, "cp"),
                "clanId", Int(clan, "clanId"), "clanName", Str(clan, "name"), "status", PENDING, "time", NowMs()));
            return null;
        }

        /// <summary>An approved request makes its player a member of the clan.</summary>
        static Map ApproveJoinClan(string reqId, bool approve)
        {
            Map req = Get("joinReq", reqId);
            Map clan = req == null ? null : Get("clan", Str(req, "clanId"));
            if (clan == null) return Fail(NOT_FOUND);
            req["status"] = approve ? APPROVED : REJECTED;
            if (approve)
            {
                NewMember(Str(req, "userId"), Str(req, "name"), Str(clan, "clanId"));
                clan["memberCount"] = Int(clan, "memberCount") + 1;
            }
            return null;
        }

        /// <summary>The gold goes to the clan and to the member's clan gold; the donation counts 100 points.</summary>
        static Map DonateClan(Map member, Map clan, long gold)
        {
            if (clan == null) return Fail(NOT_FOUND);
            clan["clanGold"] = Long(clan, "clanGold") + gold;
            member["gold"] = Long(member, "gold") + gold;
            member["point"] = Long(member, "point") + 100;
            Add("donate", Str(member, "userId"), Ok("userId", Str(member, "userId"), "gold", gold, "day", Today()));
            return Ok("clanGold", clan["clanGold"], "gold", member["gold"]);
        }

        /// <summary>The sign-in counts 100 points to the member and to the clan.</summary>
        static Map AttendClan(Map member, Map clan)
        {
            if (clan == null) return Fail(NOT_FOUND);
            member["point"] = Long(member, "point") + 100;
            clan["clanPoint"] = Long(clan, "clanPoint") + 100;
            Add("attend", Str(member, "userId"), Ok("userId", Str(member, "userId"), "day", Today()));
            return null;
        }

        /// <summary>Whether the player has a record of the table today.</summary>
        static bool Done(string table, string userId)
        {
            return All(table).Any(r => Str(r, "userId") == userId && Str(r, "day") == Today());
        }

        static Map LeaveClan(Map member, Map clan)
        {
            if (member == null || clan == null || Str(member, "clanId") != Str(clan, "clanId")) return Fail(NOT_FOUND);
            member["clanId"] = 0;
            clan["memberCount"] = Math.Max(0, Int(clan, "memberCount") - 1);
            return null;
        }

        static Map DeleteClan(Map clan)
        {
            if (clan == null) return Fail(NOT_FOUND);
            foreach (Map member in All("member").Where(m => Str(m, "clanId") == Str(clan, "clanId"))) member["clanId"] = 0;
            Table("clan").Remove(Str(clan, "clanId"));
            return null;
        }

        static Map RelinquishLeader(Map clan, Map leader)
        {
            if (clan == null || leader == null || Str(leader, "clanId") != Str(clan, "clanId")) return Fail(NOT_FOUND);
            clan["leaderId"] = Str(leader, "userId");
            clan["leaderName"] = Str(leader, "name");
            return null;
        }

        static Map ConsumeClanGold(Map member, long gold)
        {
            if (member == null) return Fail(NOT_FOUND);
            if (Long(member, "gold") < gold) return Fail(NOT_ENOUGH_GOLD);
            member["gold"] = Long(member, "gold") - gold;
            return Ok("gold", member["gold"]);
        }

        static Map ContributeClanPoint(Map member, Map clan, int supply, long point)
        {
            if (clan == null) return Fail(NOT_FOUND);
            member["point"] = Long(member, "point") + point;
            clan["clanPoint"] = Long(clan, "clanPoint") + point;
            List<object> contribute = Longs(member, "contribute").Select(v => (object)(int)v).ToList();
            while (contribute.Count <= supply) contribute.Add(0);
            contribute[supply] = (int)contribute[supply] + (int)point;
            member["contribute"] = contribute;
            return null;
        }

        /// <summary>The clan's place by clan points, from 1.</summary>
        static string ClanRank(Map clan)
        {
            if (clan == null) return null;
            return Rank(ByPoint(All("clan"), "clanPoint").ToList(), c => Str(c, "clanId") == Str(clan, "clanId"));
        }

        static IEnumerable<Map> ByPoint(IEnumerable<Map> records, string key)
        {
            return records.OrderByDescending(r => Long(r, key));
        }

        static Map Clans(IEnumerable<Map> clans)
        {
            return Ok("clans", clans.Cast<object>().ToList());
        }

        static Map Reqs(IEnumerable<Map> reqs)
        {
            return Ok("reqs", reqs.Cast<object>().ToList());
        }

        /// <summary>The clan's battle requests, each shown with the other clan.</summary>
        static Map ClanPvPReqs(Map clan, string ownSide, string otherSide)
        {
            if (clan == null) return Fail(NOT_FOUND);
            var reqs = new List<object>();
            foreach (Map req in All("clanPvPReq").Where(r => Str(r, ownSide) == Str(clan, "clanId")))
            {
                Map other = Get("clan", Str(req, otherSide));
                reqs.Add(Ok("reqId", Str(req, "reqId"), "clanId", Int(req, otherSide), "clanName", Str(other, "name"), "avatar", Int(other, "avatar"),
                    "avatarVip", Int(other, "avatarVip"), "clanPoint", Long(other, "clanPoint"), "status", Int(req, "status")));
            }
            return Ok("reqs", reqs);
        }

        static Map TourRecord(string key, string id)
        {
            Map record = Get("clanTour", key);
            return Ok("id", id, "playCount", Int(record, "playCount"), "winCount", Int(record, "winCount"));
        }

        /// <summary>Counts a clan tour game for the player and the player's clan.</summary>
        static Map CountTour(string userId, Map clan, string counter)
        {
            var keys = new List<string> { "user/" + userId };
            if (clan != null) keys.Add("clan/" + Str(clan, "clanId"));
            foreach (string key in keys)
            {
                Map record = Get("clanTour", key) ?? new Map();
                record[counter] = Int(record, counter) + 1;
                Put("clanTour", key, record);
            }
            return null;
        }

        /// <summary>
        /// The clan's boss with each part's HP after the damage done to it, the free turns the player
        /// has left today and the player's line of its ranking.
        /// </summary>
        static Map ClanBossConfig(string userId, Map member, Map clan)
        {
            if (clan == null) return Fail(NOT_FOUND);
            string clanId = Str(clan, "clanId");
            Map boss = ClanBoss(clanId);
            int joins = All("clanBossJoin").Count(j => Str(j, "userId") == userId && Str(j, "day") == Today());
            Map record = TopClanBoss(clanId).FirstOrDefault(r => Str(r, "userId") == userId) ?? Ok("userId", userId, "name", Str(member, "name"), "score", 0L);
            return Ok("boss", boss, "remainFree", Math.Max(0, Int(boss, "freeTurn") - joins), "record", record);
        }

        static Map ModifyClanBoss(Map clan, int hour)
        {
            if (clan == null) return Fail(NOT_FOUND);
            string clanId = Str(clan, "clanId");
            Map boss = Get("clanBoss", clanId) ?? Ok("bossId", int.Parse(clanId), "clanId", int.Parse(clanId));
            boss["hour"] = hour;
            Put("clanBoss", clanId, boss);
            return Ok("boss", ClanBoss(clanId));
        }

        static Map ClanBoss(string clanId)
        {
            Map boss = Get("clanBoss", clanId);
            if (boss == null) return null;
            List<long> start = Longs(boss, "startHp");
            List<long> hp = new List<long>(start);
            foreach (Map damage in All("clanBossDamage").Where(d => Str(d, "bossId") == Str(boss, "bossId")))
            {
                List<long> parts = Longs(damage, "damage");
                for (int i = 0; i < hp.Count && i < parts.Count; i++) hp[i] = Math.Max(0, hp[i] - parts[i]);
            }
            Map state = new Map(boss);
            state["currHp"] = hp.Cast<object>().ToList();
            return state;
        }

        /// <summary>The players of the clan's boss by the damage they did in all.</summary>
        static List<Map> TopClanBoss(string clanId)
        {
            Map boss = Get("clanBoss", clanId);
            if (boss == null) return new List<Map>();
            return All("clanBossDamage").Where(d => Str(d, "bossId") == Str(boss, "bossId")).GroupBy(d => Str(d, "userId"))
                .Select(g => Ok("userId", g.Key, "name", Str(g.Last(), "name"), "score", g.Sum(d => Longs(d, "damage").Sum())))
                .OrderByDescending(r => Long(r, "score")).ToList();
        }
    }
}
