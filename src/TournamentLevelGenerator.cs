/*
 * Builds a fixed list of 500 tournament stages by drawing random campaign level names and
 * attaching hit points that grow with each draw. Init picks a CP tier, which sets the level range
 * and the HP tables. GenerateLevel then calls GetNextLevelInfo repeatedly, and the shared allIndex
 * counter decides whether each entry is a normal or a boss pick. Each pick rerolls until it finds
 * a name missing from its played list, and clears that list when too many tries fail. Init must
 * run before GenerateLevel.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TournamentLevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance returns whichever instance woke last.
    /// </summary>
    private static TournamentLevelGenerator mInstance;

    private static float[] enemyHPDelta = new float[5] { 1f, 2f, 3f, 4f, 5f };
    private static float[] bossHPDelta = new float[5] { 1000f, 1500f, 2000f, 2500f, 3000f };

    static int[] MIN_CAMPAIGN_LEVEL_BY_CP = new int[5] { 10, 20, 30, 40, 50 };
    static int[] MAX_CAMPAIGN_LEVEL_BY_CP = new int[5] { 50, 75, 90, 105, 120 };

    /// <summary>
    /// Static, so every instance shares the range last set by Init.
    /// </summary>
    private static int MIN_CAMPAIGN_LEVEL;
    private static int MAX_CAMPAIGN_LEVEL;

    static float[] MIN_ENEMY_HP = new float[5] { 6f, 8f, 10f, 12f, 15f };
    static float[] MIN_BOSS_HP = new float[5] { 1000f, 2000f, 3000f, 4000f, 5000f };

    private static int FIRST_WAVE_RANDOM_LEVEL = 30;

    private static int MIN_RANDOM_WAVE = 1;
    private static int MAX_RANDOM_WAVE = 9;

    private static int MIN_RANDOM_BOSS_MODE = 1;
    private static int MAX_RANDOM_BOSS_MODE = 3;

    private static int TOUR_BOSS_DURATION = 5;
    private static int CAMPAIGN_BOSS_DURATION = 4;

    /// <summary>
    /// The first two counters drive HP growth for their kind, and allIndex counts every entry
    /// produced to decide the boss slots.
    /// </summary>
    private int normalWaveIndex = 0;
    private int bossWaveIndex = 0;
    private int allIndex = 0;

    private ArrayList playedWaves = new ArrayList();
    private ArrayList playedBosses = new ArrayList();

    /// <summary>
    /// Campaign levels that are multiples of four but are never picked as boss stages.
    /// </summary>
    private int[] bossIgnoreLevels = new int[3] { 80, 104, 108 };
    private int invalideBossWaveCount = 1;

    private bool isReachMaxUniqueWave = false;
    private bool isReachMaxUniqueBoss = false;

    private float maxUniqueBoss;
    private float maxUniqueWave;

    private bool isLevelCreated = false;

    private int cPRangeIndex;

    private void Awake()
    {
        mInstance = this;
    }

    public void Init(CPRange cPRange)
    {
        // Maps the enum to a zero-based tier: a value of 2 gives index 1, which means levels 20 to
        // 75.
        cPRangeIndex = (int)cPRange - 1;

        MIN_CAMPAIGN_LEVEL = MIN_CAMPAIGN_LEVEL_BY_CP[cPRangeIndex];
        MAX_CAMPAIGN_LEVEL = MAX_CAMPAIGN_LEVEL_BY_CP[cPRangeIndex];

        // Integer division happens before scaling. With MAX 75, 75 / 4 = 18 boss levels times 3
        // modes gives 54, and waves give 74 * 9 = 666.
        maxUniqueBoss = (MAX_CAMPAIGN_LEVEL / CAMPAIGN_BOSS_DURATION) * MAX_RANDOM_BOSS_MODE;
        maxUniqueWave = (MAX_CAMPAIGN_LEVEL - 1) * MAX_RANDOM_WAVE;
    }

    public static TournamentLevelGenerator Instance
    {
        get
        {
            return mInstance;
        }
    }

    public void GenerateLevel()
    {
        // Builds the list once, and later calls leave Levels unchanged.
        if (!isLevelCreated)
        {
            isLevelCreated = true;
            for (int i = 0; i < 500; i++)
            {
                TourLevelInfo newLevel = GetNextLevelInfo();
                levels.Add(newLevel);
            }
            isLevelCreated = true;
        }
    }

    private ArrayList levels = new ArrayList();

    public ArrayList Levels
    {
        get
        {
            return levels;
        }
    }

    public TourLevelInfo GetNextLevelInfo()
    {
        // allIndex counts entries already produced, so entries 5, 10, 15 and so on are bosses and
        // the first entry is always normal.
        if (allIndex % TOUR_BOSS_DURATION == 0 && allIndex != 0)
        {
            // Arguments run left to right, so bossWaveIndex is already incremented when HP is
            // read: the first boss in tier 0 gets 1000 + 1 * 1000 = 2000.
            return new TourLevelInfo(GetRandomBossWave(), 0, GetNextBossHP());
        }

        // In the same way, the first normal stage in tier 0 gets 6 + 1 * 1 = 7.
        return new TourLevelInfo(GetRandomNormalWave(), GetNextEnemyHP(), 0);
    }

    private string GetRandomNormalWave()
    {
        string levelName = string.Empty;

        int log = 0;

        // The name starts empty so at least one draw happens, and repeats and level 72 names are
        // rejected.
        while (IsLevelPlayed(levelName, false)
            || string.IsNullOrEmpty(levelName)
            || this.IsIgnoreLevel(levelName))
        {
            log++;
            levelName = GetNextLevelName(false);
            // After maxUniqueWave draws the played list is emptied. Since log keeps rising, every
            // later draw in this call clears it again, so the next draw that isn't ignored is
            // accepted.
            if (log >= maxUniqueWave)
            {
                ResetPlayedWaves();
            }
        }

        // Once this many names are recorded, enemy HP stops growing. The flag is not cleared here,
        // even when the list is reset.
        if (playedWaves.Count >= MAX_CAMPAIGN_LEVEL)
        {
            isReachMaxUniqueWave = true;
        }

        if (!isReachMaxUniqueWave)
            normalWaveIndex++;

        allIndex++;

        playedWaves.Add(levelName);

        return levelName;
    }

    bool IsIgnoreLevel(string levelName)
    {
        return levelName.Contains("Level72-");
    }

    private string GetRandomBossWave()
    {
        string levelBossName = string.Empty;

        invalideBossWaveCount = 0;
        // Same reroll as for normal waves, with maxUniqueBoss as the limit before the played
        // bosses are cleared.
        while (IsLevelPlayed(levelBossName, true) || string.IsNullOrEmpty(levelBossName))
        {
            invalideBossWaveCount++;
            levelBossName = GetNextLevelName(true);
            if (invalideBossWaveCount >= this.maxUniqueBoss)
            {
                ResetPlayedBosses();
            }
        }

        // Boss HP growth stops after maxUniqueBoss increments.
        if (bossWaveIndex >= this.maxUniqueBoss)
        {
            this.isReachMaxUniqueBoss = true;
        }

        if (!this.isReachMaxUniqueBoss)
            bossWaveIndex++;
        allIndex++;

        playedBosses.Add(levelBossName);

        return levelBossName;
    }

    string GetNextLevelName(bool bossLevel)
    {
        string levelName = string.Empty;

        int levelIndex = RandomLevel(bossLevel);
        int waveIndex = RandomWave(levelIndex, bossLevel);

        levelName = bossLevel ? string.Format("DataBossCampaign/LevelBoss{0}-{1}", levelIndex, waveIndex) : string.Format("Level{0}-{1}", levelIndex, waveIndex);

        return levelName;
    }

    bool IsLevelPlayed(string level, bool bossLevel)
    {
        ArrayList playeds = bossLevel ? playedBosses : playedWaves;
        if (playeds.Count == 0)
            return false;

        for (int i = 0; i < playeds.Count; i++)
        {
            if (((string)playeds[i]).Equals(level))
                return true;
        }

        return false;
    }

    int RandomLevel(bool bossLevel)
    {
        // Unity's int Random.Range excludes the maximum, hence the + 1.
        int level = UnityEngine.Random.Range(MIN_CAMPAIGN_LEVEL, MAX_CAMPAIGN_LEVEL + 1);

        // The first three entries draw only from MIN to 30.
        if (IsFirtEasyLevels())
        {

            level = UnityEngine.Random.Range(MIN_CAMPAIGN_LEVEL, FIRST_WAVE_RANDOM_LEVEL + 1);
        }

        // Rerolls until the level suits the kind. Boss picks need a multiple of four outside
        // bossIgnoreLevels, and normal picks need a non-multiple, so 20 passes only as a boss and
        // 21 only as normal.
        while (bossLevel ? (!IsBossLevel(level) || IsBossIgnoreLevel(level)) : IsBossLevel(level))
        {
            if (IsFirtEasyLevels())
            {

                level = UnityEngine.Random.Range(MIN_CAMPAIGN_LEVEL, FIRST_WAVE_RANDOM_LEVEL + 1);
            }
            else{ 
            level = UnityEngine.Random.Range(MIN_CAMPAIGN_LEVEL, MAX_CAMPAIGN_LEVEL + 1);
            }
        }
        return level;
    }

    bool IsBossLevel(int level)
    {
        return level % CAMPAIGN_BOSS_DURATION == 0;
    }

    bool IsBossIgnoreLevel(int level)
    {
        for (int i = 0; i < bossIgnoreLevels.Length; i++)
        {
            if (level == bossIgnoreLevels[i])
            {
                return true;
            }
        }

        return false;
    }

    int RandomWave(int level, bool bossLevel)
    {
        if (bossLevel)
        {
            return UnityEngine.Random.Range(MIN_RANDOM_BOSS_MODE, MAX_RANDOM_BOSS_MODE + 1);
        }
        else
        {
            if (IsFirtEasyLevels())
            {
                // The first three entries get waves 1, 2 and 3 in order, one per allIndex.
                return MIN_RANDOM_WAVE + allIndex;
            }
            else
            {
                if (level % 4 != 0)
                {
                    // The upper bound is exclusive, so waves run from 1 to 10.
                    return UnityEngine.Random.Range(MIN_RANDOM_WAVE, 11);
                }
                else
                {
                    return UnityEngine.Random.Range(MIN_RANDOM_WAVE, MAX_RANDOM_WAVE + 1);
                }

            }
        }
    }

    private float GetNextEnemyHP()
    {
        return MIN_ENEMY_HP[cPRangeIndex] + normalWaveIndex * enemyHPDelta[cPRangeIndex];
    }

    private float GetNextBossHP()
    {
        return MIN_BOSS_HP[cPRangeIndex] + bossWaveIndex * bossHPDelta[cPRangeIndex];
    }

    void ResetPlayedBosses()
    {
        playedBosses.Clear();
    }

    void ResetPlayedWaves()
    {
        playedWaves.Clear();
    }

    /// <summary>
    /// True only while fewer than three entries have been produced.
    /// </summary>
    bool IsFirtEasyLevels()
    {
        if (allIndex == 0 || allIndex == 1 || allIndex == 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Number of entries generated so far.
    /// </summary>
    public int WaveIndex
    {
        get
        {
            return allIndex;
        }
    }
}
