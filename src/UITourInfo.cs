/*
 * Bundle of what the tournament UI shows: level data, reward and user totals, bonus type,
 * requirement, and the player and reward lists. The constructor stores the array and lists by
 * reference, and its totalReward argument goes to totalRewards.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UITourInfo
{
    public byte[] levelDatas;
    public int totalRewards;
    public int totalUsers;
    public BonusType bonusType;
    public int requiredQuality;
    public List<PlayerInfo> players;
    public List<RewardInfo> playerRewardInfos;

    public UITourInfo(int totalUsers, int totalReward, int requiredQuality, BonusType bonusType, byte[] levelDatas, List<PlayerInfo> players, List<RewardInfo> playerRewardInfos)
    {
        this.totalUsers = totalUsers;
        this.totalRewards = totalReward;
        this.requiredQuality = requiredQuality;
        this.bonusType = bonusType;
        this.levelDatas = levelDatas;
        this.players = players;
        this.playerRewardInfos = playerRewardInfos;
    }
}
