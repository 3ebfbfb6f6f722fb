/*
 * Selects beginner cup award rows by award group, by finishing rank, and by the show_top flag that
 * marks which awards are displayed.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class BeginnerCupAwardDataManager : ManagerBase<BeginnerCupAwardDataManager, BeginnerCupAwardData>
{
	// コンストラクタ
	public BeginnerCupAwardDataManager() : base("beginner_cup_awards", 2, false, false, false){}

	/// <summary>
	/// The first row of the group is kept without checking its show_top, and any later row with
	/// show_top LEFT is returned at once instead. So rows NONE, RIGHT, LEFT give the LEFT row, and
	/// a group with no later LEFT row gives its first row.
	/// </summary>
	public static BeginnerCupAwardData GetMainAward(int _award_group_id)
	{
		bool isFirstFound = false;
		BeginnerCupAwardData rtn = null;

		foreach (BeginnerCupAwardData data in AllData)
		{
			if(data.group != _award_group_id)
				continue;

			if(isFirstFound == false)
			{
				rtn = data;
				isFirstFound = true;
				continue;
			}

			if(data.show_top == (int)BeginnerCupAwardData.SHOW_TOP.LEFT)
			{
				return data;
			}
		}
		return rtn;
	}

	/// <summary>
	/// rank_min and rank_max are both inclusive. When no row matches, the result is an empty array,
	/// not null.
	/// </summary>
	public static BeginnerCupAwardData[] GetAwards(int _award_group_id, int _rank)
	{
		List<BeginnerCupAwardData> rtnArray = new List<BeginnerCupAwardData>();
		foreach (BeginnerCupAwardData data in AllData)
		{
			if(data.group != _award_group_id)
				continue;

			if(_rank >= data.rank_min && _rank <= data.rank_max)
			{
				rtnArray.Add(data);
			}
		}
		return rtnArray.ToArray();
	}

	public static bool IsShowAwards(int _award_group_id, int _rank)
	{
		BeginnerCupAwardData[] datas = GetAwards(_award_group_id, _rank);
		for (int i = 0; i < datas.Length; i++)
		{
			if(datas[i].show_top != (int)BeginnerCupAwardData.SHOW_TOP.NONE)
			{
				return true;
			}
		}

		return false;
	}
}
