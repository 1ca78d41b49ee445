/*
 * Shared mutable game state held in one singleton: pause and spawn timers, tutorial wave settings,
 * PvP leaderboard results, and save and sync settings.
 */
using System.Collections.Generic;
using BraroTo.Data;
using UnityEngine;

public class GameContext : TSingleton<GameContext> {
    public GameContext (){}

    public bool isPause = false;

    public float pauseTime;

    public float lastSpawShipTime;
    
    public float lastSpawBonusTime;

    public float lastSpawSuperTime;
    public int[] tutorialWave1BonusIndexConfig = new int[]{4, 9, 14, 17, 20, 35};
    public int[] tutorialWave2BonusIndexConfig = new int[]{8, 10, 15, 20, 23, 30, 35, 39};
    public int tutorialChangeShipIndex = 40;
    public bool isTutorial = false;

    public bool firstWave = true;

    /// <summary>
    /// Taken from SyncDataUtil.MAX_LEVEL when the instance is created.
    /// </summary>
    public int maxLevelCampain = SyncDataUtil.MAX_LEVEL;

    public int nextBonusIndex;
    
    public bool globalPVPBoard = false;

    public List<PvPUserScore> GlobalPVPTopUsers;
    public string MyGlobalPVPRank;

    public List<PvPUserScore> PVPTopUserByBadge;
    public string MyBagdePVPRank;

    public PvPUserScore lastPvPUserScore;

    public float lastSendSyncData;

    /// <summary>
    /// Both flags start true, and so do the bool fields below them.
    /// </summary>
    public bool usingAbiServerForGlobalLeaderboard = true;
    public bool usingAbiServerForSaveGame = true;

    public bool enableDropShipTutorial = false;

    public int syncGameProgessDuration;
}
