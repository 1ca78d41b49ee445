/*
 * Gives a minimum HP that grows linearly with wave index, using per-league base and step tables.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;


public class PVPHPCustomize  
{
	public PVPHPCustomize()
	{
		
	}
	private static float[] minHPs = {5, 6, 7, 8, 9, 10};
	private static float[] hpStep = {1, 1.2f, 1.4f, 1.6f, 1.8f, 2};

	public static float GetMinHP(LeagueType leagueType, int waveIndex)
	{
		// The league value is used 1-based, so leagues 1 to 6 map to the six entries; e.g. league
		// 2 at wave 3 gives 6 + 1.2 * 3 = 9.6.
		int index = (int)(leagueType) - 1;
		return minHPs[index] + hpStep[index]*waveIndex;
	}
}
