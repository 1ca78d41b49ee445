/*
 * Computes the player's combat power (CP) from saved progress read through DecodeData. Ten ships,
 * eight mini ships, ten cards and the highest owned super wing each add values from the tables
 * below. CalculateTotalCP adds the first ship's CP, the strongest ship's CP, the ship average, the
 * card total, the mini ship total and the wing value, then rounds down to a multiple of 100. A
 * "CheatCP" PlayerPrefs key replaces that result when present. GetPvPRangeByCombat maps a CP to a
 * 1-based bracket against ascending thresholds, and GetDevideCPRange turns a bracket into an
 * ordered list of opponent codes. Each call re-reads stored data; nothing is cached.
 */
using UnityEngine;
using ABIPlugins;
using LitJson;

public class CombatPowerManager
{
		/// <summary>
		/// Sizes the ship arrays, so unlockedShipCPs and the three skin tables need at least this
		/// many entries.
		/// </summary>
		public const int MAX_SHIP = 10;
		public const int MAX_MINISHIP = 8;
		public const int MAX_CARD = 10;
		/// <summary>
		/// CP given to a ship whose unlock flag is not 1. It is also the only entry
		/// GetDevideCPRange returns in full-skill PvP.
		/// </summary>
		public const int DEFAULL_CP = 10000;
		//		* 10000 = 10k
		//		* 15000 = 15k
		//		* 15000 = 15k
		//		* 20000 = 20k
		//		* 30000 = 30k
		//		* 40000 = 40k
		//		* 50000 = 50k
		//		* 70000 = 70k
		//		* 100000 = 100k
		//		* 130000 = 130k
		public int[] unlockedShipCPs = {10000,15000,15000,20000,30000,40000,50000,70000,100000,130000};
		/// <summary>
		/// Base CP per mini ship, indexed by mini ship number minus one. It needs MAX_MINISHIP
		/// entries.
		/// </summary>
		public int[] unlockedMiniCPs = {2000,4000,6000,8000,10000,12000,14000,16000};
		/// <summary>
		/// Percent bonus per ship index for each owned skin tier. It is applied to the base after
		/// the skin raise, so index 0 with skin 1 adds 60% of 20000, which is 12000.
		/// </summary>
		public float[] skins1 = {60, 50, 50, 50, 40, 30, 25, 20, 15, 15};
		public float[] skins2 = {100, 100, 100, 100, 70, 60, 50, 40, 30, 25};
		public float[] skins3 = {200, 100, 100, 100, 70, 60, 50, 40, 30, 25};
		/// <summary>
		/// Stored card levels are read in this order. Each level is used directly as an index into
		/// the five-entry level tables, so it must be 0 to 4.
		/// </summary>
		private string[] cardListPref =
		{
				"CardSheildTimeDC", "CardTimeSuperDC", "CardDamageDC", "CardPowerDC", "CardSnowBulletDC",
				"CardSnowEnemyDC", "CardBombDamageDC", "CardDroneTimeDC", "CardQuestDropDC", "CardLuckyShipDC"
		};
		/// <summary>
		/// Level: 0  --  1   -- 2    -- 3   -- 4
		///Plus  : 0  ->    5k -> 10k -> 15k -> 20k
		/// </summary>
		private float[] cardLevelCP = {0, 5000, 10000, 15000, 20000};
		/// <summary>
		/// Level: 0  --  1   -- 2    -- 3   -- 4
		///Plus  : 0  ->    40k -> 60k -> 80k -> 100k
		/// </summary>
		private float[] powerCardLevelCP = {0, 40000, 60000, 80000, 100000};
		/// <summary>
		/// Level: 0  --  1   -- 2    -- 3   -- 4
		///Plus  : 0  ->    10k -> 20k -> 30k -> 40k
		/// </summary>
		private float[] damageCardLevelCP = {0, 10000, 20000, 30000, 40000};
		/// <summary>
		/// Indexed by wing number minus two. GetWingCP reads entries up to SyncDataUtil.MAX_WING -
		/// 2, so this table bounds that constant.
		/// </summary>
		private float[] wingCP = {10000, 15000, 20000, 30000, 35000};
		/// <summary>
		/// Ascending thresholds between PvP brackets. Four values give brackets 1 to 5.
		/// </summary>
		public float[] combatPowerPvPRanges = {90000, 127000, 147000, 161000};
		public CombatPowerManager ()
		{

		}

