/*
 * Groups arena ranking award master rows and converts a row into an AwardItem. A group query scans
 * all rows, keeps those in the given group and sorts them by id. An unknown group gives an empty
 * list, never null.
 */
using System.Collections.Generic;

/// <summary>
/// アリーナのランキング報酬（順位帯 condition_min～condition_max 毎）。group 毎にまとめて引く
/// </summary>
public class ArenaRankingAwardsDataManager : DataBase.ManagerBase<ArenaRankingAwardsDataManager, ArenaRankingAwardsData>
{
	public ArenaRankingAwardsDataManager() : base("arena_ranking_awards", 1, false, false, false)
	{
	}

	/// <summary>グループの報酬（id 順）</summary>
	public static List<ArenaRankingAwardsData> GetArenaRankingAwardsDataGroup(int group)
	{
		var list = new List<ArenaRankingAwardsData>();
		foreach (var data in AllData)
		{
			if (data.group == group)
			{
				list.Add(data);
			}
		}
		list.Sort((a, b) => a.id - b.id);
		return list;
	}

	public static AwardItem GetAwardItem(ArenaRankingAwardsData data)
	{
		if (data == null)
		{
			return null;
		}
		// Returns a fresh AwardItem each time, so callers can change it without touching the
		// master row.
		return new AwardItem { target_type = data.target_type, target_value = data.target_value, cnt = data.cnt };
	}
}
