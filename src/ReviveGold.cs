/*
 * Prices a revive in gold by level or stage, in 1000-gold tiers.
 */
using UnityEngine;

public class ReviveGold
{
	public int CampainReviveGold(int level, int difficultLevelCampaign)
	{
		int gold = 1000;

		// Levels 1–10 cost 1000, and each further 20 levels add 1000 up to 8000. Levels past 150
		// or below 1 also cost 8000. Each difficulty step adds 1000, e.g. level 45 at difficulty 2
		// costs 3000 + 2000 = 5000.
		if (level >= 1 && level <= 10)
		{
			gold = 1000;
		}
		else if (level >= 11 && level <= 30)
		{
			gold = 2000;
		}
		else if (level >= 31 && level <= 50)
		{
			gold = 3000;
		}
		else if (level >= 51 && level <= 70)
		{
			gold = 4000;
		}
		else if (level >= 71 && level <= 90)
		{
			gold = 5000;
		}
		else if (level >= 91 && level <= 110)
		{
			gold = 6000;
		}
		else if (level >= 111 && level <= 130)
		{
			gold = 7000;
		}
		else if (level >= 131 && level <= 150)
		{
			gold = 8000;
		}
		else
		{
			gold = 8000;
		}

		gold += difficultLevelCampaign * 1000;
		return gold;
	}

	public int EndlessReviveGold(int stage)
	{
		int gold = 1000;

		if (stage == 1)
		{
			gold = 1000;
		}
		else if (stage >= 2 && stage <= 4)
		{
			gold = 2000;
		}
		else if (stage >= 5 && stage <= 9)
		{
			gold = 3000;
		}
		else if (stage >= 10 && stage <= 15)
		{
			gold = 4000;
		}
		else if (stage >= 16 && stage <= 23)
		{
			gold = 5000;
		}
		else
		{
			// Stage 24 and above, and stages below 1, cost 6000.
			gold = 6000;
		}

		return gold;
	}

	public int EventReviveGold(int level)
	{
		int gold = 1000;

		// Levels above 20 match no branch and keep 1000.
		if (level <= 4)
		{
			gold = 1000;
		}
		else if (level >= 5 && level <= 8)
		{
			gold = 2000;
		}
		else if (level >= 9 && level <= 12)
		{
			gold = 3000;
		}
		else if (level >= 13 && level <= 16)
		{
			gold = 4000;
		}
		else if (level >= 17 && level <= 20)
		{
			gold = 5000;
		}

		return gold;
	}
}
