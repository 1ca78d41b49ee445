/*
 * Holds one PvP wave entry and builds the resource path of the level it loads.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;


public class PvPLevelData
{
	public int L;
	public int W;
	public bool B;
	public float H;
	public int O;
    public float S;
    public string ToLevelNamePath()
	{
		// With B set the path is under the boss folder, e.g. L 12 and W 3 give
		// "DataBossCampaign/LevelBoss12-3"; otherwise "Level12-3".
		if (B)  /* Boss */
		{
			return string.Format("DataBossCampaign/LevelBoss{0}-{1}", L, W);
		}
		else 
		{
			return string.Format("Level{0}-{1}", L, W);
		}
	}
}
