/*
 * Defines the ranking award row and a cluster that gathers the award items for one condition
 * range, merging duplicates. Because the cluster's constructor is private, GetClusterData is the
 * only way to build one. It seeds the range from condition_min and condition_max and adds the
 * row's item, obtained from ArenaRankingAwardsDataManager.GetAwardItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class ArenaRankingAwardsData : DataBasis
{

	public readonly int id;
	public readonly int group;
	public readonly int type;
	public readonly int condition_min;
	public readonly int condition_max;
	public readonly int target_type;
	public readonly int target_value;
	public readonly int cnt;
	public readonly int show_top;
	

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private ArenaRankingAwardsData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected ArenaRankingAwardsData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

}

public class ArenaRankingAwardsClusteredData
{
	public int start;
	public int end;

	public List<AwardItem> items;

	ArenaRankingAwardsClusteredData(int _start, int _end)
	{
		this.start = _start;
		this.end = _end;

		items = new List<AwardItem>();
	}

	/// <summary>
	/// Items with the same target_type and target_value are merged, keeping the larger cnt. An
	/// existing 3 and a new 5 leave 5, while an existing 3 and a new 2 leave 3 and drop the new
	/// item. Because items[i].cnt is assigned in place, AwardItem is a class, so the stored object
	/// itself is changed.
	/// </summary>
	public void add(AwardItem item)
	{
		for (int i=0; i<items.Count; i++)
		{
			AwardItem targetItem = items[i];
			if (targetItem.target_type == item.target_type && targetItem.target_value == item.target_value)
			{
				if (targetItem.cnt < item.cnt)
				{
					items[i].cnt = item.cnt;
				}		
				return;
			}
		}

		items.Add(item);
	}

	public static ArenaRankingAwardsClusteredData GetClusterData(ArenaRankingAwardsData rdata)
	{
		ArenaRankingAwardsClusteredData clusterData = new ArenaRankingAwardsClusteredData(rdata.condition_min, rdata.condition_max);
		clusterData.add(ArenaRankingAwardsDataManager.GetAwardItem(rdata));

		return clusterData;
	}
}
