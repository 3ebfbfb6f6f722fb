/*
 * A result key with an add value and min and max bounds, looked up by
 * MatchStatsResultDataManager.GetGradeFromResult.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class MatchStatsResultData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int result;
	public readonly float add_value;
	public readonly float min;
	public readonly float max;
	
	private MatchStatsResultData() {}

	protected MatchStatsResultData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
