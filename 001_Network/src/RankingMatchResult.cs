/*
 * Win, loss and draw counts with goal difference and total goals for ranking matches.
 */
using System;
using Newtonsoft.Json;

[JsonSerializable]
[Serializable]
public class RankingMatchResult
{
	public int win;
	public int lose;
	public int draw;
	public int goal_diff;
	public int total_goal;
	public RankingMatchResult ()
	{
	}
}