		/// <summary>
		/// Calculates the total CP.
		/// </summary>
		/// <returns>The total C.</returns>
		public int CalculateTotalCP ()
		{
				float result = 0f;
				float[] shipCPs = CalculateAllShipCP (); 
				float[] miniShip = CalculateAllMiniShipCP ();
				// With every ship locked, the ships add 10000 (first) + 10000 (max) + 10000
				// (average), plus the cards, mini ships and wing.
				result = shipCPs [0] + GetMaxShipCP (shipCPs) + SumAverageAllCP (shipCPs) + TotalAllCardCP () + SumAllMiniCP (miniShip) + this.GetWingCP ();
				// Truncates to a multiple of 100. For example, 34567.8 becomes 345, then 34500.
				result = (int)(result / 100) * 100;
				// The override is applied after rounding and replaces the whole computed value.
				if (PlayerPrefs.HasKey ("CheatCP")) {
						result = PlayerPrefs.GetInt ("CheatCP");
				}
				return (int)result;
		}

		/// <summary>
		/// Calculates the CP of a ship together with cards, mini ships and wings.
		/// </summary>
		/// <param name="shipIndex">Ship index.</param>
		public int CalculateShipCP (int shipIndex)
		{
				float result = 0f;
				float[] shipCPs = CalculateAllShipCP ();
				float[] miniShip = CalculateAllMiniShipCP ();
				// Only the chosen 0-based ship counts here, with no max or average terms. The
				// result is rounded down to a multiple of 100 like the total.
				result = shipCPs [shipIndex] + TotalAllCardCP () + SumAllMiniCP (miniShip) + this.GetWingCP ();
				result = (int)(result / 100) * 100;
				return (int)result;
		}

		/// <summary>
		/// Gets the wing CP.
		/// </summary>
		/// <returns>The wing CP.</returns>
		private float GetWingCP ()
		{
				float result = 0;
				// Later owned wings overwrite earlier ones, so the highest owned wing decides the
				// value. The result is 0 when no wing is owned.
				for (int i = 2; i <= SyncDataUtil.MAX_WING; i++) {
						if (ItemManager.Instance.GetSuperWing (i) == 1)
								result = wingCP [i - 2];
				}
				return result;
		}

		/// <summary>
		/// Returns the 1-based index of the first threshold above cp. With the default thresholds,
		/// 130000 gives 3 and anything at or above 161000 gives 5. A null or empty array falls back
		/// to combatPowerPvPRanges.
		/// </summary>
		public int GetPvPRangeByCombat (int cp, float[] CPRanges = null)
		{
				if (CPRanges == null || (CPRanges != null && CPRanges.Length == 0)) {
						CPRanges = combatPowerPvPRanges;
				}
				for (int i = 0; i < CPRanges.Length; i++) {
						if (cp < CPRanges [i])
								return i + 1;
				}					
				return CPRanges.Length + 1;
		}

		/// <summary>
		/// Same mapping, using the current CalculateTotalCP value.
		/// </summary>
		public int GetPvPRangeByCombat (float[] CPRanges = null)
		{
				int combat = CalculateTotalCP ();
				return GetPvPRangeByCombat (combat, CPRanges);
		}

		/// <summary>
		/// Splits the player's bracket into five equal steps and orders opponent codes by where the
		/// player's CP falls. Bracket 1 gives step (90000-30000)/5 = 12000 and marks 30000, 42000,
		/// 54000, 66000, 78000. The higher the CP sits in the bracket, the later the player's own
		/// bracket index appears and the earlier the higher codes appear. Random.Range(0, 2) picks
		/// between orderings that are equally good.
		/// </summary>
		public int[] GetDevideCPRange (float[] CPRanges, int range)
		{
				if (ItemManager.isPvpFullSkill)
						return new int[] {DEFAULL_CP};
				if (CPRanges == null || (CPRanges != null && CPRanges.Length == 0)) {
						CPRanges = combatPowerPvPRanges;
				}
				// From here on, range is the 0-based bracket index that appears in the returned
				// arrays.
				range--;
				int combat = CalculateTotalCP ();
				// Opponent codes are the 1-based bracket times ten plus 1 to 4. For example,
				// bracket 3 gives 31 to 34.
				int enemyRange = (range + 1) * 10;
				float devide = 0;
				int length = 5;
				float minValue = 30000;
				if (range == 0) {
						length = 5;
						minValue = 30000;
						devide = (CPRanges [0] - minValue) / length;
				} else if (range == CPRanges.Length) {
						length = 5;
						minValue = CPRanges [range - 1];
						devide = 10000;
				} else {
						length = 5;
						minValue = CPRanges [range - 1];
						devide = (CPRanges [range] - minValue) / length;
				}
				float[] arr = new float[length];
				for (int i = 0; i < length; i++) {
						arr [i] = minValue + i * devide;
				}

				if (length == 3) {
						if (combat >= arr [0] && combat < arr [1]) {
								return new int[] {range, enemyRange + 1, enemyRange + 2};
						} else if (combat >= arr [1] && combat < arr [2]) {
								if (Random.Range (0, 2) == 1)
										return new int[] {enemyRange + 1, enemyRange + 2, range};
								else
										return new int[] {enemyRange + 1, range, enemyRange + 2};
						} else {
								return new int[] {enemyRange + 2, enemyRange + 1, range};
						}
				} else if (length == 5) {
						if (combat >= arr [0] && combat < arr [1]) {
								return new int[] {range, enemyRange + 1, enemyRange + 2, enemyRange + 3, enemyRange + 4};
						} else if (combat >= arr [1] && combat < arr [2]) {
								if (Random.Range (0, 2) == 1)
										return new int[] {enemyRange + 1, range, enemyRange + 2, enemyRange + 3, enemyRange + 4};
								else
										return new int[] {enemyRange + 1, enemyRange + 2, range, enemyRange + 3, enemyRange + 4};
						} else if (combat >= arr [2] && combat < arr [3]) {
								if (Random.Range (0, 2) == 1) {
										if (Random.Range (0, 2) == 1)
												return new int[] {enemyRange + 2, enemyRange + 1, enemyRange + 3, range, enemyRange + 4};
										else
												return new int[] {enemyRange + 2, enemyRange + 1, enemyRange + 3, enemyRange + 4, range};
								} else {
										if (Random.Range (0, 2) == 1)
												return new int[] {enemyRange + 2, enemyRange + 3, enemyRange + 1, range, enemyRange + 4};
										else
												return new int[] {enemyRange + 2, enemyRange + 3, enemyRange + 1, enemyRange + 4, range};
								}
						} else if (combat >= arr [3] && combat < arr [4]) {
								if (Random.Range (0, 2) == 1) {
										return new int[] {enemyRange + 3, enemyRange + 2, enemyRange + 4, enemyRange + 1, range};
								} else {
										return new int[] {enemyRange + 3, enemyRange + 4, enemyRange + 2, enemyRange + 1, range};
								}
						} else {
								// Reached by a CP at or above arr[4], or below arr[0]. The highest
								// codes come first.
								return new int[] {enemyRange + 4, enemyRange + 3, enemyRange + 2, enemyRange + 1, range};
						}
				} else {
						return new int[]{range, enemyRange + 1, enemyRange + 2};
				}
		}

