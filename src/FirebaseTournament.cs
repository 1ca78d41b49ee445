using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using UnityEngine;

/// <summary>
/// The tournament's data in the Firebase realtime database: the config with the rank rewards,
/// each round's detail per league (players, reward pool, results) and the all-time top of
/// tournament scores. Callbacks get null when the database call fails.
/// Layout: Tournament/Config (the TournamentConfig keys and rankRewards, a list by rank of
/// {rewards: [{rewardType, amount}]}), Tournament/Detail/{date}/{start}/{league} (players,
/// rewards, PlayerInfo: {id: player}) and Tournament/TopAll/{id} (id, nickname, score, totalMatchs).
/// </summary>
public class FirebaseTournament
{
    public const int MAX_TOP_ALL_USER = 50;

    public const string NODE_TOURNAMENT = "Tournament";
    public const string NODE_CONFIG = "Config";
    public const string NODE_DETAIL = "Detail";
    public const string NODE_TOP_ALL = "TopAll";

    private const string KEY_RANK_REWARDS = "rankRewards";
    private const string KEY_REWARDS = "rewards";
    private const string KEY_REWARD_TYPE = "rewardType";
    private const string KEY_AMOUNT = "amount";
    private const string KEY_SCORE = "score";
    private const string KEY_TOTAL_MATCHS = "totalMatchs";

