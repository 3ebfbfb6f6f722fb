/*
 * Holds id-and-text rows for guild scout stances and exposes them either as a full list or by id
 * lookup.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuildScoutStanceData : DataBase.DataBasis
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** 文章 */
	public readonly string text = null;

	#endregion member
	
	
	public GuildScoutStanceData()
	{
	}

	protected GuildScoutStanceData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}
	
}

public class GuildScoutStanceDataManager
	: DataBase.ManagerBase<GuildScoutStanceDataManager, GuildScoutStanceData>
{
	public GuildScoutStanceDataManager()
		: base("guild_scout_stances", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Copies every row into a new list, but returns null instead of an empty list when there are
	/// no rows, so callers must check for null.
	/// </summary>
	public static List<GuildScoutStanceData> MakeList()
	{
		List<GuildScoutStanceData> list = new List<GuildScoutStanceData>();
		
		foreach (GuildScoutStanceData data in GuildScoutStanceDataManager.AllData) {
				list.Add(data);
		}

		if (list.Count > 0) {
			return list;
		}

		return null;
	}
	
	/// <summary>
	/// Returns the first row with this id, or null when none matches.
	/// </summary>
	public static GuildScoutStanceData Get(int id)
	{
		foreach( GuildScoutStanceData data in GuildScoutStanceDataManager.AllData ) {
			if (data.id == id) {
				return data;
			}
		}
		
		return null;
	}
}