		/// <summary>
		/// Calculates all ship CP.
		/// </summary>
		/// <returns>The all ship CP.</returns>
		private float[] CalculateAllShipCP ()
		{
				// Ship numbers are 1-based in the stored keys and 0-based in the array.
				float[] listShipCP = new float[MAX_SHIP];
				int[] skin1 = GetOwnedSkins (1);
				int[] skin2 = GetOwnedSkins (2);
				int[] skin3 = GetOwnedSkins (3);
				int tempIndex = 0;
				for (int i = 1; i <= MAX_SHIP; i++) {
						tempIndex = i - 1;
						int o2 = DecodeData.Get (UpgradeWP.GetSpaceShipPrefsNew (i), 0);
						if (o2 == 1) {
								// The skin arrays are read once above and indexed per ship here.
								listShipCP [tempIndex] = CalculateShipCP (tempIndex, skin1 [tempIndex], skin2 [tempIndex], skin3 [tempIndex]);
						} else {
								listShipCP [tempIndex] = DEFAULL_CP;
						}
				}
				return listShipCP;
		}

		/// <summary>
		/// Raises the base by the highest owned skin tier (+30000, +20000 or +10000), then adds 10%
		/// of that raised base per upgrade level, then adds each owned tier's percent. For example,
		/// ship 0 with skin 1 and 5 upgrades: 20000 + 10000 + 12000 = 42000.
		/// </summary>
		private float CalculateShipCP (int shipIndex, int ownedSkin1Index = 0, int ownedSkin2Index = 0, int ownedSkin3Index = 0)
		{
				int[] CP = new int[unlockedShipCPs.Length];
				for (int i = 0; i < CP.Length; i++) {
						CP [i] = unlockedShipCPs [i];
				}
				if (ownedSkin3Index != 0)
						CP [shipIndex] = unlockedShipCPs [shipIndex] + 30000;
				else if (ownedSkin2Index != 0)
						CP [shipIndex] = unlockedShipCPs [shipIndex] + 20000;
				else if (ownedSkin1Index != 0)
						CP [shipIndex] = unlockedShipCPs [shipIndex] + 10000;
		
				// Upgrade levels plus limit levels, each clamped from above.
				int maxUp = GetMaxUpgrade (shipIndex);
				float result = CP [shipIndex];
				result += CP [shipIndex] * maxUp * 0.1f;
				if (ownedSkin1Index != 0)
						result += CP [shipIndex] * skins1 [shipIndex] / 100;
				if (ownedSkin2Index != 0)
						result += CP [shipIndex] * skins2 [shipIndex] / 100;
				if (ownedSkin3Index != 0)
						result += CP [shipIndex] * skins3 [shipIndex] / 100;
				return result;
		}

