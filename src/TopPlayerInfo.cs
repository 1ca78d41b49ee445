/*
 * Leaderboard entry ranked by score, converted to and from dictionaries in the same way as
 * PlayerInfo. Sorting with CompareTo puts the highest score first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TopPlayerInfo : UserBase
{
    public string id;
    public string userId;
    public string nickname;
    public int score;
    public string countryCode;
    /// <summary>
    /// Starts at 1, but Parse overwrites it with whatever TourUtil.TryGetDictInt returns for
    /// "totalMatchs".
    /// </summary>
    public int totalMatchs = 1;

    public TopPlayerInfo() { }
    /// <summary>
    /// The parameter order is id, nickname, userId, countryCode, which differs from the field
    /// order, so check positional calls.
    /// </summary>
    public TopPlayerInfo(string id, string nickname, string userId, string countryCode) {
        this.id = id;
        this.userId = userId;
        this.nickname = nickname;
        this.countryCode = countryCode;
    }

    public override int CompareTo(object obj)
    {
        if (obj == null) return 1;
        TopPlayerInfo other = obj as TopPlayerInfo;
        if (other != null)
            return other.score.CompareTo(this.score);
        throw new ArgumentException("Object is not a TopPlayerInfo");
    }
    /// <summary>
    /// Writes only id, nickname and score. totalMatchs, userId and countryCode are left out, so
    /// they do not survive a round trip through this dictionary.
    /// </summary>
    public override Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["id"] = this.id;
        dict["nickname"] = this.nickname;
        dict["score"] = this.score;
        return dict;
    }
    public override UserBase Parse(Dictionary<string, object> userDict)
    {
        id = TourUtil.TryGetDictString(userDict, "id");
        nickname = TourUtil.TryGetDictString(userDict, "nickname");
        score = TourUtil.TryGetDictInt(userDict, "score");
        totalMatchs = TourUtil.TryGetDictInt(userDict, "totalMatchs");
        return this;
    }
}
