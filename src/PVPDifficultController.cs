/*
 * Tracks a persistent "win point" score for PvP and turns it into difficulty bonuses. Awake loads
 * the score and per-mode win streaks from PlayerPrefs and applies a negative starting floor for
 * players who have not won both multiplayer modes. Win adds streak-based increments capped at 100,
 * and Lose resets that mode's streak and subtracts a fixed amount with a floor. OnApplicationQuit
 * writes the state back. The GetBonus methods read the score against thresholds to give cooldown
 * and HP bonuses.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class PVPDifficultController : TSingleton<PVPDifficultController> 
{
	/// <summary>
	/// Per-streak increments: the Nth consecutive 2-player win adds entry N-1, and streaks past the
	/// array length keep adding the last entry.
	/// </summary>
	public int[] addOnWinPVP2 = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
	public int[] addOnWinPVP4 = { 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 };
	/// <summary>
	/// Subtracted from winPoint on every loss, whichever mode was lost.
	/// </summary>
	public int subOnLose = 10;

	/// <summary>
	/// Consecutive-win streaks per mode, used to index the increment arrays; each is reset to 0
	/// only by a loss in its own mode.
	/// </summary>
	int winCountPvP2;
	int winCountPvP4;
	int winPoint;

	/// <summary>
	/// Negative floors; a remote config value of 1 raises both to 0 in Awake.
	/// </summary>
	private int minWinPoint = -50;
    private int minWinPointWithWonUser = -100;

	void Awake()
	{
		// Must run before winPoint is loaded so the floor used below is the configured one.
		int adjustValue = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.win_point_pvp_difficult_config);
		if (adjustValue == 1)
		{
			minWinPoint = 0;
            minWinPointWithWonUser = 0;
		}

		winPoint = GetWinPoint();
		winCountPvP2 = GetWinCount(true);
		winCountPvP4 = GetWinCount(false);

		// A stored score of 0 (also the default when nothing is saved) is replaced by minWinPoint
		// unless both WinMulti2 and WinMulti4 are set.
		if (winPoint == 0)
        {
			bool wonPVP2 = PlayerPrefs.GetInt("WinMulti2", 0) != 0;
			bool wonPVP4 = PlayerPrefs.GetInt("WinMulti4", 0) != 0;

			if (!wonPVP2 || !wonPVP4)
				winPoint = minWinPoint;
		}
    }

	public int WinPoint
	{
		get 
		{
			return winPoint;
		}
	}

	/// <summary>
	/// Resets only the streak of the lost mode, so a streak in the other mode carries on.
	/// </summary>
	public void Lose(Boolean pvp2)
	{
		if (pvp2)
			winCountPvP2 = 0;
		else
			winCountPvP4 = 0;

		winPoint -= subOnLose;

		// Below zero, any recorded multiplayer win clamps the score back to 0; otherwise it may go
		// down to minWinPointWithWonUser, e.g. -95 - 10 = -105 becomes -100.
		if (winPoint < 0)
        {
            bool wonPVP2 = PlayerPrefs.GetInt("WinMulti2", 0) != 0;
            bool wonPVP4 = PlayerPrefs.GetInt("WinMulti4", 0) != 0;

            if (wonPVP2 || wonPVP4)
                winPoint = 0;
            else if (winPoint < minWinPointWithWonUser)
                winPoint = minWinPointWithWonUser;
		}
	}

	/// <summary>
	/// Example: a third straight 4-player win adds addOnWinPVP4[2] = 6; the eleventh and later add
	/// the last entry, 20.
	/// </summary>
	public void Win(Boolean pvp2)
	{
		if (pvp2)
		{
			winCountPvP2++;

			if (winCountPvP2 >= addOnWinPVP2.Length)
				winPoint += addOnWinPVP2[addOnWinPVP2.Length - 1];
			else
				winPoint += addOnWinPVP2[winCountPvP2 - 1];
		}
		else
		{
			winCountPvP4++;

			if (winCountPvP4 >= addOnWinPVP4.Length)
				winPoint += addOnWinPVP4[addOnWinPVP4.Length - 1];
			else
				winPoint += addOnWinPVP4[winCountPvP4 - 1];
		}

		// The upper cap of 100 holds after every win.
		if (winPoint > 100)
			winPoint = 100;

	}

	/// <summary>
	/// Streaks and score are written to PlayerPrefs only here, so the next Awake sees them only
	/// after a normal quit.
	/// </summary>
	void OnApplicationQuit() 
	{
		SaveWinCount(true);
		SaveWinCount(false);
		SaveWinPoint();
	}

	void SaveWinCount(Boolean pvp2)
	{
		PlayerPrefs.SetInt("WinPVPCounter" + (pvp2 ? 2 : 4), pvp2 ? winCountPvP2 : winCountPvP4);
	}

	int GetWinCount(Boolean pvp2)
	{
		return PlayerPrefs.GetInt("WinPVPCounter" + (pvp2 ? 2 : 4), 0);
	}

	void SaveWinPoint()
	{
		PlayerPrefs.SetInt("impactWinPoint", winPoint);
	}

	int GetWinPoint()
	{
		return PlayerPrefs.GetInt("impactWinPoint", 0);
	}

	/// <summary>
	/// Gives one cooldown unit per 30 points above the threshold, e.g. winPoint 60 and threshold 30
	/// give 1.0; equal or lower gives 0.
	/// </summary>
	public float GetBonusCooldownShipDuration(int optWinPoint)
	{
		if (winPoint > optWinPoint)
		{
			return ((float)winPoint - optWinPoint) / 30;
		}

		return 0;
	}
	public float GetBonusCooldownShipDuration(int[] optWinPoints)
	{
		int totals = 0;
		bool isAll = true;
		for (int i = 0; i < optWinPoints.Length; i++)
		{
			totals += optWinPoints[i];
			// Every threshold must be met (equality passes); the loop stops at the first one that
			// is not and the result is 0.
			if (winPoint < optWinPoints[i])
			{
				isAll = false;
				break;
			}
		}
		if (isAll)
		{
			// Uses the integer-truncated mean of the thresholds, e.g. {20, 31} averages to 25, so
			// winPoint 55 gives 1.0.
			return (winPoint - (totals / optWinPoints.Length)) / 30.0f;
		}

		return 0;
	}
	/// <summary>
	/// Half a percent per point above the threshold, e.g. 80 against 40 gives 20.
	/// </summary>
	public float GetBonusHPPercentage(int optWinPoint)
	{
		if (winPoint > optWinPoint)
		{
			return (winPoint - optWinPoint) * 0.5f;
		}
		return 0;
	}
	public float GetBonusHPPercentage(int[] optWinPoints)
	{
		int totals = 0;
		bool isAll = true;
		for (int i = 0; i < optWinPoints.Length; i++)
		{
			totals += optWinPoints[i];
			if (winPoint < optWinPoints[i])
			{
				isAll = false;
				break;
			}
		}
		if (isAll)
		{
			// Same all-thresholds rule and truncated mean as the cooldown overload, scaled by 0.5
			// instead of divided by 30.
			return (winPoint - (totals / optWinPoints.Length)) * 0.5f;
		}
		return 0;
	}
}
