/*
 * Help menu entries that carry a size type, a parent menu id and a sort order. Entries are
 * filtered by the OS and region group check inherited from the base class. Both accessors skip
 * entries whose IsOkOsRegionGroup returns false, so an entry hidden for the current environment
 * cannot be reached by id either.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class HelpMenuData : DataBasisOsTypeRegionGroup
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** Helpの大きさ */
	public readonly int help_scale_type = 0;
	/** 親ヘルプID */
	public readonly int parent_help_menu_id = 0;
	/** 文章 */
	public readonly string text = null;
	/** 並び順 */
	public readonly int seq = 0;
	#endregion member


	private HelpMenuData()
	{
	}

	protected HelpMenuData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}
}

public class HelpMenuDataManager
	: DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>
{
	public HelpMenuDataManager()
		: base("help_menus", 1, true, true, true)
	{
	}
	
	/// <summary>
	/// Returns the first entry with this id that also passes the OS and region check, or null.
	/// </summary>
	public static HelpMenuData GetData(int id)
	{
		foreach (HelpMenuData data in HelpMenuDataManager.AllData) {
			if (data.IsOkOsRegionGroup() == true) {
				if (data.id == id) {
					return data;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Keeps the stored order of the passing entries; seq is not applied here.
	/// </summary>
	public static HelpMenuData[] AllDataToArray()
	{
		List<HelpMenuData> list = new List<HelpMenuData>();

		foreach (HelpMenuData data in HelpMenuDataManager.AllData) {
			if (data.IsOkOsRegionGroup() == true) {
				list.Add(data);
			}
		}

		return list.ToArray();
	}
}
