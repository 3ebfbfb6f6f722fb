/*
 * Looks up arena class award master rows by group and turns a row into an AwardItem. Each group
 * query scans every row, keeps the matches and sorts them by id, so the order does not depend on
 * load order. The show_top query filters that sorted list.
 */
using System.Collections.Generic;

/// <summary>
/// アリーナのクラス報酬（対戦報酬・昇級報酬）。group 毎にまとめて引く
/// </summary>
public class ArenaClassAwardsDataManager : DataBase.ManagerBase<ArenaClassAwardsDataManager, ArenaClassAwardsData>
{
	public ArenaClassAwardsDataManager() : base("arena_class_awards", 1, false, false, false)
	{
	}

	/// <summary>グループの報酬（id 順）</summary>
	public static List<ArenaClassAwardsData> GetArenaClassAwardsDataGroup(int group)
	{
		var list = new List<ArenaClassAwardsData>();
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

	/// <summary>グループの報酬のうち目立たせて表示するもの</summary>
	public static List<ArenaClassAwardsData> GetShowTopArenaClassAwardsDataGroup(int group)
	{
		// FindAll keeps the id order of the group list.
		return GetArenaClassAwardsDataGroup(group).FindAll(x => x.show_top != 0);
	}

	public static AwardItem GetAwardItem(ArenaClassAwardsData data)
	{
		if (data == null)
		{
			return null;
		}
		// Null in gives null out; otherwise a new AwardItem is built on each call from the row's
		// type, value and count.
		return new AwardItem { target_type = data.target_type, target_value = data.target_value, cnt = data.cnt };
	}

	public static AwardItem GetAwardItem(ArenaGachaResult result)
	{
		if (result == null)
		{
			return null;
		}
		// Same conversion for a gacha result, also returning null for null.
		return new AwardItem { target_type = result.target_type, target_value = result.target_value, cnt = result.cnt };
	}
}
