/*
 * Bundles a rank's display data with XP progress toward the next threshold.
 */
using UnityEngine;

public struct RankingInfo
{
	public string RankName;

	public int Rank;
	public int ChampionLevel;
	public int Xp;
	public int XpToReach;
	public Sprite SpriteRank;
	public Color RankColor;

	public float Progress
	{
		get
		{
			// Xp 50 of XpToReach 200 gives 0.25.
			return ((float)Xp/(float)XpToReach);
		}
	}
}
