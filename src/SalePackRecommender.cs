/*
 * Chooses a sale pack to show by weighted random draw. Each SalePackInfo carries a viewScore that
 * CalculateViewScore lowers as the stored level rises or as ships are owned. SalePackRecommender
 * sums those scores over its 20 packs, gives X2InappCrystal a twelfth of the sum, and rolls over
 * the running totals. IsPackSaled reports whether a pack now scores 0.
 */
using UnityEngine;

public class SalePackInfo
{
	public SalePackType packType;
	public int          defaultViewScore;
	/// <summary>
	/// Starts at 10 and is kept between calls. Types the switch leaves alone keep it, and a ship
	/// pack set to 0 stays 0 for the life of the object.
	/// </summary>
	public int          viewScore;
    
	public SalePackInfo(SalePackType packType)
	{
		this.packType  = packType;
		defaultViewScore = 10;
		viewScore = defaultViewScore;
	}

	public int CalculateViewScore(int level)
	{
		// The level tested below is the one stored in DecodeData under GAMESTATE.LEVEL.
		int currentLevel = DecodeData.Get(GAMESTATE.LEVEL, 0);
		switch (packType)
		{
			case SalePackType.DroneTicket:
				break;
			case SalePackType.LegendaryPack:
				break;
			case SalePackType.FlowShip:
				// Ship packs drop to 0 once any ship at that index or higher is owned or the level
				// threshold is reached; index k here means ship id k + 1.
				if (OwnedStrongerShip(3) || currentLevel >= 20)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.LaserShip:
				if (OwnedStrongerShip(4) || currentLevel >= 30)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.ArrangeShip:
				if (OwnedStrongerShip(5) || currentLevel >= 40)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.ThroughShip:
				if (OwnedStrongerShip(6) || currentLevel >= 50)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.PirateKing:
				if (OwnedStrongerShip(7) || currentLevel > 80)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.Terminator:
				if (OwnedStrongerShip(8))
				{
					viewScore = 0;
				}
				break;
			case SalePackType.GunPack:
				// Each owned ship at index 3–6 takes 1, 2, 4 or 8 off 10. Owning 3 and 5 leaves 5,
				// and owning all four gives -5, clamped to 0.
				viewScore = defaultViewScore;
				if (OwnedShip(3))
				{
					viewScore -= 1;
				}
				if (OwnedShip(4))
				{
					viewScore -= 2;
				}
				if (OwnedShip(5))
				{
					viewScore -= 4;
				}
				if (OwnedShip(6))
				{
					viewScore -= 8;
				}
				if (viewScore < 0)
				{
					viewScore = 0;
				}

				break;
			case SalePackType.UltraPack:
				// Owning index 7 or higher sets 5, but owning index 6 overrides it with 0; with
				// neither, the previous score stays.
				if (OwnedStrongerShip(7))
				{
					viewScore = 5;
				}
				if (OwnedShip(6))
				{
					viewScore = 0;
				}
				break;
			case SalePackType.SuperShip:
				viewScore = defaultViewScore;
				if (OwnedShip(7))
				{
					viewScore -= 4;
				}
				if (OwnedShip(8))
				{
					viewScore -= 8;
				}
				if (viewScore < 0)
				{
					viewScore = 0;
				}
				break;
			case SalePackType.X2InappCrystal:
				// Zero here keeps it out of the first sum; CalculateTotalViewScore then sets its
				// real score.
				viewScore = 0;
				break;
			case SalePackType.GoldCardPack:
				break;
		}

		return viewScore;
	}

	public bool DoubleGoldBought()
	{
		if (PlayerPrefs.GetInt("DoubleGold", 0) == 1)
		{
			return true;
		}
		return false;
	}
	
	private bool OwnedStrongerShip(int shipIndex)
	{
		for (int i = 0; i < 10; i++)
		{
			if (i >= shipIndex)
			{
				if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i + 1), 0) == 1)
				{
					return true;
				}
			}
		}

		return false;
	}

	private bool OwnedShip(int shipIndex)
	{
		if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(shipIndex + 1), 0) == 1)
		{
			return true;
		}

		return false;
	}

	public float CalculatePercentage(int totalViewScore)
	{
		// Integer division runs before the float conversion: 5 × 100 / 130 gives 3, not 3.85. A
		// total of 0 throws.
		float percentage = viewScore * 100 / totalViewScore;
		return percentage;
	}
}

public class SalePackRecommender : Singleton<SalePackRecommender>
{
	public SalePackInfo[] listPacks;

