/*
 * One row that ties a limit break item id to a rarity and a footballer speciality, the pair
 * GetItem matches on. The fields are filled through SerializeHelper.Constructor.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class LimitBreakItemData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int limit_break_item_id;
	public readonly int rarity_id;
	public readonly int pc_footballer_speciality_id;

	private LimitBreakItemData() {}

	protected LimitBreakItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