    private DatabaseReference TournamentNode
    {
        get { return FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_TOURNAMENT); }
    }

    /// <summary>
    /// Reads the config and its rank rewards (best rank first); null and an empty list when there
    /// is no config or the read fails.
    /// </summary>
    public void ReadTournamentConfig(Action<TournamentConfig, List<BraroTo.Data.TournamentReward>> callback)
    {
        OnAnswer(TournamentNode.Child(NODE_CONFIG).GetValueAsync(), snapshot =>
        {
            TournamentConfig config = null;
            List<BraroTo.Data.TournamentReward> rankRewards = new List<BraroTo.Data.TournamentReward>();
            Dictionary<string, object> configDict = snapshot != null ? snapshot.Value as Dictionary<string, object> : null;
            if (configDict != null)
            {
                config = TournamentConfig.Parse(configDict);
                object rewards;
                configDict.TryGetValue(KEY_RANK_REWARDS, out rewards);
                rankRewards = ParseRankRewards(rewards as List<object>);
            }
            if (callback != null)
            {
                callback(config, rankRewards);
            }
        });
    }

    /// <summary>
    /// Reads the round that starts at the given date and time for the player's league, its
    /// results sorted best first; a round nobody has joined yet is empty. Null when the read
    /// fails.
    /// </summary>
    public void ReadTournamentDetail(string date, string start, Action<TournamentDetail> callback)
    {
        OnAnswer(DetailNode(date, start).GetValueAsync(), snapshot =>
        {
            TournamentDetail detail = null;
            if (snapshot != null)
            {
                Dictionary<string, object> detailDict = snapshot.Value as Dictionary<string, object>;
                detail = TournamentDetail.Parse(detailDict ?? new Dictionary<string, object>());
                Array.Sort(detail.playerInfos);
            }
            if (callback != null)
            {
                callback(detail);
            }
        });
    }

    /// <summary>
    /// Reads the all-time top, best score first, and the player's place in it (1 for the first,
    /// empty when the player is not in it). The list is null when the read fails.
    /// </summary>
    public void ReadTopAllTournamentInfo(PlayerInfo player, Action<List<TopPlayerInfo>, string> callback)
    {
        OnAnswer(TournamentNode.Child(NODE_TOP_ALL).GetValueAsync(), snapshot =>
        {
            List<TopPlayerInfo> topUsers = snapshot != null ? ParseTopUsers(snapshot.Value as Dictionary<string, object>) : null;
            if (callback != null)
            {
                callback(topUsers, FindRank(topUsers, player != null ? player.id : null));
            }
        });
    }

    /// <summary>
    /// Puts the user's total score in the all-time top: an entry already there keeps the better
    /// score and counts one more match; a new user enters while there is room, or in place of the
    /// lowest score when it beats it. Answers the user's score in the top (the given score when
    /// the user did not get in), the top best first and the user's place.
    /// </summary>
    public void AddOrUpdateTopAllTournamentUser(TopPlayerInfo user, Action<int, List<TopPlayerInfo>, string> callback)
    {
        int newestBestScore = user.score;
        Task<DataSnapshot> transaction = TournamentNode.Child(NODE_TOP_ALL).RunTransaction(mutableData =>
        {
            Dictionary<string, object> topAll = mutableData.Value as Dictionary<string, object>;
            if (topAll == null)
            {
                topAll = new Dictionary<string, object>();
            }
            Dictionary<string, object> entry = user.ToDictionary();
            entry[KEY_TOTAL_MATCHS] = user.totalMatchs;
            object oldValue;
            if (topAll.TryGetValue(user.id, out oldValue))
            {
                Dictionary<string, object> old = oldValue as Dictionary<string, object>;
                newestBestScore = Mathf.Max(user.score, TourUtil.TryGetDictInt(old, KEY_SCORE));
                entry[KEY_SCORE] = newestBestScore;
                entry[KEY_TOTAL_MATCHS] = TourUtil.TryGetDictInt(old, KEY_TOTAL_MATCHS) + 1;
                topAll[user.id] = entry;
            }
            else if (topAll.Count < MAX_TOP_ALL_USER)
            {
                topAll[user.id] = entry;
            }
            else
            {
                string lowestId = null;
                int lowestScore = int.MaxValue;
                foreach (KeyValuePair<string, object> pair in topAll)
                {
                    int score = TourUtil.TryGetDictInt(pair.Value as Dictionary<string, object>, KEY_SCORE);
                    if (score < lowestScore)
                    {
                        lowestScore = score;
                        lowestId = pair.Key;
                    }
                }
                if (lowestId != null && user.score > lowestScore)
                {
                    topAll.Remove(lowestId);
                    topAll[user.id] = entry;
                }
            }
            mutableData.Value = topAll;
            return TransactionResult.Success(mutableData);
        });
        OnAnswer(transaction, snapshot =>
        {
            List<TopPlayerInfo> topUsers = snapshot != null ? ParseTopUsers(snapshot.Value as Dictionary<string, object>) : null;
            if (callback != null)
            {
                callback(newestBestScore, topUsers, FindRank(topUsers, user.id));
            }
        });
    }

    private DatabaseReference DetailNode(string date, string start)
    {
        return TournamentNode.Child(NODE_DETAIL).Child(date).Child(start).Child(ItemManager.tournamentLeague.ToString());
    }

    /// <summary>
    /// Hands the answered value, or null when the database call failed, to the answer; it runs
    /// at once when the task is already done. An exception in the answer is logged.
    /// </summary>
    private static void OnAnswer(Task<DataSnapshot> task, Action<DataSnapshot> answer)
    {
        task.ContinueWith(t =>
        {
            DataSnapshot snapshot = null;
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.LogWarning("FirebaseTournament: " + (t.Exception != null ? t.Exception.GetBaseException().Message : "canceled"));
            }
            else
            {
                snapshot = t.Result;
            }
            try
            {
                answer(snapshot);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }, TaskContinuationOptions.ExecuteSynchronously);
    }

    private static List<BraroTo.Data.TournamentReward> ParseRankRewards(List<object> rankList)
    {
        List<BraroTo.Data.TournamentReward> rankRewards = new List<BraroTo.Data.TournamentReward>();
        if (rankList == null)
        {
            return rankRewards;
        }
        foreach (object rankNode in rankList)
        {
            BraroTo.Data.TournamentReward rankReward = new BraroTo.Data.TournamentReward();
            rankReward.rewards = new List<BraroTo.Data.Reward>();
            Dictionary<string, object> rankDict = rankNode as Dictionary<string, object>;
            object rewards = null;
            if (rankDict != null)
            {
                rankDict.TryGetValue(KEY_REWARDS, out rewards);
            }
            List<object> rewardList = rewards as List<object>;
            if (rewardList != null)
            {
                foreach (object rewardNode in rewardList)
                {
                    Dictionary<string, object> rewardDict = rewardNode as Dictionary<string, object>;
                    BraroTo.Data.RewardType rewardType;
                    object amount;
                    if (rewardDict != null
                        && Enum.TryParse(TourUtil.TryGetDictString(rewardDict, KEY_REWARD_TYPE), out rewardType)
                        && rewardDict.TryGetValue(KEY_AMOUNT, out amount))
                    {
                        BraroTo.Data.Reward reward = new BraroTo.Data.Reward();
                        reward.rewardType = rewardType;
                        reward.amount = Convert.ToSingle(amount, System.Globalization.CultureInfo.InvariantCulture);
                        rankReward.rewards.Add(reward);
                    }
                }
            }
            rankRewards.Add(rankReward);
        }
        return rankRewards;
    }

    private static List<TopPlayerInfo> ParseTopUsers(Dictionary<string, object> topAll)
    {
        List<TopPlayerInfo> topUsers = new List<TopPlayerInfo>();
        if (topAll != null)
        {
            foreach (KeyValuePair<string, object> pair in topAll)
            {
                Dictionary<string, object> userDict = pair.Value as Dictionary<string, object>;
                if (userDict != null)
                {
                    topUsers.Add((TopPlayerInfo)new TopPlayerInfo().Parse(userDict));
                }
            }
        }
        topUsers.Sort();
        return topUsers;
    }

    private static string FindRank(List<TopPlayerInfo> topUsers, string id)
    {
        if (topUsers != null && id != null)
        {
            for (int i = 0; i < topUsers.Count; i++)
            {
                if (id.Equals(topUsers[i].id))
                {
                    return (i + 1).ToString();
                }
            }
        }
        return string.Empty;
    }
}
