using System.Collections.Generic;

/// <summary>
/// アリーナの順位リスト（status は ArenaRankingStatus の値）
/// JSON field names map directly; renaming fields breaks server deserialization.
/// </summary>
[System.Serializable]
[JsonSerializable]
public class ArenaRankingData
{
	public int status;
	public ArenaRanking current_ranking;
	public ArenaRanking before_ranking;
	public ArenaRanking total_league_ranking;
}
