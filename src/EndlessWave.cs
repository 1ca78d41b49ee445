/*
 * Describes one endless-mode wave by its wave and level numbers. Waves sort by the sum of those
 * two numbers, largest first. The class also builds the level resource name, which takes a
 * separate path for boss waves.
 */
using System;
using UnityEngine;

public class EndlessWave : IComparable
{
	public int wave;
	public int level;
	bool isBossWave;

	public EndlessWave()
	{
	}

	public virtual int CompareTo(object obj)
	{
		if (obj == null)
		{
			return 1;
		}

		EndlessWave waveData = obj as EndlessWave;
		if (waveData != null)
		{
			// The operands are swapped, so sorting puts larger sums first; for example, sums 5 and
			// 3 sort as 5, then 3.
			return waveData.SumWaveLevel.CompareTo(SumWaveLevel);
		}
		else
		{
			throw new ArgumentException("Object is not a EndlessWave");
		}
	}

	public bool IsBossWave
    {
		get { return isBossWave; }
    }

	public int SumWaveLevel { 
		get {
			return wave + level;
		} 
	}

	public string LevelName
    {
        get
        {
            if (isBossWave)
                return $"DataBossCampaign/LevelBoss{level}-{wave}";
            return $"Level{level}-{wave}";  
        }
    }

	public EndlessWave ParseBossWave(int bossNumber)
    {
		isBossWave = true;
		// Boss number 2 gives level 8 and wave 1, so LevelName becomes
		// DataBossCampaign/LevelBoss8-1.
		level = bossNumber * 4;
		wave = 1;
		return this;
	}
}
