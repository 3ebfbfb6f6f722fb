/*
 * Holds id-and-text rows for guild stances, with a full-list copy and an id lookup.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuildStanceData : DataBase.DataBasis
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** 文章 */
	public readonly string text = null;

	#endregion member
	
	
	public GuildStanceData()
	{
	}

	protected GuildStanceData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}
	
}

public class GuildStanceDataManager
	: DataBase.ManagerBase<GuildStanceDataManager, GuildStanceData>
{
	public GuildStanceDataManager()
		: base("guild_stance", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Unlike the scout stance list, this returns an empty list rather than null when there are no
	/// rows. Adding or removing entries in the returned list does not change the stored data.
	/// </summary>
	public static List<GuildStanceData> MakeList()
	{
		List<GuildStanceData> list = new List<GuildStanceData>();
		
		foreach (GuildStanceData data in GuildStanceDataManager.AllData) {
				list.Add(data);
		}

		return list;
	}
	
	/// <summary>
	/// Returns the first row with this id, or null when none matches.
	/// </summary>
	public static GuildStanceData Get(int id)
	{
		foreach( GuildStanceData data in GuildStanceDataManager.AllData ) {
			if (data.id == id) {
				return data;
			}
		}
		
		return null;
	}
}
