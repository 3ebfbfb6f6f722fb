/*
 * Holds gacha_units rows, each tying a gacha group to a target with count bounds and draw weights,
 * and lets callers pull all rows of one group.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using DataBase;

#region GachaUnitsData
[Serializable]
public class GachaUnitsData : DataBasis
{
	public readonly Int32 id;
	public readonly Int32 gacha_group;
	public readonly Int32 target_type;
	public readonly Int32 target_value;
	public readonly Int32 cnt_min;
	public readonly Int32 cnt_max;
	public readonly Int32 weight;
	public readonly Int32 weight_campaign;

	public GachaUnitsData() : base() { }
	protected GachaUnitsData( SerializationInfo info, StreamingContext context ) : base( info, context ) { SerializeHelper.Constructor( this, info, context ); }

}

public class GachaUnitsDataManager : ManagerBase<GachaUnitsDataManager, GachaUnitsData>
{
	public GachaUnitsDataManager() : base("gacha_units", 1, false, false, false) { }

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Collects every row whose gacha_group equals group, in AllData order; returns an empty list,
	/// not null, when none match.
	/// </summary>
	public static List<GachaUnitsData> MakeList( int group ) 
	{
		List<GachaUnitsData> list = new List<GachaUnitsData>();
		foreach( var data in GachaUnitsDataManager.AllData ) {
			if( data.gacha_group == group ) {
				// 見つけた
				list.Add(data);
			}
		}
		return list;
	}
}
#endregion GachaUnitsData
