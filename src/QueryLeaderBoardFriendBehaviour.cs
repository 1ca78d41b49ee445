using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Loads the game's scores of the player's Facebook friends (the score FBManager.EndCode packs)
/// into GAMESTATE.friend, for their avatars on the campaign map and the friends leaderboard.
/// </summary>
public class QueryLeaderBoardFriendBehaviour : MonoBehaviour
{
    public const string SCORES_QUERY = "/app/scores?fields=score,user.limit(100)";

    public void QueryLeaderBoardFriendFacebook()
    {
        FB.API(SCORES_QUERY, HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }
            // The answer holds the player's own score too.
            GAMESTATE.friend = ReadScores(result).FindAll((user) => user.k != GAMESTATE.user_id);
        });
    }

    /// <summary>
    /// The players of a scores answer in its order, highest first. Each score is unpacked in
    /// EndCode's fields, most significant first: ship 4 bits (h), power-up 3 (g), limit 2 (f),
    /// level 7 (c), endless max stage 8 (b), combat power / 100 in 8 (e). As in
    /// FBManager.GetScoreCallback, a score of 0 or below is not unpacked.
    /// </summary>
    public static List<User> ReadScores(IGraphResult result)
    {
        List<User> users = new List<User>();
        object entriesObj;
        if (result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out entriesObj))
        {
            return users;
        }
        foreach (object entries in (List<object>)entriesObj)
        {
            Dictionary<string, object> entry = (Dictionary<string, object>)entries;
            Dictionary<string, object> player = (Dictionary<string, object>)entry["user"];
            int score = System.Convert.ToInt32(entry["score"]);
            User user = new User();
            user.k = player["id"].ToString();
            user.n = player["name"].ToString();
            if (score > 0)
            {
                user.h = (score >> 28) & 0xF;
                user.g = (score >> 25) & 0x7;
                user.f = (score >> 23) & 0x3;
                user.c = (score >> 16) & 0x7F;
                user.b = (score >> 8) & 0xFF;
                user.e = score & 0xFF;
            }
            users.Add(user);
        }
        return users;
    }
}
