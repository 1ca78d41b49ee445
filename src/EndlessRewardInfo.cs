/*
 * Holds one endless-mode reward: its type and quality amount.
 */
using UnityEngine;

public class EndlessRewardInfo
{
	public EndlessRewardType type;
	public int quality;

    public EndlessRewardInfo()
	{
	}
}
