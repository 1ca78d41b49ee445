/*
 * Plain data holder for one reward: its position index, amounts, and bonus and reward kinds.
 */
using UnityEngine;

public class RewardInfo
{
    public int topIndex;
    public int rewardGoldOrCrystal;
    public int rewardScore;
    public BonusType rewardType;
    public RewardType chessType;
    public int rewardChess;
}
