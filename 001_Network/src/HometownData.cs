/*
 * Hometown rows linked to an area. Each row resolves that area through AreaDataManager and,
 * through the area, a nationality.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HometownData : DataBase.DataBasis
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** 地域id */
	public readonly int area_id = 0;
	/** 英語名 */
	public readonly string name = null;
	#endregion member


	private HometownData()
	{
	}

	protected HometownData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

	public AreaData GetAreaData()
	{
		AreaData ret = AreaDataManager.Get(area_id);
		return ret;
	}

	/// <summary>
	/// Returns null when the area id has no AreaData; otherwise it defers to that area's own
	/// nationality lookup.
	/// </summary>
	public NationalityData GetNationalityData()
	{
		AreaData ret = AreaDataManager.Get(area_id);

		if (ret == null) {
			return null;
		}
		return ret.GetNationalityData();
	}
}

public class HometownDataManager
	: DataBase.ManagerBase<HometownDataManager, HometownData>
{
	public HometownDataManager()
		: base("hometowns", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Returns every hometown in the given area in stored order, or an empty array when there are
	/// none.
	/// </summary>
	public static HometownData[] MakeList(int area)
	{
		List<HometownData> list = new List<HometownData>();

		foreach (HometownData data in HometownDataManager.AllData) {
			if (data.area_id == area) {
				list.Add(data);
			}
		}

		return list.ToArray();
	}
}
