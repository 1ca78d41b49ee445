/*
 * Builds a fixed 48-wave PvP level list for a combat-power range. Every sixth wave is a boss wave:
 * it uses a fixed PvP boss from a shuffled table by match-count tier when a roughly 11% roll
 * passes and the slot is non-zero, and otherwise a random campaign boss level with a random mode
 * and computed HP. The other waves pick a random normal level from a window that grows with wave
 * number. The list can be serialized to JSON and parsed back, and GetNextWave counts calls so
 * IsLevelEnded reports when all 48 have been handed out.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;
using Random = UnityEngine.Random;

public class PvPLevelGenerator : TSingleton<PvPLevelGenerator> 
{
	public const int TARGET_MAX_WAVE = 48;
	public const int TARGET_BOSS_WAVE_DELTA = 6;

	public const int CAMPAIN_BOSS_WAVE_DELTA = 4;
	public const int CURRENT_MAX_MULTI_BOSS = 40;

    /// <summary>
    /// Highest boss mode per CP range, indexed from Range_1.
    /// </summary>
    private BossMode[] maxBossModeConfigs = new BossMode[] { BossMode.Easy, BossMode.Easy, BossMode.Medium, BossMode.Medium, BossMode.Medium, BossMode.Crazy};
    
    /// <summary>
    /// Normal-level windows per CP range: the start bounds grow by the matching ratio for each wave
    /// after the first.
    /// </summary>
    private int[] startWaveMinRange = new int[] { 4, 6, 8, 10, 12, 16 };
    private int[] startWaveMaxRange = new int[] { 11, 14, 17, 20, 23, 26 };

    private int[] minRangeIncRatio = new int[] { 1, 1, 2, 3, 3, 4 };
    private int[] maxRangeIncRatio = new int[] { 2, 3, 4, 5, 6, 7 };

	/// <summary>
	/// Match-count thresholds selecting the row of pvpBossIds; fewer than 10 matches disables fixed
	/// PvP bosses.
	/// </summary>
	private int[] playedMatchConfigs = new int[]{ 10, 30, 60, 100, 150, 210};
	/// <summary>
	/// Speed per fixed PvP boss id, indexed by id minus 1.
	/// </summary>
	private float[] pvpBossSpeeds = new float[]{ 0.8f, 0.92f, 0.98f, 1.04f, 1.1f, 1.2f};

	float[] pvpBossHPFactorByCPs = new float[]{ 1, 1.5f, 2, 3, 4.5f, 6 };

	/// <summary>
	/// Boss HP per CP range, starting at the first entry and growing by the offset per later boss.
	/// </summary>
	float[] pvpBossHPStart = new float[]{ 3000, 6000, 9000, 12000, 15000, 18000};
	float[] pvpBossHPOffset = new float[]{ 2000, 4000, 6000, 8000, 10000, 12000};

	/// <summary>
	/// Row r holds r + 1 non-zero boss ids padded with zeros; after shuffling, a zero slot means
	/// that boss wave falls back to a random campaign boss.
	/// </summary>
	private int[,] pvpBossIds = new int[,]
	{
		{1, 0, 0, 0, 0, 0}, 
		{1, 2, 0, 0, 0, 0}, 
		{1, 2, 3, 0, 0, 0}, 
		{1, 2, 3, 4, 0, 0}, 
		{1, 2, 3, 4, 5, 0}, 
		{1, 2, 3, 4, 5, 6 }
	};

	/// <summary>
	/// Counts GetNextWave calls, not wave indices; reset by CreateLevelData and ParseLevelData.
	/// </summary>
	int playingWaveIndex = 0;

    /// <summary>
    /// Campaign boss level numbers, filled by GetAllBossLevels.
    /// </summary>
    int[] allBossLevels; 
	PvPLevelData[] pvpLevelData;

	CPRange cPRange;

	/* ---------------------[UNIT TEST]------------------------*/

	public void UnitTest()
	{
		// Builds data for range 5 and logs each wave's level path until all 48 are consumed.
		int cpRange = 5;
		Debug.Log("CPRange ===================== " + cpRange);
		CreateLevelData((CPRange)cpRange);
		int wave = 0;

		while (!IsLevelEnded())
		{
			Debug.Log("Level ===================== " + GetNextWave(wave).ToLevelNamePath());
			wave++;
		}
	}

	/* ---------------------[PUBLIC FUNCTIONS]------------------------*/

	public PvPLevelData GetNextWave(int waveIndex)
	{
		// The counter advances on every call whatever index is passed, so IsLevelEnded depends
		// only on how many calls were made.
		++playingWaveIndex;
		return pvpLevelData[waveIndex];
	}

	public bool IsLevelEnded()
    {
        return playingWaveIndex >= TARGET_MAX_WAVE;
    }

	public void CreateLevelData(CPRange cpRange)
	{
		// The shuffled table replaces pvpBossIds, so GetPvPBossId reads the shuffled order.
		pvpBossIds = ShufflePVPBossConfig();

		ValideCPRange(ref cpRange);
		allBossLevels = GetAllBossLevels();

		pvpLevelData = new PvPLevelData[TARGET_MAX_WAVE];
		// Waves are 1-based here and stored 0-based, so wave 6 lands at index 5.
		for (int i = 1; i <= TARGET_MAX_WAVE; i++)
		{
			if (IsBossWave(i))
			{
				// Boss Wave should prefer use boss wave of each chapter
				bool replacePvPBossPlaceHolder = false;
				// The roll is made before the slot lookup, so a passing roll on a zero slot still
				// ends in a random boss.
				if (CanReplacePVPBoss(i))
				{
					int bossId = GetPvPBossId(i);
					if (bossId > 0)
					{
						replacePvPBossPlaceHolder = true;
						pvpLevelData[i - 1] = CreatePVPBossWaveFromBossID(bossId, (int)cpRange);
					}
				}

				if (!replacePvPBossPlaceHolder)
				{
					pvpLevelData[i - 1] = RandomBossWave(cpRange, i);
					// bossIndex is 1-based as CalculateBossHP takes it, so wave 6 gets the start HP.
					int bossIndex = i / TARGET_BOSS_WAVE_DELTA;
					pvpLevelData[i - 1].H = CalculateBossHP(bossIndex, (int)cpRange);
				}
			}
			else
			{ 
				pvpLevelData[i - 1] = RandomNormalWave(cpRange, i);
			}
		}
		playingWaveIndex = 0;
	}

	/// <summary>
	/// Example: boss id 3 at CP range 2 gives L 512, O 12, W 1, speed 0.98 and HP 6000 + 4000 * 2 =
	/// 14000.
	/// </summary>
	PvPLevelData CreatePVPBossWaveFromBossID(int bossIndex, int cpRange)
	{
		PvPLevelData data = new PvPLevelData();
		data.L = (bossIndex * CAMPAIN_BOSS_WAVE_DELTA) + 500;
		data.O = bossIndex * CAMPAIN_BOSS_WAVE_DELTA;
		data.W = 1;
		data.B = true;
		data.H = CalculateBossHP(bossIndex, cpRange);
		data.S = pvpBossSpeeds[bossIndex - 1];
		return data;
	}

	float CalculateBossHP(int bossIndex, int cpRange)
	{
		// Expects bossIndex from 1 and cpRange from 1; each later boss adds one offset.
		return pvpBossHPStart[cpRange - 1] + pvpBossHPOffset[cpRange - 1] * (bossIndex - 1);
	}

	public PvPLevelData[] Levels
	{
		get
		{
			return pvpLevelData;
		}
	}

	public void ParseLevelData(String jsonLevelData)
	{
		// The counter is reset even when the JSON is null or empty, in which case the previous
		// list is kept.
		playingWaveIndex = 0;
		if (!String.IsNullOrEmpty(jsonLevelData))
		{
			pvpLevelData = JsonReader.Deserialize<PvPLevelData[]>(jsonLevelData);
		}
	}

	public String ToJsonString()
	{
		return JsonWriter.Serialize(pvpLevelData);
	}

    /* ---------------------[PRIVATE FUNCTIONS]------------------------*/

	private int[] GetAllBossLevels()
	{
		// Produces 4, 8, ..., 160: every fourth campaign level, 40 entries.
		int[] tmpAllBossLevels = new int[CURRENT_MAX_MULTI_BOSS];
		for (int i = 0; i < tmpAllBossLevels.Length; i++)
		{
			tmpAllBossLevels[i] = CAMPAIN_BOSS_WAVE_DELTA * (i + 1);
		}

		return tmpAllBossLevels;
	}

	/// <summary>
	/// Sets only L, B and W; the caller fills H afterwards.
	/// </summary>
	private PvPLevelData RandomBossWave(CPRange cpRange, int wave)
	{
		PvPLevelData lvlData = new PvPLevelData();
		lvlData.B = true;
        
		lvlData.L = GetRandomBossLevelByCP(cpRange, wave);
        BossMode bossMode = GetRandomBossModeByCP(cpRange);
		lvlData.W = (int)bossMode;
        
		return lvlData;
	}

	/// <summary>
	/// Picks a 1-based slot in allBossLevels from a window whose start and width grow with the CP
	/// range and boss number. Example: Range_1 at wave 6 gives start 1, end 5, so slots 1 to 4 and
	/// levels 4 to 16.
	/// </summary>
	int GetRandomBossLevelByCP(CPRange cpRange, int pvpWave)
	{
		int index = 0;
		
		int rangeStart = 0;
		int rangeEnd = 0;

		switch (cpRange)
		{
			case CPRange.Range_1:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 3 - 2;
				rangeEnd = rangeStart + 4;
				break;

			case CPRange.Range_2:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 4 - 3;
				rangeEnd = rangeStart + 5;
				break;

			case CPRange.Range_3:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 5 - 4;
				rangeEnd = rangeStart + 6;
				break;

			case CPRange.Range_4:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 6 - 5;
				rangeEnd = rangeStart + 7;
				break;

			case CPRange.Range_5:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 7 - 6;
				rangeEnd = rangeStart + 8;
				break;

			case CPRange.Range_6:
				rangeStart = (pvpWave / TARGET_BOSS_WAVE_DELTA) * 8 - 7;
				rangeEnd = rangeStart + 9;
				break;
		}
		
		// Windows past the table are clamped to the last eight slots, 33 to 40 (levels 132 to
		// 160); e.g. Range_5 at wave 48 first computes 50 to 58.
		if (rangeEnd >= CURRENT_MAX_MULTI_BOSS + 1)
		{
			rangeEnd = CURRENT_MAX_MULTI_BOSS + 1;
			rangeStart = rangeEnd - 8;
		}
		// Random.Range with ints excludes the upper bound, so rangeEnd itself is never chosen.
		index = Random.Range(rangeStart, rangeEnd);

		return allBossLevels[index - 1];
	}

	BossMode GetRandomBossModeByCP(CPRange cpRange)
	{
		int maxBossMode = (int)maxBossModeConfigs[(int)cpRange - (int)CPRange.Range_1];
		// Mode value from 1 up to the range's cap, inclusive.
		return (BossMode)Random.Range(1, maxBossMode + 1);
	}

	private PvPLevelData RandomNormalWave(CPRange cpRange, int pvpWave)
	{
		PvPLevelData lvlData = new PvPLevelData();
		lvlData.B = false;
        
		int level = RandomNormalLevel(cpRange, pvpWave);
		// Up to wave 8 the wave index matches the PvP wave; later it is random from 1 to 9,
		// widened to 1 to 10 below when the level is not a multiple of 4.
		int waveIndex = (pvpWave > 8) ? Random.Range(1, 10) : pvpWave;

		if ((level % CAMPAIN_BOSS_WAVE_DELTA != 0) && (pvpWave > 8))
		{
			waveIndex = Random.Range(1, 11);
		}

		lvlData.L = level;
		lvlData.W = waveIndex;

		return lvlData;
	}

	private int RandomNormalLevel(CPRange cpRange, int pvpWave)
	{
		int configIndex = (int)cpRange - (int)CPRange.Range_1;
		
		// Window growth stops at wave 20.
		if (pvpWave >= 20)
		{
			pvpWave = 20;
		}
		
		int minRange = startWaveMinRange[configIndex] + (pvpWave - 1) * minRangeIncRatio[configIndex];
		int maxRange = startWaveMaxRange[configIndex] + (pvpWave - 1) * maxRangeIncRatio[configIndex];

		// Example: Range_1 at wave 3 gives 4 + 2 = 6 to 11 + 4 = 15, exclusive, so levels 6 to 14.
		return Random.Range(minRange, maxRange);
	}

	/// <summary>
	/// Clamps to Range_1 through Range_5.
	/// </summary>
	private void ValideCPRange(ref CPRange cpRange)
	{
		if ((int)cpRange > (int)CPRange.Range_5)
		{
			cpRange = CPRange.Range_5;
		}
		else if ((int)cpRange < (int)CPRange.Range_1)
		{
			cpRange = CPRange.Range_1;
		}
	}
    
	private bool IsBossWave(int waveIndex)
	{
		return (waveIndex % TARGET_BOSS_WAVE_DELTA) == 0;
	}

    public int WaveIndex
    {
        get 
        {
            return playingWaveIndex;
        }
    }
    
	private bool CanReplacePVPBoss(int pvpWave)
	{
		int matchCount = GetMatchCount();
		int matchConfigIndexRangeIndex = GetMatchCountConfigRangeIndex(matchCount);
		
        // Values 0 to 10 pass, 11 of 100, and only with at least 10 played matches.
        int rand = Random.Range(0, 100);
		if ((rand <= 10) && (matchConfigIndexRangeIndex != -1)) 
		{
			return true;
		}
		
		return false;
	}

    /// <summary>
    /// Returns the highest tier reached, e.g. 75 matches give 2 (threshold 60); fewer than 10 give
    /// -1.
    /// </summary>
    private int GetMatchCountConfigRangeIndex(int matchCount)
	{
        for (int i = playedMatchConfigs.Length - 1; i >= 0; i--)
		{
			if (matchCount >= playedMatchConfigs[i])
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Shuffles each row independently, so a row keeps its ids and zeros but their slots change.
	/// </summary>
	public int[,] ShufflePVPBossConfig()
	{
		int[,] newPvPBossIds = new int[6, 6];

		for (int i = 0; i < 6; i++)
		{
			List<int> pvpBossIdList = new List<int> ();
			for (int k = 0; k < 6; k++)
			{
				pvpBossIdList.Add (pvpBossIds[i, k]);
			}
			pvpBossIdList.Shuffle ();

            for (int j = 0; j < 6; j++)
            {
                newPvPBossIds[i, j] = pvpBossIdList[j];
            }
		}
        
        return newPvPBossIds;
    }
    
	int GetMatchCount()
	{
		return PlayerPrefs.GetInt("pvpMatchCount", 0);
	}

	/// <summary>
	/// Persists the played-match count that selects the boss tier.
	/// </summary>
	public void IncreaseMatchCount()
	{
		int matchCounts = PlayerPrefs.GetInt("pvpMatchCount", 0);
		PlayerPrefs.SetInt ("pvpMatchCount", matchCounts + 1);
	}

	/// <summary>
	/// Returns 0 when there are too few matches or the slot is empty, which makes the caller use a
	/// random boss.
	/// </summary>
	int GetPvPBossId(int pvpWave)
	{
		if (pvpWave == 0) return 0;

		int matchCount = GetMatchCount();
		int matchConfigIndexRangeIndex = GetMatchCountConfigRangeIndex(matchCount);
		
		if (matchConfigIndexRangeIndex == -1) 
		{
			return 0;
		}

		// Boss slot is pvpWave / TARGET_BOSS_WAVE_DELTA - 1. Slots past the table width yield 0.
		int bossIndex = (pvpWave / TARGET_BOSS_WAVE_DELTA) - 1;
		int pvpBossId = 0;
		if (bossIndex < pvpBossIds.GetLength(1)) 
		{
			pvpBossId = pvpBossIds[matchConfigIndexRangeIndex, bossIndex];
		}
		return pvpBossId;
	}
}
