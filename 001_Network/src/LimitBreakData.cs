/*
 * One limit break row: a break number and its ability rise ratio. The parameterless constructor is
 * private, and the protected one hands field filling to SerializeHelper.Constructor.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class LimitBreakData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int limit_break_number;
	public readonly float ability_rise_ratio;

	private LimitBreakData() {}

	protected LimitBreakData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
