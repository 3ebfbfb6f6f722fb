/*
 * Exposes the region-group table. MakeList copies every record into a new array, and
 * GetFromRegionId returns every group that lists a given region, so one region can belong to
 * several groups.
 */
using DataBase;
using System.Collections.Generic;
using System.Linq;


//独自ローカルにて仕込んだデータ
public class RegionGroupDataManager : DataBase.ManagerBase<RegionGroupDataManager, RegionGroupData>
{
	public RegionGroupDataManager () : base("region_groups", 1, false, false, false)
	{
	}
	
	public static RegionGroupData[] MakeList()
	{
		List<RegionGroupData> _alllist = new List<RegionGroupData>();
		
		foreach (var data in AllData)
		{
			_alllist.Add(data);
		}
		
		return _alllist.ToArray();
	}
	
	/// <summary>
	/// リージョンIDから対象のリージョングループを返す
	/// </summary>
	public	static	RegionGroupData[]	GetFromRegionId( int region_id )
	{
		List<RegionGroupData> _list =	new List	<RegionGroupData>();
		
		foreach (var data in AllData)
		{
			if ( data.region_id == region_id )
			{
				_list.Add( data );
			}
		}
		// An id with no match yields an empty array, never null.
		return	_list.ToArray();
	}
}
