/*
 * Counts consecutive losses in PlayerPrefs and uses that count to pick an enemy number for
 * selected waves. Lose increments and saves the count, and Win resets it.
 * GetEnemyNumberToAddPowerOrSuper compares the count with a threshold looked up by level range and
 * wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDifficultController : TSingleton<LevelDifficultController>
{
    private void Start()
    {
        this.loseCount = this.GetPref();
    }

    public void Lose()
    {
        this.loseCount++;
        this.SavePref();
    }

    public void Win()
    {
        this.loseCount = 0;
        this.SavePref();
    }

    private void SavePref()
    {
        PlayerPrefs.SetInt("loseCounter", this.loseCount);
    }

    private int GetPref()
    {
        return PlayerPrefs.GetInt("loseCounter", 0);
    }

    /// <summary>
    /// Returns -1 unless waveIndex + 1 is listed in waves and loseCount has reached the threshold.
    /// Example: for level 20 and waveIndex 2, the wave matches waves slot 1 and level 20 falls in
    /// range 2, so maxLoses[2, 1] = 6 losses are needed. The first range's first wave returns 1.
    /// Otherwise Random.Range gives an int from 1 up to, but not including, min(15,
    /// maxEnemyOfWave).
    /// </summary>
    public int GetEnemyNumberToAddPowerOrSuper(int level, int waveIndex, int maxEnemyOfWave)
    {
        if (level <= 0 || waveIndex < 0)
        {
            return -1;
        }
        bool waveFound = false;
        int waveSlot = 0;
        for (int i = 0; i < this.waves.Length; i++)
        {
            if (waveIndex + 1 == this.waves[i])
            {
                waveFound = true;
                waveSlot = i;
                break;
            }
        }
        if (!waveFound)
        {
            return -1;
        }
        int loseCondition = this.GetLoseCondition(level, waveSlot);
        int levelIndexRange = this.GetLevelIndexRange(level);
        if (this.loseCount >= loseCondition)
        {
            if (levelIndexRange == 0 && waveSlot == 0)
            {
                return 1;
            }
            return Random.Range(1, Mathf.Min(15, maxEnemyOfWave));
        }
        return -1;
    }

    public int GetLoseCondition(int level, int arrayIndex)
    {
        int levelIndexRange = this.GetLevelIndexRange(level);
        return this.maxLoses[levelIndexRange, arrayIndex];
    }

    /// <summary>
    /// Finds the first levelRanges entry that level does not exceed. Levels above the last bound,
    /// 155, fall back to the last index, so level 200 gives 5.
    /// </summary>
    private int GetLevelIndexRange(int level)
    {
        int rangeIndex = 0;
        int i = 0;
        while (i < this.levelRanges.Length)
        {
            if (level <= this.levelRanges[i])
            {
                break;
            }
            rangeIndex++;
            i++;
        }
        if (rangeIndex >= this.levelRanges.Length)
        {
            rangeIndex = this.levelRanges.Length - 1;
        }
        return rangeIndex;
    }

    private int loseCount;

    public int[] waves = new int[]
    {
        1,
        3,
        5
    };

    public int[] levelRanges = new int[]
    {
        5,
        15,
        35,
        65,
        105,
        155
    };

    /// <summary>
    /// Rows follow levelRanges and columns follow waves, so both shapes must match.
    /// </summary>
    public int[,] maxLoses = new int[,]
    {
        {
            1,
            2,
            3
        },
        {
            2,
            4,
            6
        },
        {
            4,
            6,
            8
        },
        {
            7,
            10,
            13
        },
        {
            11,
            15,
            19
        },
        {
            16,
            21,
            26
        }
    };
}
