/*
 * One tournament's player and reward counts, plus its entries parsed into PlayerInfo objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentDetail
{
    public int players;
    public int rewards;

    public PlayerInfo[] playerInfos;
    public static TournamentDetail Parse(Dictionary<string, object> dict)
    {
        TournamentDetail tournamentNode = new TournamentDetail();
        tournamentNode.players = TourUtil.TryGetDictInt(dict, "players");
        tournamentNode.rewards = TourUtil.TryGetDictInt(dict, "rewards");
        // A missing "PlayerInfo" key gives an empty array, so callers get an array rather than
        // null.
        if (dict.ContainsKey("PlayerInfo"))
        {
            Dictionary<string, object> players = dict["PlayerInfo"] as Dictionary<string, object>;
            tournamentNode.playerInfos = ParsePlayerInfoList(players);
        }
        else
        {
            tournamentNode.playerInfos = new PlayerInfo[] {};
        }

        return tournamentNode;
    }
    /// <summary>
    /// Each value is one player's dictionary and the keys are ignored. The array is sized by Count
    /// and follows the dictionary's enumeration order, not the ranking, so sort with CompareTo if
    /// order matters.
    /// </summary>
    public static PlayerInfo[] ParsePlayerInfoList(Dictionary<string, object> userList)
    {
        PlayerInfo[] topPlayerInfoList = new PlayerInfo[userList.Count];
        int idx = 0;
        foreach (var playerNode in userList)
        {
            topPlayerInfoList[idx] = new PlayerInfo();
            Dictionary<string, object> playerChild = playerNode.Value as Dictionary<string, object>;
            topPlayerInfoList[idx].Parse(playerChild);
            idx++;
        }
        return topPlayerInfoList;
    }
}