		/// <summary>
		/// Calculates all mini ship CP.
		/// </summary>
		/// <returns>The all mini ship CP.</returns>
		private float[] CalculateAllMiniShipCP ()
		{
				float[] listShipCPs = new float[MAX_MINISHIP];
				int tempIndex = 0;
				for (int i = 1; i <= MAX_MINISHIP; i++) {
						tempIndex = i - 1;
						// A mini ship whose stored flag is not 1 counts as 0.
						int unlock = DecodeData.Get (GAMESTATE.MINI_SHIP + i.ToString (), 0);
						if (unlock == 1)
								listShipCPs [tempIndex] = CalculateMiniShipCP (tempIndex);
						else
								listShipCPs [tempIndex] = 0;
				}
				return listShipCPs;
		}

		private float CalculateMiniShipCP (int miniShipIndex)
		{
				// Index 2 at 10 upgrades gives 6000 + 6000 * 10 * 0.1, which is 12000.
				float result = unlockedMiniCPs [miniShipIndex];
				int maxUp = GetMaxUpgradeMini (miniShipIndex);
				result += unlockedMiniCPs [miniShipIndex] * maxUp * 0.1f;
				return result;
		}

		/// <summary>
		/// Gets the max upgrade (0-14)
		/// </summary>
		/// <returns>The max upgrade.</returns>
		private int GetMaxUpgrade (int shipIndex)
		{
				string key1 = GAMESTATE.POWER_UP_SHIP;
				int i = shipIndex + 1;
				int max = DecodeData.Get (key1 + i.ToString (), 0);
				int temp = DecodeData.Get (GAMESTATE.LIMIT_POWER + (shipIndex + 1).ToString (), 0);
				
				// The clamps are upper only, so the 0 to 14 range holds only for non-negative
				// stored values.
				if (max > 10)
						max = 10;
				if (temp > 4)
						temp = 4;
				
				return max + temp;
		}

		/// <summary>
		/// Gets the max upgrade mini (0-10)
		/// </summary>
		/// <returns>The max upgrade mini.</returns>
		private int GetMaxUpgradeMini (int miniShipIndex)
		{
				int max = DecodeData.Get (GAMESTATE.POWER_MINI_SHIP + (miniShipIndex + 1).ToString (), 0);
				if (max > 10)
						max = 10;
				return max;
		}

		private int[] GetOwnedSkins (int skin)
		{
				int[] listSkins = new int[MAX_SHIP];
				for (int i = 1; i <= MAX_SHIP; i++) {
						// The key combines GAMESTATE.SKIN, the 1-based ship number and the skin
						// tier. A non-zero stored value counts as owned.
						listSkins [i - 1] = DecodeData.Get ((GAMESTATE.SKIN + i + skin).ToString (), 0);
				}
				return listSkins;
		}

		private float GetMaxShipCP (float[] listShipCP)
		{
				float max = 0;
				for (int i = 0; i < listShipCP.Length; i++) {
						if (listShipCP [i] > max) {
								max = listShipCP [i];
						}
				}
				return max;
		}

		/// <summary>
		/// Sum the average all CP.
		/// </summary>
		/// <returns>The sum average all CP.</returns>
		/// <param name="listShipCP">List ship C.</param>
		private float SumAverageAllCP (float[] listShipCP)
		{
				float result = 0;
				for (int i = 0; i < listShipCP.Length; i++) {
						result += listShipCP [i];
				}
				// Divides by MAX_SHIP rather than the array length. The two are equal for arrays
				// from CalculateAllShipCP.
				return result / MAX_SHIP;
		}

		private float SumAllMiniCP (float[] listShipCP)
		{
				float result = 0;
				for (int i = 0; i < listShipCP.Length; i++) {
						result += listShipCP [i];
				}
				return result;
		}

		/// <summary>
		/// Calculates all card CP.
		/// </summary>
		/// <returns>The all card CP.</returns>
		private float[] CalculateAllCardCP ()
		{
				float[] cardCPs = new float[MAX_CARD];
				for (int i = 0; i < cardCPs.Length; i++) {
						int level = DecodeData.Get (cardListPref [i], 0);
						// The level comes straight from storage and must lie in 0 to 4. The power
						// and damage cards use their own tables, so CardPowerDC at level 2 gives
						// 60000 instead of 10000.
						cardCPs [i] = cardLevelCP [level];
						if (cardListPref [i].Equals ("CardPowerDC")) {
								cardCPs [i] = powerCardLevelCP [level];
						} else if (cardListPref [i].Equals ("CardDamageDC")) {
								cardCPs [i] = damageCardLevelCP [level];
						}
				}
				return cardCPs;
		}

		private float TotalAllCardCP ()
		{
				float[] listCP = CalculateAllCardCP ();
				float result = 0;
				for (int i = 0; i < listCP.Length; i++) {
						result += listCP [i];
				}
				return result;
		}
}