	private void Awake()
	{
		// Array order sets the order of the roll ranges, and the last entry is the fallback pick.
		listPacks = new SalePackInfo[20];
		listPacks[0] = new SalePackInfo(SalePackType.ArrangeShip);
		listPacks[1] = new SalePackInfo(SalePackType.LegendaryPack);
		listPacks[2] = new SalePackInfo(SalePackType.FlowShip);
		listPacks[3] = new SalePackInfo(SalePackType.GunPack);
		listPacks[4] = new SalePackInfo(SalePackType.KingPack);
		listPacks[5] = new SalePackInfo(SalePackType.LaserShip);
		listPacks[6] = new SalePackInfo(SalePackType.MillionairePack);
		listPacks[7] = new SalePackInfo(SalePackType.OfferPack);
		listPacks[8] = new SalePackInfo(SalePackType.PirateKing);
		listPacks[9] = new SalePackInfo(SalePackType.SuperShip);
		listPacks[10] = new SalePackInfo(SalePackType.SupplyPack);
		listPacks[11] = new SalePackInfo(SalePackType.Terminator);
		listPacks[12] = new SalePackInfo(SalePackType.ThroughShip);
		listPacks[13] = new SalePackInfo(SalePackType.DroneTicket);
		listPacks[14] = new SalePackInfo(SalePackType.UltraPack);
		listPacks[15] = new SalePackInfo(SalePackType.X2InappCrystal);
		listPacks[16] = new SalePackInfo(SalePackType.GoldCardPack);
		listPacks[17] = new SalePackInfo(SalePackType.CardBronzeDamage);
		listPacks[18] = new SalePackInfo(SalePackType.CardBronzePower);
		listPacks[19] = new SalePackInfo(SalePackType.CardSilverSuper);
	}

	/// <summary>
	/// Sets level 0, draws 1000 packs and logs how often UltraPack came up as a percentage.
	/// </summary>
	public void UnitTest()
	{
		int level = 0;
		int ownedShip = 5;
		Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
		
		PlayerPrefs.SetInt("Level", level);
		DecodeData.Set(GAMESTATE.LEVEL, level);
		DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(1), 1);
		DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(2), 1);
		DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(3), 1);
		DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(ownedShip + 1), 1);
		Debug.LogError(string.Format("Unit test ======= Level {0}, OwnedShip {1}", level, ownedShip + 1));
		
		int     iteration = 1000;
		float   numberShowedPack = 0;
		SalePackType pack = SalePackType.UltraPack;
		
		for (int i = 0; i < iteration; i++)
		{
			SalePackType showedPack = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
			Debug.LogError("showedPack: " + showedPack);
			if (showedPack == pack)
			{
				numberShowedPack += 1;
			}
		}
		Debug.LogError(string.Format("Pack: {0} show {1} percentage", pack, numberShowedPack / iteration * 100));
	}
	
	public bool IsPackSaled(int packIndex)
	{
		int currentLevel = DecodeData.Get(GAMESTATE.LEVEL, 0);
		// packIndex is taken as a SalePackType value, not as a slot in listPacks; scoring here
		// also updates the stored viewScore.
		SalePackType packType = (SalePackType)packIndex;
		for (int j = 0; j < listPacks.Length; j++)
		{
			if (listPacks[j].packType == packType && listPacks[j].CalculateViewScore(currentLevel) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public SalePackType GetRecommendSalePack()
	{
		int currentLevel = DecodeData.Get(GAMESTATE.LEVEL, 0);
		int totalViewScore = CalculateTotalViewScore(currentLevel);

		// roll ranges from 0 to total-1, and the ranges are half-open, so a pack with score 0 is
		// never picked. If the total is 0, the last pack is returned.
		int roll = Random.Range(0, totalViewScore);
		float start = 0;
		float end = 0;
		for (int i = 0; i < listPacks.Length; i++)
		{
			// Example: scores 10, 0, 10 give ranges 0–9, none, 10–19, so a roll of 12 picks the
			// third pack.
			end = start + listPacks[i].viewScore;
			if (roll >= start && roll < end)
			{
				return listPacks[i].packType;
			}
			start = end;
		}
		return listPacks[listPacks.Length-1].packType;
	}

	private int CalculateTotalViewScore(int currentLevel)
	{
		int totalViewScore = 0;
		for (int i = 0; i < listPacks.Length; i++)
		{
			totalViewScore += listPacks[i].CalculateViewScore(currentLevel);
		}

		int totalViewScoreX2Inapp = 0;
		for (int i = 0; i < listPacks.Length; i++)
		{
			if (listPacks[i].packType == SalePackType.X2InappCrystal)
			{
				// Integer division: a sum of 125 gives X2InappCrystal 10 and a total of 135.
				listPacks[i].viewScore = totalViewScore / 12;
				totalViewScoreX2Inapp += listPacks[i].viewScore;
			}
		}
		totalViewScore += totalViewScoreX2Inapp;

		return totalViewScore;
	}

	public static void SetBuyDoubleGoldState()
	{
		// DoubleGoldBought reads this flag.
		PlayerPrefs.SetInt("DoubleGold", 1);
	}
}
