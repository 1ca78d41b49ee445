/*
 * Tournament leaderboard entry, converted to and from the Dictionary<string, object> form declared
 * by UserBase. Sorting a list of these with CompareTo puts the highest wave first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerInfo : UserBase
{
    public string id;
    public string userId;
    public string nickname;
    public int wave;
    public string maTime;
    public string countryCode;
    

    public PlayerInfo() { }
    public PlayerInfo( string id, string userId, string nickname, int wave, string maTime){
        this.id = id;
        this.userId = userId;
        this.nickname = nickname;
        this.wave = wave;
        this.maTime = maTime;
        // countryCode always comes from FlagManager here, not from an argument.
        countryCode = FlagManager.Instance.GetMyContryCode();
    }

    public override int CompareTo(object obj)
    {
        if (obj == null) return 1;
        PlayerInfo other = obj as PlayerInfo;
        if (other != null)
            return other.wave.CompareTo(this.wave);
        throw new ArgumentException("Object is not a PlayerInfo");
    }
    /// <summary>
    /// Fills only id, nickname, wave and maTime, so userId and countryCode keep their earlier
    /// values; returning this lets the call chain.
    /// </summary>
    public override UserBase Parse(Dictionary<string, object> dict)
    {
        id = TourUtil.TryGetDictString(dict, "id");
        nickname = TourUtil.TryGetDictString(dict, "nickname");
        wave = TourUtil.TryGetDictInt(dict, "wave");
        maTime = TourUtil.TryGetDictString(dict, "maTime");
        return this;
    }
    public override Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["id"] = this.id;
        dict["nickname"] = this.nickname;
        dict["wave"] = this.wave;
        dict["maTime"] = this.maTime;
        return dict;
    }
}
